/*
 * Drives a fresh game through the player's clicks, taps, drags and frames, then checks the results
 * of building. It covers charging and placing rooms, cancelled, refused and remodel payments, room
 * values and costs, expanding onto grass tiles, and moving the camera. Each test starts with
 * NewGame from the Game base. The tests read state through the Manager, buildingInterface and
 * tileDatabase singletons. Several tests end by checking that Host logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests : Game
{
	/// <summary>
	/// A property rather than a field, so each test reads the singleton of the game that NewGame
	/// just created.
	/// </summary>
	static buildingInterface Builder { get { return buildingInterface.Instance(); } }

	[Fact]
	public void BuildingABedroomChargesItsCostAndPlacesIt()
	{
		NewGame();
		player.Click("BuildCorner(Clone)/Corner");
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.NotNull(player.Find("BuildMenu(Clone)/Bedroom/0B01"));
		Assert.Null(player.Find("BuildMenu(Clone)/Social/0S01"));
		float checking = Manager.GetCheckingBalance();
		Vector3 camera = Camera.main.transform.position;

		player.Click("0B11");
		player.TapOn("StraightTile(Clone)/Room Slot 2");
		// The prompt appears after some frames rather than at once, so the test steps up to 300
		// frames for it; by then the camera has moved, as the next line asserts.
		for (int i = 0; i < 300 && player.Find("PaymentPrompt(Clone)") == null; i++) player.Frame();
		Assert.NotEqual(camera, Camera.main.transform.position);
		Assert.Null(player.Find("BuildMenu(Clone)/Bedroom"));
		Assert.Equal("+ 1", Text("PaymentPrompt(Clone)/Adds"));
		Assert.NotNull(player.Find("PaymentPrompt(Clone)/TenantIcon"));
		player.Click("Debit");
		player.Frame();

		// A debit payment takes the whole cost of 0B11, 300, from checking.
		Assert.Equal(checking - 300, Manager.GetCheckingBalance());
		GameObject room = player.Find("StraightTile(Clone)/0B11");
		Assert.NotNull(room);
		Assert.Equal("0B11", room.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Single(Builder.bedroomsOwned);
		Assert.Equal(2, Builder.bedroomsOwned[0].StarValue);
		Assert.Equal(2, Manager.houseBedroom);
		Assert.NotNull(player.Find("BuildMenu(Clone)/Bedroom/0B01"));
		player.Click("BuildCorner(Clone)/Corner");
		Assert.Equal("1", Text("RoomsBar(Clone)/RoomsLeft"));
		Assert.False(Calendar.Instance().IsGamePaused);
		// Each pass opens the build menu and closes it again, checking that a closed menu stays
		// closed until the next click on the corner.
		for (int i = 0; i < 2; i++)
		{
			Assert.Null(player.Find("BuildMenu(Clone)"));
			player.Wait(0.3f);
			player.Click("BuildCorner(Clone)/Corner");
			Assert.NotNull(player.Find("BuildMenu(Clone)/Bedroom/0B01"));
			player.Wait(0.3f);
			player.Click("BuildCorner(Clone)/Corner");
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CancellingThePaymentLeavesEverythingAsItWas()
	{
		NewGame();
		float checking = Manager.GetCheckingBalance();
		// The third argument names the payment button pressed; with "Cancel", no money is taken
		// and the room slot, the owned list and the menu entry all stay.
		Build("0U01", "StraightTile(Clone)/Room Slot 1", "Cancel");
		player.Frame();
		Assert.True(player.Find("StraightTile(Clone)/Room Slot 1").GetComponent<Renderer>().material);
		Assert.Equal(checking, Manager.GetCheckingBalance());
		Assert.NotNull(player.Find("StraightTile(Clone)/Room Slot 1"));
		Assert.Empty(Builder.utilityRoomsOwned);
		Assert.NotNull(player.Find("BuildMenu(Clone)/Utility/0U01"));
	}

	[Fact]
	public void RemodellingCostsTwoThirdsForAHigherRoomOfTheSameKindAndIsRefusedOtherwise()
	{
		NewGame();
		Build("0U21", "StraightTile(Clone)/Room Slot 1");
		float checking = Manager.GetCheckingBalance();
		player.Click("0U22");
		player.TapOn("StraightTile(Clone)/0U21");
		for (int i = 0; i < 300 && player.Find("PaymentPrompt(Clone)") == null; i++) player.Frame();
		Assert.NotNull(player.Find("RemodelApproval(Clone)"));
		player.Click("Credit");
		player.Frame();
		// The remodel is charged at two thirds of the cost of 0U22: 350 * 2 = 700, and 700 / 3 =
		// 233 in integer division. It goes on credit, so checking is unchanged.
		Assert.Equal(350 * 2 / 3, Manager.GetCredit());
		Assert.Equal(checking, Manager.GetCheckingBalance());
		Assert.NotNull(player.Find("StraightTile(Clone)/0U22"));
		Assert.Equal(2, Manager.houseLaundry);

		Build("0B21", "StraightTile(Clone)/Room Slot 2");
		// Both remodels must be refused: a bedroom onto a utility room is a different kind, and
		// 0B21 onto 0B21 is not a higher room.
		foreach ((string code, string onto) in new[] { ("0B01", "0U22"), ("0B21", "0B21") })
		{
			player.Click("BedroomTab");
			player.Click(code);
			player.TapOn("StraightTile(Clone)/" + onto);
			player.Wait(0.5f);
			Assert.NotNull(player.Find("RemodelDeny(Clone)"));
			Assert.Null(player.Find("PaymentPrompt(Clone)"));
			player.Click("RemodelDeny(Clone)/OK");
		}
	}

	[Fact]
	public void ARefusedPaymentBuildsNothingAndIsNotBookedAsHouseSpending()
	{
		NewGame();
		// The social room (700) is bought on credit first, so the bedroom bought on credit after
		// it is refused with CreditOver and the slot stays empty.
		Build("0S81", "StraightTile(Clone)/Room Slot 1", "Credit");
		Build("0B21", "StraightTile(Clone)/Room Slot 2", "Credit");
		Assert.NotNull(player.Find("StraightTile(Clone)/Room Slot 2"));
		player.Click("CreditOver(Clone)/OK");
		player.Click("BuildCorner(Clone)/Corner");
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("BudgetTab");
		// House spending shows only the 700 of the first purchase; the refused one is not added.
		Assert.Equal("700", Text("Spending(Clone)/House"));
	}

	[Theory]
	[InlineData("0B01", 1, 200)]
	[InlineData("0B21", 3, 400)]
	[InlineData("0U02", 2, 350)]
	[InlineData("0U33", 3, 450)]
	[InlineData("0S21", 2, 400)]
	[InlineData("0S81", 5, 700)]
	[InlineData("T1", 0, 1000)]
	public void RoomCodesGiveValuesAndCosts(string code, int value, int cost)
	{
		NewGame();
		Assert.Equal(value, Builder.GetRoomValue(code));
		Assert.Equal(cost, Builder.GetRoomCost(code));
	}

	[Fact]
	public void ExpandingOnGrassPlacesATileJoinedToItsNeighbour()
	{
		NewGame();
		player.Click("BuildCorner(Clone)/Corner");
		player.Click("ExpandTab");
		player.Click("T0");
		// Choosing T0 in the expand tab puts 6 green and 2 red marker tiles in the scene; the
		// green ones are the tappable places.
		Assert.Equal(6, Host.SceneObjects().Count(g => g.name == "greenTile"));
		Assert.Equal(2, Host.SceneObjects().Count(g => g.name == "redTile"));
		float checking = Manager.GetCheckingBalance();
		// The green tile at x -50 lies west of the starting tile at the origin. Tapping its screen
		// point asks to build there.
		GameObject green = Host.SceneObjects().First(g => g.name == "greenTile" && g.transform.position.x == -50 && g.transform.position.z == 0);
		Vector3 p = Camera.main.WorldToScreenPoint(green.transform.position);
		player.Tap(p.x, p.y);
		for (int i = 0; i < 300 && player.Find("PaymentPrompt(Clone)") == null; i++) player.Frame();
		player.Click("Debit");
		player.Frame();

		Assert.Equal(checking - 1000, Manager.GetCheckingBalance());
		tile placed = tileDatabase.Instance().FindTileAtLocation(new Vector3(-50, 0, 0));
		Assert.Equal(tileTypes.straight, placed.tileType);
		Assert.Equal("StraightTile(Clone)", placed.TileObject.name);
		Assert.Equal(5, placed.trashNodes.Count);
		Assert.Equal(0, Host.SceneObjects().Count(g => g.name == "greenTile"));
		// The new tile's E0 node must be linked to the old tile's W0 node in both directions, so
		// the two tiles are joined where they meet.
		GameObject east = placed.TileObject.GetComponentsInChildren<Transform>().First(t => t.name == "E0").gameObject;
		GameObject westOfOld = tileDatabase.Instance().FindTileAtLocation(Vector3.zero).TileObject.GetComponentsInChildren<Transform>().First(t => t.name == "W0").gameObject;
		Assert.Contains(westOfOld, east.GetComponent<node>().Nodes);
		Assert.Contains(east, westOfOld.GetComponent<node>().Nodes);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NewTilesMustTouchTheHouse()
	{
		NewGame();
		// Positions next to the house count as adjacent. (-50,0,50) and (150,0,0) do not.
		Assert.True(tileDatabase.Instance().hasAdjacent(new Vector3(-50, 0, 0)));
		Assert.True(tileDatabase.Instance().hasAdjacent(new Vector3(50, 0, 50)));
		Assert.False(tileDatabase.Instance().hasAdjacent(new Vector3(-50, 0, 50)));
		Assert.False(tileDatabase.Instance().hasAdjacent(new Vector3(150, 0, 0)));
	}

	[Fact]
	public void DraggingSlidesTheViewWithinBoundsAndPinchingZooms()
	{
		NewGame();
		Transform rig = Camera.main.transform.parent;
		float x = rig.position.x;
		// A 100-pixel drag to the left moves the camera rig toward larger x once it has had 2
		// seconds to slide.
		player.Drag(550, 384, 450, 384);
		player.Wait(2);
		Assert.True(rig.position.x > x + 20);
		for (int i = 0; i < 6; i++) player.Drag(560, 384, 400, 384);
		player.Wait(3);
		// Six more drags would carry the rig further, but it stops at x 200, the bound.
		Assert.Equal(200, rig.position.x);

		Transform follow = rig.Find("Follow");
		// Fingers at x 600 that close from 200 to 100 apart raise both the Follow point and the
		// camera.
		player.Pinch(600, 384, 200, 100);
		player.Wait(2);
		Assert.True(follow.localPosition.y > 40);
		Assert.True(Camera.main.transform.localPosition.y > 30);
		Assert.Empty(Host.Errors);
	}
}
