/*
 * Runs a new game against the calendar and the clock. It waits real seconds or runs at Blazing
 * speed until a day or month is reached, then compares the shown date, the next-event text,
 * balances, the event layout, the speed steps and the calendar sheet. Day and month numbers from
 * Calendar are zero-based: CurrentDayInt 2 is shown as 1/3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClockTests : Game
{
	[Fact]
	public void DaysPassWithSalaryDateCountdownAndSundial()
	{
		NewGame();
		float checking = Manager.GetCheckingBalance();
		Quaternion dial = player.Find("SunDial(Clone)").transform.localRotation;
		player.Wait(13);
		Assert.Equal("1/3", Text("CalendarButton/Date"));
		Assert.Equal("Party in: 3 Days", Text("NextEventBar(Clone)/EventText"));
		Assert.Equal(2, Calendar.Instance().CurrentDayInt);
		// The bounds are 2000f/30/6 times 12 and times 14, about 133.3 and 155.6, which bracket
		// the 13 seconds waited.
		Assert.InRange(Manager.GetCheckingBalance() - checking, 2000f / 30 / 6 * 12, 2000f / 30 / 6 * 14);
		Assert.Equal(((int)Manager.GetCheckingBalance()).ToString(), Text("MoneyBar(Clone)/Checking"));
		Assert.NotEqual(dial.eulerAngles, player.Find("SunDial(Clone)").transform.localRotation.eulerAngles);
		Blazing();
		RunUntil(() => Calendar.Instance().CurrentDayInt == 27 && player.Find("CalendarButton") != null, 120);
		player.Wait(1);
		Assert.Equal("1/28", Text("CalendarButton/Date"));
		Assert.Equal("Social Event in: 4 Days", Text("NextEventBar(Clone)/EventText"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheFirstMonthHasPartiesFridaysSocialsAfterTheFirstWednesdayAndBillsOnMondaysButNoLoan()
	{
		NewGame();
		Day[] days = Calendar.Instance().CurrentMonth.days;
		// Index i of days is the date i + 1; null entries are skipped.
		int[] parties = Enumerable.Range(0, 31).Where(i => days[i] != null && days[i].HasPartyEvent()).Select(i => i + 1).ToArray();
		int[] socials = Enumerable.Range(0, 31).Where(i => days[i] != null && days[i].HasSocialEvent()).Select(i => i + 1).ToArray();
		// Parties fall on Fridays, 6 to 27, so January 1 is a Sunday. Socials start on the 11th,
		// the Wednesday after the first one, the 4th.
		Assert.Equal(new[] { 6, 13, 20, 27 }, parties);
		Assert.Equal(new[] { 11, 18, 25 }, socials);
		// days[8] is January 9 and days[15] is January 16, matching the due dates asserted below;
		// days[22], the 23rd, holds rent.
		Assert.Equal(BillType.CreditCard, days[8].HasBillEvent());
		Assert.Equal(BillType.CableNet, days[15].HasBillEvent());
		Assert.True(days[22].HasRentEvent());
		Assert.DoesNotContain(days, d => d != null && d.HasBillEvent() == BillType.HouseLoan);
		Assert.Equal("1/9", Calendar.Instance().GetCredDue());
		Assert.Equal("1/16", Calendar.Instance().GetUtilDue());
		Assert.Equal("2/6", Calendar.Instance().GetMorgDue());
		Assert.Equal("2/13", Calendar.Instance().GetCredDue2());

		// A May that starts on a Tuesday gets no house-loan bill either.
		MonthEntity tuesdayStart = new MonthEntity(Month.May, Weekday.Tuesday);
		tuesdayStart.InitializeMonthEvents(true);
		Assert.DoesNotContain(tuesdayStart.days, d => d.HasBillEvent() == BillType.HouseLoan);
		Assert.Equal(string.Empty, Calendar.Instance().GetMorgDue2());
	}

	[Fact]
	public void ADayLastsSecondsPerDayWhenTheMinuteStepIsFractional()
	{
		NewGame();
		// With 25 seconds a day, 25.5 seconds of waiting reaches day index 1.
		Calendar.Instance().SetSpeed(25);
		player.Wait(25.5f);
		Assert.Equal(1, Calendar.Instance().CurrentDayInt);
	}

	[Fact]
	public void SpeedStepsAndHoldsAtTheEnds()
	{
		NewGame();
		player.Click("PauseCorner(Clone)/Corner");
		Assert.Equal("Normal", Text("Speed/SpeedName"));
		// A repeated step at either end keeps the same name: Blazing after Blazing, and Turtle
		// after Turtle below.
		string[] faster = { "Fast", "Blazing", "Blazing" };
		foreach (string name in faster)
		{
			player.Click("Faster");
			player.Wait(0.3f);
			Assert.Equal(name, Text("Speed/SpeedName"));
		}
		Assert.Equal(2, Calendar.Instance().secondsPerDay);
		string[] slower = { "Fast", "Normal", "Slow", "Turtle", "Turtle" };
		foreach (string name in slower)
		{
			player.Click("Slower");
			player.Wait(0.3f);
			Assert.Equal(name, Text("Speed/SpeedName"));
		}
		Assert.Equal(12, Calendar.Instance().secondsPerDay);
		player.Click("Resume");
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.Null(player.Find("Settings(Clone)"));
	}

	[Fact]
	public void CalendarShowsTheMonthTodayAndEventsAndResumesWhenClosed()
	{
		NewGame();
		player.Wait(13);
		player.Click("CalendarButton");
		player.Wait(1);
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Equal(gameState.gameCalendar, mainInterface.Instance().currGameState);
		string screen = player.Screen();
		Assert.Contains("Sheet/Month: January", screen);
		Assert.Contains("Sheet/Day1-1: 1", screen);
		Assert.Contains("Sheet/Day5-3: 31", screen);
		// Screen lines read "sprite on date"; the carriage returns are removed so the match also
		// works with Windows line endings.
		Assert.Contains("Sprite(highlight) highlight on 3\n", screen.Replace("\r", ""));
		Assert.Contains("PartyCalendarIcon-20 on 6\n", screen);
		Assert.Contains("SocialEventIcon-17 on 11\n", screen);
		Assert.Contains("CreditCardBillIcon-22 on 9\n", screen);
		Assert.Contains("UtilitiesBuildMenuButton-47 on 16\n", screen);
		Assert.Contains("RentIcon-25 on 23\n", screen);

		player.Click("NextMonth");
		Assert.DoesNotContain("Tried to access calendar on month that does not exist", Host.Log);
		Assert.Equal("February", Text("Sheet/Month"));
		// January's 31 days start in column 1, so February 1 falls three weekdays later, in column
		// 4.
		Assert.Equal("1", Text("Sheet/Day1-4"));
		Assert.Contains("MortgageBillIcon-07 on 6\n", player.Screen());
		// Closing the sheet and opening it again shows the current month, January, with today
		// still highlighted.
		player.Click("CalendarButton");
		player.Wait(1);
		player.Click("CalendarButton");
		player.Wait(1);
		Assert.Equal("January", Text("Sheet/Month"));
		Assert.Contains("Sprite(highlight) highlight on 3\n", player.Screen().Replace("\r", ""));

		player.Click("CalendarButton");
		player.Wait(1);
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.Equal(gameState.gameNone, mainInterface.Instance().currGameState);
		Assert.NotNull(player.Find("MoneyBar(Clone)"));

		Blazing();
		// Month index 1 is February, since PreviousMonth from there shows January.
		RunUntil(() => Calendar.Instance().CurrentMonthInt == 1 && Calendar.Instance().CurrentDayInt == 1, 120);
		player.Click("CalendarButton");
		player.Wait(1);
		player.Click("PreviousMonth");
		Assert.Equal("January", Text("Sheet/Month"));
		Assert.Empty(Host.Errors);
	}
}
