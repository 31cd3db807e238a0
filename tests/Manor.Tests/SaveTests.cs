/*
 * Checks that a game changed through the UI is saved on returning to the menu and restored by
 * Continue in a new Player on the same prefs file, that a save is written on the first week's
 * Saturday and on closing, and which component fields the level serializer writes. The restore
 * test records balances, day, tenant happiness and rent level before leaving and compares them
 * after loading, then checks the restored game keeps simulating.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class SaveTests : Game
{
	[Fact]
	public void BackToMenuSavesAndContinueInANewRunRestoresTheGame()
	{
		tenant t = MoveInOne();
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("FinanceTab");
		player.Click("FromSavings");
		player.Click("ToChecking");
		// Transfers 500 from savings to checking through the finance tab calculator.
		player.Click("Transfer");
		Type("500");
		player.Click("Finish");
		player.Click("TenantsTab");
		player.Click("RentHigh");
		player.Click("ManagerCorner(Clone)/Corner");
		// Waits until a save exists and the Saving indicator has gone before reading the values to
		// compare.
		RunUntil(() => SaveAndLoadManager.DoSavedGamesExist() && player.Find("Saving(Clone)") == null, 30);
		player.Click("PauseCorner(Clone)/Corner");
		float checking = Manager.GetCheckingBalance(), savings = Manager.GetSaved(), loan = Manager.GetLoan();
		int day = Calendar.Instance().CurrentDayInt, happiness = t.GetHappiness;
		player.Click("Back to Menu");
		player.Wait(1);
		Assert.NotNull(player.Find("Main Menu/Continue"));
		Assert.True(SaveAndLoadManager.DoSavedGamesExist());

		// A new Player on the same prefs path starts a fresh run that must find the save written
		// above.
		player = new Player(prefs, 2);
		Assert.NotNull(player.Find("Main Menu/Continue").GetComponent<UnityEngine.UI.Button>());
		player.Click("Continue");
		player.Wait(0.1f);
		Assert.Null(player.Find("Main Menu"));
		// Checking may be up to 40 above the recorded value; every other value must match exactly.
		Assert.InRange(Manager.GetCheckingBalance(), checking, checking + 40);
		Assert.Equal(savings, Manager.GetSaved());
		Assert.Equal(500, savings);
		Assert.Equal(loan, Manager.GetLoan());
		Assert.Equal(day, Calendar.Instance().CurrentDayInt);
		// The date label's second slash-separated field shows CurrentDayInt + 1.
		Assert.Equal((day + 1).ToString(), Text("CalendarButton/Date").Split('/')[1]);
		tenant back = Assert.Single(roster.Instance().tenants);
		Assert.Equal(t.GetName(), back.GetName());
		Assert.Equal(happiness, back.GetHappiness);
		Assert.Equal(Rent.high, roster.Instance().CurrentRent);
		Assert.NotNull(player.Find("StraightTile(Clone)/0B21"));
		Assert.Equal("0S03", player.Find("StraightTile(Clone)/0S03").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal(RoomState.Occupied, Assert.Single(buildingInterface.Instance().bedroomsOwned).CurrentRoomState);
		Assert.Equal(3, Manager.GetTotalSocial);
		// Once the clock runs again the tenant must move within half a second and new Trash
		// objects must appear, showing the restored simulation is live.
		RunUntil(() => !Calendar.Instance().IsGamePaused, 1);
		Vector3 at = back.GetTrans().position;
		player.Wait(0.5f);
		Assert.NotEqual(at, back.GetTrans().position);
		int trash = Host.SceneObjects().Count(g => g.name == "Trash(Clone)");
		RunUntil(() => player.Find("SocialPopup(Clone)") != null || player.Find("PartyPopup(Clone)") != null, 60);
		Assert.True(Host.SceneObjects().Count(g => g.name == "Trash(Clone)") > trash);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheGameSavesOnTheFirstWeeksSaturdayAndOnQuitting()
	{
		NewGame();
		Blazing();
		// No save exists on day 6; within the next steps the Saving indicator appears on day 7 and
		// the save file follows.
		RunUntil(() => Calendar.Instance().CurrentDayInt == 6, 200);
		Assert.False(SaveAndLoadManager.DoSavedGamesExist());
		RunUntil(() => player.Find("Saving(Clone)") != null, 3);
		Assert.Equal(7, Calendar.Instance().CurrentDayInt);
		RunUntil(() => SaveAndLoadManager.DoSavedGamesExist(), 2);
		player.Frame();
		Assert.Null(player.Find("Saving(Clone)"));
		// After saving finishes, NGUI buttons accept input again.
		Assert.True(NGUIButton.canDoWork);

		// The pause key is removed before Close, and closing must leave a save on disk.
		PlayerPrefs.DeleteKey("_PAUSE_GAME_");
		player.Close();
		Assert.True(SaveAndLoadManager.DoSavedGamesExist());
	}

	[Fact]
	public void ASaveHoldsSerializedFieldsOnly()
	{
		NewGame();
		// The serialized level is parsed as JSON whose components array holds one object per
		// component, each with a type and a fields object.
		JsonObject save = JsonNode.Parse(LevelSerializer.SerializeLevel()).AsObject();
		var components = save["components"].AsArray().Select(c => c.AsObject()).ToList();
		// Single throws unless exactly one component of that type was written.
		JsonObject fields(string type) { return components.Single(c => (string)c["type"] == type)["fields"].AsObject(); }
		Assert.DoesNotContain(components, c => (string)c["type"] == "mainInterface" || (string)c["type"] == "cameraSliding");
		// Values such as checking, the current day and secondsPerDay are written, while mainRef,
		// mInst, mPaused and startingMonth are left out.
		Assert.True(fields("managerInterface").ContainsKey("checking"));
		Assert.False(fields("managerInterface").ContainsKey("mainRef"));
		Assert.False(fields("managerInterface").ContainsKey("mInst"));
		Assert.True(fields("Calendar").ContainsKey("mCurrentDayInt"));
		Assert.True(fields("Calendar").ContainsKey("secondsPerDay"));
		Assert.False(fields("Calendar").ContainsKey("mPaused"));
		Assert.False(fields("Calendar").ContainsKey("startingMonth"));
		// Tile entries keep location and tileName but not tileObject or icon.
		JsonObject tile = fields("tileDatabase")["database"].AsArray()[0].AsObject();
		Assert.True(tile.ContainsKey("location"));
		Assert.True(tile.ContainsKey("tileName"));
		Assert.False(tile.ContainsKey("tileObject"));
		Assert.False(tile.ContainsKey("icon"));
	}
}
