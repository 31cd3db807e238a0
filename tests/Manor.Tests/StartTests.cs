/*
 * Starts the game and checks the main menu with Continue disabled and the clock paused, then runs
 * the console example's Main on scripted input and checks that bad commands are reported without
 * stopping it and that a game started there is saved on quit.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void StartShowsTheMainMenuWithContinueGreyedAndTheClockPaused()
	{
		Start();
		string screen = player.Screen();
		Assert.Contains("button Main Menu/New Game", screen);
		Assert.Contains("button Main Menu/Credits", screen);
		// Continue is shown only as a label, not a clickable button, and its image is grey.
		Assert.Contains("label  Main Menu/Continue/Text: Continue", screen);
		Assert.DoesNotContain("button Main Menu/Continue", screen);
		Assert.Equal(Color.grey, player.Find("Continue").GetComponent<UnityEngine.UI.Image>().color);
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheExampleReportsACommandWithMissingOrBadArgumentsAndGoesOn()
	{
		string home = Environment.GetEnvironmentVariable("HOME");
		// HOME points at the prefs directory so the example's prefs file lands there and is
		// deleted afterwards.
		Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(prefs));
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Covers a command with no argument, an unknown one, a non-numeric wait and a drag with
		// too few numbers before a valid click and quit.
		Console.SetIn(new StringReader("click\ntap\nwait x\ndrag 1 2\nclick New Game\nquit\n"));
		try { Program.Main(new string[0]); }
		finally
		{
			// Restores a console writer on standard output so later output is not captured.
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
			Environment.SetEnvironmentVariable("HOME", home);
			File.Delete(Path.Combine(Path.GetDirectoryName(prefs), ".manor-playerprefs.json"));
		}
		Assert.Contains("missing or bad argument in: wait x", output.ToString());
		Assert.Contains("missing or bad argument in: drag 1 2", output.ToString());
		Assert.Contains("The game was saved", output.ToString());
	}
}
