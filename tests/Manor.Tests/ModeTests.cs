/*
 * Tests the game's modes and global settings: the pause menu, losing and winning, one-time help
 * popups, the tutorial's step counter and locks, trash during the tutorial, and how screen size
 * scales the UI. The tutorial step is kept in the "Tutorial" PlayerPrefs key, and calling Next
 * moves the step forward one at a time. The Screen size is a shared static, so the test that
 * changes it restores it in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests : Game
{
	[Fact]
	public void ThePauseMenuTogglesSoundResumesAndGoesBackToTheMenu()
	{
		NewGame();
		player.Click("PauseCorner(Clone)/Corner");
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Equal("Version: 2.0", Text("Settings(Clone)/Version"));
		Assert.True(player.Find("SoundOn").GetComponent<UICheckbox>().isChecked);
		player.Click("SoundOff");
		// The sound checkboxes act as a pair, and each one sets the listener volume to 0 or 1.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(player.Find("SoundOff").GetComponent<UICheckbox>().isChecked);
		Assert.False(player.Find("SoundOn").GetComponent<UICheckbox>().isChecked);
		player.Click("SoundOn");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(player.Find("SoundOff").GetComponent<UICheckbox>().isChecked);
		player.Click("Resume");
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.NotNull(player.Find("MoneyBar(Clone)"));

		player.Wait(0.5f);
		player.Click("PauseCorner(Clone)/Corner");
		player.Click("Back to Menu");
		player.Wait(1);
		Assert.NotNull(player.Find("Main Menu/New Game"));
		// After going back to the menu, a game has been saved, so Continue still has its Button
		// component. The calendar stays paused while the menu is up.
		Assert.NotNull(player.Find("Main Menu/Continue").GetComponent<UnityEngine.UI.Button>());
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LosingDeletesTheSaveAndWinningPausesUntilResume()
	{
		NewGame();
		player.Close();
		// This prefs key is read before losing, to check that deleting the save leaves it alone.
		string did = PlayerPrefs.GetString("did");
		Assert.True(SaveAndLoadManager.DoSavedGamesExist());
		// Three resets of the loan lose the game, show the foreclosure screen, delete the save and
		// log a lose metric.
		Manager.ResetLoan();
		Manager.ResetLoan();
		Manager.ResetLoan();
		player.Frame();
		Assert.NotNull(player.Find("LoseGame(Clone)"));
		Assert.NotNull(player.Find("Foreclosure(Clone)"));
		Assert.False(SaveAndLoadManager.DoSavedGamesExist());
		Assert.Equal(did, PlayerPrefs.GetString("did"));
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Game Lose"));
		player.Click("LoseGame(Clone)/Main Menu");
		player.Wait(0.5f);
		Assert.NotNull(player.Find("Main Menu/New Game"));
		// With no save left, Continue has no Button component.
		Assert.Null(player.Find("Main Menu/Continue").GetComponent<UnityEngine.UI.Button>());

		NewGame();
		Manager.GetPaid(20000);
		// Paying the whole 20000 loan from money just added wins within a second. The game stays
		// paused until Resume is clicked.
		Manager.SubtractFunds(managerInterface.PaymentType.Loan, 20000);
		player.Wait(1);
		Assert.NotNull(player.Find("Trophy(Clone)"));
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Game Win"));
		player.Click("WinGame(Clone)/Resume");
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.NotNull(player.Find("MoneyBar(Clone)"));
	}

	[Fact]
	public void HelpPopupsShowOnceAndHoldOtherButtons()
	{
		Start();
		player.Wait(1);
		player.Click("New Game");
		player.Click("NewGameSettings(Clone)/Help");
		player.Click("Play");
		// Choosing Help on the settings screen stores the "Help" key for the run.
		Assert.True(PlayerPrefs.HasKey("Help"));
		player.Click("ManagerCorner(Clone)/Corner");
		player.Frame();
		Assert.NotNull(player.Find("HelpManage(Clone)"));
		player.Click("FinanceTab");
		// While a help popup is showing, other buttons are held, so the finance tab does not open.
		Assert.Null(player.Find("FinanceTab(Clone)"));
		player.Click("HelpManage(Clone)/OK");
		// OK turns the help popup off, but the manager screen is still open, so the game stays
		// paused.
		Assert.False(HelpPopupDatabase.Instance().GetOn());
		Assert.True(Calendar.Instance().IsGamePaused);
		player.Click("FinanceTab");
		Assert.NotNull(player.Find("FinanceTab(Clone)"));
		Assert.NotNull(player.Find("HelpTransfer(Clone)"));
		player.Click("HelpTransfer(Clone)/OK");
		player.Wait(1);
		Assert.True(Calendar.Instance().IsGamePaused);
		player.Click("ManagerCorner(Clone)/Corner");
		Assert.False(Calendar.Instance().IsGamePaused);
		player.Wait(0.5f);
		player.Click("ManagerCorner(Clone)/Corner");
		player.Frame();
		// Each help popup shows once. Reopening the manager goes straight to its rooms panel.
		Assert.Null(player.Find("HelpManage(Clone)"));
		Assert.NotNull(player.Find("UtilityRooms(Clone)"));
	}

	[Fact]
	public void TheTutorialStepsAndLocksControlsUntilTheirStep()
	{
		Start();
		player.Wait(1);
		player.Click("New Game");
		player.Click("Play");
		// A new tutorial run starts at step 1. The manager corner and the calendar button are
		// greyed out and ignore clicks until their step comes.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		Assert.NotNull(player.Find("Tutorial1(Clone)"));
		Assert.Equal(Color.grey, player.Find("ManagerCorner(Clone)/Corner").GetComponent<UISprite>().color);
		Assert.Equal(Color.grey, player.Find("CalendarButton").GetComponent<UISprite>().color);
		player.Click("ManagerCorner(Clone)/Corner");
		Assert.Null(player.Find("MainManager(Clone)"));
		player.Click("CalendarButton");
		Assert.Equal(gameState.gameNone, mainInterface.Instance().currGameState);

		player.Click("Tutorial1(Clone)/Next");
		Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
		player.Click("Tutorial2(Clone)/Try");
		Assert.NotNull(player.Find("DragAndZoom(Clone)"));
		// The pinch, plus a 2.5 second wait, completes the drag-and-zoom step and moves the
		// tutorial on to step 3.
		player.Pinch(600, 384, 200, 120);
		player.Wait(2.5f);
		Assert.Null(player.Find("DragAndZoom(Clone)"));
		Assert.Equal(3, PlayerPrefs.GetInt("Tutorial"));
		player.Click("Tutorial3(Clone)/OK");
		player.Click("BuildCorner(Clone)/Corner");
		Assert.NotNull(player.Find("BuildMenu(Clone)"));
		Assert.Equal(4, PlayerPrefs.GetInt("Tutorial"));
		player.Click("UtilityTab");
		// At step 4 the utility tab does not list 0U01 yet.
		Assert.Null(player.Find("BuildMenu(Clone)/Utility/0U01"));
		player.Click("Tutorial4(Clone)/Back");
		// Back on step 4 returns the tutorial to step 3 and reopens its popup.
		Assert.Equal(3, PlayerPrefs.GetInt("Tutorial"));
		Assert.NotNull(player.Find("Tutorial3(Clone)"));
		Assert.Null(player.Find("Tutorial5(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrashCanBePickedUpFromTheTutorialsTrashStep()
	{
		Start();
		player.Wait(1);
		player.Click("New Game");
		player.Click("Play");
		TrashManager.Instance().PlaceRandomTrashObject(1);
		GameObject piece = Host.SceneObjects().First(g => g.name == "Trash(Clone)");
		Vector3 p = Camera.main.WorldToScreenPoint(piece.transform.position);
		player.Tap(p.x, p.y);
		// At step 1 a tap on trash does nothing.
		Assert.True(piece != null);
		// Twenty-one calls move the tutorial from step 1 to step 22. Picking up the trash there
		// moves it on to 23.
		for (int step = 2; step <= 22; step++) Tutorial.Instance().Next();
		player.Tap(p.x, p.y);
		Assert.True(piece == null);
		Assert.Equal(23, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void PastTheLastTutorialStepEverythingIsEnabled()
	{
		Start();
		player.Wait(1);
		player.Click("New Game");
		player.Click("Play");
		// Thirty-five calls from step 1 go past the last step. The key is then deleted, and the
		// locked controls turn white and respond again.
		for (int step = 2; step <= 36; step++) Tutorial.Instance().Next();
		Assert.False(PlayerPrefs.HasKey("Tutorial"));
		player.Frame();
		Assert.Equal(Color.white, player.Find("ManagerCorner(Clone)/Corner").GetComponent<UISprite>().color);
		Assert.Equal(Color.white, player.Find("CalendarButton").GetComponent<UISprite>().color);
		player.Wait(0.5f);
		player.Click("ManagerCorner(Clone)/Corner");
		Assert.NotNull(player.Find("MainManager(Clone)"));
	}

	[Fact]
	public void TheScreenScalesTheUiAndTheGuiSizes()
	{
		Start();
		// At the default 1024 by 768 the UI root is unscaled. At 2048 by 1536 it scales by 2 in x
		// and y.
		Assert.Equal(Vector3.one, player.Find("UI Root").transform.localScale);
		Screen.width = 2048;
		Screen.height = 1536;
		try
		{
			Start();
			Assert.Equal(new Vector3(2, 2, 1), player.Find("UI Root").transform.localScale);
		}
		finally
		{
			// Restored even when an assert fails, because later tests read the same static size.
			Screen.width = 1024;
			Screen.height = 768;
		}
		var text = new GameObject("Text");
		text.AddComponent<GUIText>();
		text.AddComponent<AdjustGUIText>();
		// Added at the restored screen size, the text's font size is set to 34 and an 80-pixel
		// texture is widened to 192.
		Assert.Equal(34, text.GetComponent<GUIText>().fontSize);
		var icon = new GameObject("Icon");
		icon.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 80, 80);
		icon.AddComponent<AdjustGUITextures>();
		Assert.Equal(192, icon.GetComponent<GUITexture>().pixelInset.width);

		var sheet = Object.Instantiate(roster.Instance()._tenantPrefab);
		// An animation set on a tenant prefab copy moves its texture offset within 1.1 seconds.
		sheet.GetComponent<SpriteController>().SetAnimation(4, 3);
		player.Frame();
		Vector2 first = sheet.GetComponent<Renderer>().material.mainTextureOffset;
		player.Wait(1.1f);
		Assert.NotEqual(first, sheet.GetComponent<Renderer>().material.mainTextureOffset);
	}
}
