/*
 * Tests the main menu: the HUD and clock of a new game, the starting balances for each difficulty,
 * default choices, the saved-game warning, the credits and the platform-dependent Quit button.
 * Start only loads the menu. NewGame clicks all the way through the menu to a running game.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void NewGameShowsTheHudAndRunsTheClock()
	{
		NewGame();
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.Null(player.Find("Main Menu"));
		// Medium starts with 3500 in checking, so the label begins with "35" whatever comes after
		// it.
		Assert.StartsWith("35", Text("MoneyBar(Clone)/Checking"));
		Assert.Equal("1000", Text("MoneyBar(Clone)/CreditLeft"));
		Assert.Equal("Party in: 5 Days", Text("NextEventBar(Clone)/EventText"));
		Assert.NotNull(player.Find("SunDial(Clone)"));
		Assert.NotNull(player.Find("Calendar(Clone)/CalendarButton"));
		Assert.NotNull(player.Find("BuildCorner(Clone)/Corner"));
		Assert.NotNull(player.Find("ManagerCorner(Clone)/Corner"));
		Assert.NotNull(player.Find("PauseCorner(Clone)/Corner"));
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Game Start 1 1"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Each row gives a difficulty and its starting checking, savings and loan.
	/// </summary>
	[Theory]
	[InlineData("easy", 4000, 2000, 15000)]
	[InlineData("medium", 3500, 1000, 20000)]
	[InlineData("hard", 3000, 1000, 25000)]
	public void DifficultySetsTheStartingBalances(string difficulty, float checking, float savings, float loan)
	{
		Start();
		player.Click("New Game");
		player.Click(difficulty);
		// The balances are set as soon as the difficulty is clicked, before Play. The credit limit
		// is 1000 on every difficulty.
		Assert.Equal(checking, Manager.GetCheckingBalance());
		Assert.Equal(savings, Manager.GetSaved());
		Assert.Equal(loan, Manager.GetLoan());
		Assert.Equal(1000, Manager.GetCreditLimit());
	}

	[Fact]
	public void MediumIsPreselectedAndTheTutorialIsTheDefault()
	{
		Start();
		player.Click("New Game");
		Assert.NotNull(player.Find("medium/Highlight"));
		Assert.Null(player.Find("easy/Highlight"));
		player.Click("Play");
		// Playing without choosing an option turns the tutorial on, and the game starts paused.
		Assert.True(PlayerPrefs.HasKey("Tutorial"));
		Assert.True(Calendar.Instance().IsGamePaused);
	}

	[Fact]
	public void NewGameWarnsOnlyWhenAGameIsSaved()
	{
		Start();
		player.Click("New Game");
		Assert.Null(player.Find("NewGameWarning(Clone)"));
		Assert.NotNull(player.Find("NewGameSettings(Clone)"));
		player.Click("Neither");
		player.Click("Play");
		// After Close, the same prefs file holds a saved game, so the next Start sees it.
		player.Close();

		Start();
		player.Click("New Game");
		// With a save present, New Game asks first. No closes the warning without opening the
		// settings, and Yes continues to them.
		Assert.NotNull(player.Find("NewGameWarning(Clone)"));
		player.Click("No");
		Assert.Null(player.Find("NewGameWarning(Clone)"));
		Assert.Null(player.Find("NewGameSettings(Clone)"));
		player.Click("New Game");
		player.Click("Yes");
		Assert.NotNull(player.Find("NewGameSettings(Clone)"));
	}

	[Fact]
	public void CreditsOpenAndCloseAndOpenAgain()
	{
		Start();
		player.Click("Credits");
		Assert.NotNull(player.Find("Credits(Clone)"));
		player.Click("Credits(Clone)/Close");
		Assert.Null(player.Find("Credits(Clone)"));
		player.Click("Credits");
		Assert.NotNull(player.Find("Credits(Clone)"));
	}

	[Fact]
	public void QuitQuitsOnWindowsAndIsHiddenElsewhere()
	{
		Start();
		// Start sets the Linux platform, where no Quit button exists.
		Assert.Null(player.Find("Main Menu/Quit"));
		Application.platform = RuntimePlatform.WindowsPlayer;
		// A new Player with the same prefs reloads the menu under Windows, where Quit is shown and
		// a click on it sets the player's Quit flag.
		player = new Player(prefs, 1);
		Assert.True(player.Click("Main Menu/Quit"));
		Assert.True(player.Quit);
	}
}
