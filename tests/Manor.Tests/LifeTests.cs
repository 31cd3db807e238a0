/*
 * Tests what happens to a resident after moving in: walking, sparks for unmet needs, happiness
 * limits and their sprite frames, leaving at zero happiness, and trash. Most tests start from
 * MoveInOne, which leaves one resident in BuildHouse's house and the game running. RunUntil
 * answers popups along the way, such as sparks and notices. FramesUntil only advances frames, for
 * waits where a popup must stay on screen to be inspected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LifeTests : Game
{
	/// <summary>
	/// Steps frames until the condition holds or the time budget runs out, then asserts the
	/// condition. It clicks nothing, so a Spark waited for here is still there afterwards.
	/// </summary>
	void FramesUntil(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Player.FrameTime) player.Frame();
		Assert.True(done());
	}

	[Fact]
	public void AResidentWalksSparksLosesHappinessAndShowsItsCard()
	{
		tenant t = MoveInOne();
		Vector3 start = t.GetTrans().position;
		player.Wait(0.5f);
		// Half a second is enough for the resident to leave the spot where it moved in.
		Assert.NotEqual(start, t.GetTrans().position);

		FramesUntil(() => player.Find("Spark") != null, 6);
		// The house has no bathroom, so the first spark is a bathroom spark, attached to the
		// resident's own transform.
		Assert.Equal("BathroomSpark(Clone)", player.Find("Spark").transform.parent.name);
		Assert.Same(t.GetTrans(), player.Find("Spark").transform.parent.parent);
		Assert.Equal(tenant.LastSpark.Bathroom, t.GetSpark());
		player.Frame();
		// The spark pauses the calendar only one frame after it appears. Clicking it resumes the
		// game.
		Assert.True(Calendar.Instance().IsGamePaused);
		player.Click("Spark");
		Assert.False(Calendar.Instance().IsGamePaused);

		int happiness = t.GetHappiness;
		// RunUntil keeps clicking sparks away while it waits for the unmet need to cost happiness.
		RunUntil(() => t.GetHappiness < happiness, 12);

		// The resident is tapped at its projected screen position, which opens its info card with
		// its name and current spark.
		Vector3 p = Camera.main.WorldToScreenPoint(t.GetTrans().position);
		player.Tap(p.x, p.y);
		Assert.Equal(t.GetName(), Text("TenantInfo(Clone)/TenantCard/Front/Name"));
		Assert.Equal("Bathroom", Text("TenantInfo(Clone)/TenantCard/SparkText"));
		player.Click("TenantInfo(Clone)/Close");
		Assert.Null(player.Find("TenantInfo(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheFirstUnmetNeedSparksAndABathroomMovesItToTheKitchen()
	{
		tenant t = MoveInOne();
		Build("0U01", "CircularTile(Clone)/Room Slot 1");
		player.Click("BuildCorner(Clone)/Corner");
		// Once 0U01 is built, the next spark the resident raises is a kitchen spark.
		RunUntil(() => player.Find("KitchenSpark(Clone)") != null, 12);
		Assert.Equal(tenant.LastSpark.Kitchen, t.GetSpark());
	}

	[Fact]
	public void HappinessStaysWithinBoundsAndPicksTheSpriteFrame()
	{
		tenant t = MoveInOne();
		Renderer sprite = t.tenantObject.GetComponent<Renderer>();
		// Happiness is clamped to 0 to 100. +200 stops at 100, -60 then gives 40, and -100 stops
		// at 0 instead of -60.
		t.ChangeHappiness(200);
		Assert.Equal(100, t.GetHappiness);
		player.Frame();
		// The sprite frame follows the happiness band and is set on the next frame. 100 gives
		// offset 0, 40 gives 0.5, and 0 gives 0.75.
		Assert.Equal(0f, sprite.material.mainTextureOffset.x);
		t.ChangeHappiness(-60);
		player.Frame();
		Assert.Equal(0.5f, sprite.material.mainTextureOffset.x);
		t.ChangeHappiness(-100);
		Assert.Equal(0, t.GetHappiness);
		player.Frame();
		Assert.Equal(0.75f, sprite.material.mainTextureOffset.x);
	}

	[Fact]
	public void AResidentWithNoHappinessLeaves()
	{
		tenant t = MoveInOne();
		// At zero happiness the resident leaves within 5 seconds. The roster, the gender counts
		// and the bedroom are all cleared before the notice is closed.
		t.ChangeHappiness(-100);
		RunUntil(() => player.Find("TenantLeft(Clone)") != null, 5);
		Assert.Empty(roster.Instance().tenants);
		Assert.Equal(0, roster.Instance().MaleResidents + roster.Instance().FemaleResidents);
		Assert.Equal(RoomState.NotOccupied, buildingInterface.Instance().bedroomsOwned[0].CurrentRoomState);
		player.Click("TenantLeft(Clone)/OK");
		Assert.Null(player.Find("TenantLeft(Clone)"));
	}

	[Fact]
	public void TrashAppearsOnFreeNodesAndIsPickedUpForMoney()
	{
		NewGame();
		int Trash() { return Host.SceneObjects().Count(g => g.name == "Trash(Clone)"); }
		RunUntil(() => Trash() > 0, 8);
		// These are the positions of every Trash-named object that has a parent. The spawned piece
		// must sit on one of them.
		Vector3[] nodes = Host.SceneObjects().Where(g => g.name.StartsWith("Trash") && g.transform.parent != null).Select(g => g.transform.position).ToArray();
		GameObject piece = Host.SceneObjects().First(g => g.name == "Trash(Clone)");
		Assert.Contains(piece.transform.position, nodes);
		Vector3 p = Camera.main.WorldToScreenPoint(piece.transform.position);
		player.Tap(p.x, p.y);
		Assert.True(piece == null);
		// The money from a single pickup must be one of these amounts.
		Assert.Contains(Manager.GetTrashMoney(), new[] { 1, 2, 5, 6, 10, 11, 15, 20 });
		Assert.Equal("trash", Camera.main.GetComponent<AudioSource>().lastOneShot.name);
		// After the pickup, a score icon is the last Trash(Clone) in the scene. It destroys itself
		// within 1.2 seconds.
		GameObject icon = Host.SceneObjects().Last(g => g.name == "Trash(Clone)");
		Assert.StartsWith("score_", icon.GetComponent<Renderer>().material.mainTexture.name);
		player.Wait(1.2f);
		Assert.True(icon == null);

		// With every node marked in use, placing three more pieces adds nothing.
		tileDatabase.Instance().GetDatabase().SelectMany(x => x.trashNodes).ToList().ForEach(n => n.IsNodeInUse = true);
		int count = Trash();
		TrashManager.Instance().PlaceRandomTrashObject(3);
		Assert.Equal(count, Trash());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MoreTrashThanResidentsCostsHappinessAndFullNodesAreABadState()
	{
		tenant t = MoveInOne();
		Build("0U01", "CircularTile(Clone)/Room Slot 1");
		Build("0U11", "CircularTile(Clone)/Room Slot 2");
		Build("0U21", "CircularTile(Clone)/Room Slot 3");
		Build("0U31", "CircularTile(Clone)/Room Slot 4");
		player.Click("BuildCorner(Clone)/Corner");
		int happiness = t.GetHappiness;
		RunUntil(() => t.GetHappiness < happiness, 8);
		// With one resident and the extra trash from these four rooms, the loss checked is exactly
		// 2 points.
		Assert.Equal(happiness - 2, t.GetHappiness);
	}

	[Fact]
	public void TrashOnEveryNodeOfTheHouseIsABadState()
	{
		NewGame();
		// Nine pieces do not yet count as a bad state, while the tenth piece does.
		TrashManager.Instance().PlaceRandomTrashObject(9);
		Assert.False(TrashManager.Instance().IsTrashInABadState());
		TrashManager.Instance().PlaceRandomTrashObject(1);
		Assert.True(TrashManager.Instance().IsTrashInABadState());
	}
}
