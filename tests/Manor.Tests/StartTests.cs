using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void J1_StartShowsTheMainMenuWithContinueGreyedAndTheClockPaused()
	{
		Start();
		string screen = player.Screen();
		Assert.Contains("button Main Menu/New Game", screen);
		Assert.Contains("button Main Menu/Credits", screen);
		Assert.Contains("label  Main Menu/Continue/Text: Continue", screen);
		Assert.DoesNotContain("button Main Menu/Continue", screen);
		Assert.Equal(Color.grey, player.Find("Continue").GetComponent<UnityEngine.UI.Image>().color);
		Assert.True(Calendar.Instnace().IsGamePaused);
		Assert.Empty(Host.Errors);
	}
}
