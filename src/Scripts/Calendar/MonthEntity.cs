/*
 * Represents one month of the game calendar as an array of Day objects indexed from 0, and
 * schedules its recurring events. InitializeMonthEvents walks the days while stepping a weekday
 * from startingDay, creating any missing Day. It adds bills and rent collection on Mondays, social
 * events on Wednesdays and parties on Fridays. The party and social helpers ask the scene's
 * Calendar for random options. The static helpers convert between Month values, names, indices and
 * day counts, and both constructors push startingDay into that Calendar.
 */
using UnityEngine;
using System;

[Serializable]
public class MonthEntity
{
	public Day[] days;
	public Month monthValue;
	public int numberOfDays;
	public Weekday startingDay;
	Calendar calendarRef;

	/// <summary>
	/// One EventTime instance is handed to every party this month creates, and socialEventTime
	/// likewise to every social event.
	/// </summary>
	EventTime partyEventTime = new EventTime(1,0);
	EventTime socialEventTime = new EventTime(1,0);

	public MonthEntity(Month month, Weekday startDay)
	{
		monthValue = month;
		numberOfDays = GetDaysInMonth(monthValue);
		days = new Day[numberOfDays];
		startingDay = startDay;

		//null all of the days
		for(int i = 0; i < numberOfDays; ++i)
		{
			// A new array already holds nulls; InitializeMonthEvents relies on null to know which
			// days it must create.
			days[i] = null;
		}

		// Constructing a month needs a scene object named "Calendar Interface" and overwrites that
		// calendar's CurrentMonthStartingDay.
		calendarRef = GameObject.Find("Calendar Interface").GetComponent<Calendar>();
		calendarRef.CurrentMonthStartingDay = startingDay;
	}

	public MonthEntity(MonthEntity existingMonth)
	{
		monthValue = existingMonth.monthValue;
		numberOfDays = GetDaysInMonth(existingMonth.monthValue);
		// A new array holding the same Day objects, so events added to a day through either month
		// appear in both.
		days = new Day[existingMonth.numberOfDays];
		startingDay = existingMonth.startingDay;
		
		for (int i = 0; i < existingMonth.numberOfDays; ++i)
		{
			days[i] = existingMonth.days[i];
		}

		calendarRef = GameObject.Find("Calendar Interface").GetComponent<Calendar>();
		calendarRef.CurrentMonthStartingDay = startingDay;
	}

	//used to find next day in the game
	public static Weekday GetNextDay(Weekday w)
	{
		// Sunday wraps to Monday; any value not listed also yields Monday.
		Weekday returnWeekday = Weekday.Monday;

		switch (w)
		{
			case Weekday.Monday:
				returnWeekday = Weekday.Tuesday;
				break;
			case Weekday.Tuesday:
				returnWeekday = Weekday.Wednesday;
				break;
			case Weekday.Wednesday:
				returnWeekday = Weekday.Thursday;
				break;
			case Weekday.Thursday:
				returnWeekday = Weekday.Friday;
				break;
			case Weekday.Friday:
				returnWeekday = Weekday.Saturday;
				break;
			case Weekday.Saturday:
				returnWeekday = Weekday.Sunday;
				break;
			case Weekday.Sunday:
				returnWeekday = Weekday.Monday;
				break;
		}
		return returnWeekday;
	}

	//find next month play from starting month in calendar
	public static Month GetNextMonth(Month m)
	{
		// December wraps to January, and values not listed, such as Month.None, give January.
		Month returnmonth = Month.January;

		//evaluation of next month on match 
		switch (m)
		{
			case Month.January:
				returnmonth = Month.February;
				break;
			case Month.February:
				returnmonth = Month.March;
				break;
			case Month.March:
				returnmonth = Month.April;
				break;
			case Month.April:
				returnmonth = Month.May;
				break;
			case Month.May:
				returnmonth = Month.June;
				break;
			case Month.June:
				returnmonth = Month.July;
				break;
			case Month.July:
				returnmonth = Month.August;
				break;
			case Month.August:
				returnmonth = Month.September;
				break;
			case Month.September:
				returnmonth = Month.October;
				break;
			case Month.October:
				returnmonth = Month.November;
				break;
			case Month.November:
				returnmonth = Month.December;
				break;
			case Month.December:
				returnmonth = Month.January;
				break;
		}
		return returnmonth;
	}

	public static Month GetNextMonth(MonthEntity m)
	{
		return GetNextMonth(m.monthValue);
	}

	public static Month GetPreviousMonth(Month m)
	{
		// January wraps back to December; unlisted values give January.
		Month returnmonth = Month.January;

		switch (m)
		{
			case Month.January:
				returnmonth = Month.December;
				break;
			case Month.February:
				returnmonth = Month.January;
				break;
			case Month.March:
				returnmonth = Month.February;
				break;
			case Month.April:
				returnmonth = Month.March;
				break;
			case Month.May:
				returnmonth = Month.April;
				break;
			case Month.June:
				returnmonth = Month.May;
				break;
			case Month.July:
				returnmonth = Month.June;
				break;
			case Month.August:
				returnmonth = Month.July;
				break;
			case Month.September:
				returnmonth = Month.August;
				break;
			case Month.October:
				returnmonth = Month.September;
				break;
			case Month.November:
				returnmonth = Month.October;
				break;
			case Month.December:
				returnmonth = Month.November;
				break;
		}
		return returnmonth;
	}

	public static Month GetPreviousMonth(MonthEntity m)
	{
		return GetPreviousMonth(m.monthValue);
	}

	//gets an indext number for months starting at January == 0
	public static int GetIndexForMonth(Month m)
	{
		// Unlisted values give 0, the same index as January.
		int returnInt = 0;

		switch (m)
		{
			case Month.January:
				returnInt = 0;
				break;
			case Month.February:
				returnInt = 1;
				break;
			case Month.March:
				returnInt = 2;
				break;
			case Month.April:
				returnInt = 3;
				break;
			case Month.May:
				returnInt = 4;
				break;
			case Month.June:
				returnInt = 5;
				break;
			case Month.July:
				returnInt = 6;
				break;
			case Month.August:
				returnInt = 7;
				break;
			case Month.September:
				returnInt = 8;
				break;
			case Month.October:
				returnInt = 9;
				break;
			case Month.November:
				returnInt = 10;
				break;
			case Month.December:
				returnInt = 11;
				break;
		}
		return returnInt;
	}

	public static int GetIndexForMonth(MonthEntity m)
	{
		return GetIndexForMonth(m.monthValue);
	}

	//through a switch statement giving each month its number of days
	public static int GetDaysInMonth(Month m)
	{
		// February is always 28, so leap years are not modelled; unlisted values give 0.
		int returnInt = 0;

		switch (m)
		{
			case Month.January:
				returnInt = 31;
				break;
			case Month.February:
				returnInt = 28;
				break;
			case Month.March:
				returnInt = 31;
				break;
			case Month.April:
				returnInt = 30;
				break;
			case Month.May:
				returnInt = 31;
				break;
			case Month.June:
				returnInt = 30;
				break;
			case Month.July:
				returnInt = 31;
				break;
			case Month.August:
				returnInt = 31;
				break;
			case Month.September:
				returnInt = 30;
				break;
			case Month.October:
				returnInt = 31;
				break;
			case Month.November:
				returnInt = 30;
				break;
			case Month.December:
				returnInt = 31;
				break;
		}
		return returnInt;
	}

	public static int GetDaysInMonth(MonthEntity m)
	{
		// Logs and returns -1 for a null entity, unlike the Month overload, which never returns a
		// negative count.
		if (m == null)
		{
			Debug.LogError("Invalid Month Entity given to get days function");
			return -1;
		}
		return GetDaysInMonth(m.monthValue);
	}

	public static string GetMonthName(Month m)
	{
		// Unlisted values give an empty string.
		string returnString = string.Empty;

		switch (m)
		{
			case Month.January:
				returnString = "January";
				break;
			case Month.February:
				returnString = "February";
				break;
			case Month.March:
				returnString = "March";
				break;
			case Month.April:
				returnString = "April";
				break;
			case Month.May:
				returnString = "May";
				break;
			case Month.June:
				returnString = "June";
				break;
			case Month.July:
				returnString = "July";
				break;
			case Month.August:
				returnString = "August";
				break;
			case Month.September:
				returnString = "September";
				break;
			case Month.October:
				returnString = "October";
				break;
			case Month.November:
				returnString = "November";
				break;
			case Month.December:
				returnString = "December";
				break;
		}
		return returnString;
	}

	public static string GetMonthName(MonthEntity m)
	{
		return GetMonthName(m.monthValue);
	}

	public static Month GetMonthForIndex(int index)
	{
		Month returnMonth = Month.None;

		// Inverse of GetIndexForMonth for 0 to 11; any other index logs an error and returns
		// Month.None.
		switch (index)
		{
			case 0:
				returnMonth = Month.January;
				break;
			case 1:
				returnMonth = Month.February;
				break;
			case 2:
				returnMonth = Month.March;
				break;
			case 3:
				returnMonth = Month.April;
				break;
			case 4:
				returnMonth = Month.May;
				break;
			case 5:
				returnMonth = Month.June;
				break;
			case 6:
				returnMonth = Month.July;
				break;
			case 7:
				returnMonth = Month.August;
				break;
			case 8:
				returnMonth = Month.September;
				break;
			case 9:
				returnMonth = Month.October;
				break;
			case 10:
				returnMonth = Month.November;
				break;
			case 11:
				returnMonth = Month.December;
				break;
			default:
				Debug.LogError("Invalid index provided for a month");
				break;
		}
		return returnMonth;
	}

	public void InitializeMonthEvents(bool isFirstMonth)
	{
		EventTime timeForEvent = new EventTime(1, 0);
		// day is stepped inside the switch below, one weekday per loop pass, so it always names
		// the weekday of days[i].
		Weekday day = startingDay;
		int daysInMonth = GetDaysInMonth(monthValue);
		int mondayCount = 0;
		// Only the first Wednesday of a starting month is skipped; the flag is cleared after the
		// first Wednesday either way.
		bool isFirstWednesday = isFirstMonth;

		for (int i = 0; i < daysInMonth; ++i)
		{
			// Initializing the day
			if(days[i] == null)
			{
				// Days kept from a copied month are reused and receive this month's events on top
				// of what they hold. Day is given the zero-based index i, while due dates and
				// event creation below use i+1.
				days[i] = new Day(monthValue, calendarRef.CurrentYearInt, i);
			}

			//populating the events of each weekday
			switch (day)
			{
				case Weekday.Monday:
					++mondayCount;
					// In a starting month the first Monday gets no rent bill, and since
					// mondayCount is then 1, none of the later branches match either. Example: a
					// 31-day month starting on Wednesday has Mondays at i = 5, 12, 19 and 26. That
					// gives rent, credit card and utility bills on the 6th, 13th and 20th and rent
					// collection on the 27th; a fifth Monday gets nothing.
					if (mondayCount == 1 && !isFirstMonth)
					{
						days[i].AddEvent(timeForEvent, new BillEvent("Rent is due", timeForEvent, BillType.HouseLoan));
						if(calendarRef.GetMorgDue() == null)
						{
							// The due date is stored as the month enum cast to int, a slash and
							// the 1-based day. The first slot is filled once, and every later call
							// writes the second slot.
							calendarRef.SetMorgDue(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
						else{
							calendarRef.SetMorgDue2(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
					}
					else if (mondayCount == 2)
					{
						days[i].AddEvent(timeForEvent, new BillEvent("Credit card bill due", timeForEvent, BillType.CreditCard));
						if(calendarRef.GetCredDue() == null)
						{
							calendarRef.SetCredDue(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
						else{
							calendarRef.SetCredDue2(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
					}
					else if (mondayCount == 3)
					{
						days[i].AddEvent(timeForEvent, new BillEvent("Utility bill is due", timeForEvent, BillType.CableNet));
						if(calendarRef.GetUtilDue() == null)
						{
							calendarRef.SetUtilDue(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
						else{
							calendarRef.SetUtilDue2(((int)monthValue).ToString() + "/" + (i+1).ToString());
						}
					}
					else if (mondayCount == 4)
					{
						//rent collect event
						days[i].AddEvent(timeForEvent, new RentCollectEvent("Collect Rent From Tenants", timeForEvent, new EventOption[0]));
					}
					day = Weekday.Tuesday;
					break;
				case Weekday.Tuesday:
					day = Weekday.Wednesday;
					break;
				case Weekday.Wednesday:
					//is not first month and there is no social event on previous day
					if (!isFirstWednesday)
					{
						// The 1st has no previous day in this month, so a Wednesday falling there
						// always gets a social event.
						if (i == 0)
						{
							AddTwoSocialToDay(i);
						}
						else
						{
							Day tempDay = days[i - 1];
							// A social event already on Tuesday suppresses Wednesday's.
							if (!tempDay.HasSocialEvent())
							{
								AddTwoSocialToDay(i);
							}
						}
					}
					isFirstWednesday = false;
					day = Weekday.Thursday;
					break;
				case Weekday.Thursday:
					day = Weekday.Friday;
					break;
				case Weekday.Friday:
					// Every Friday gets a party, including in a starting month.
					AddTwoPartiesToDay(i);
					day = Weekday.Saturday;
					break;
				case Weekday.Saturday:
					day = Weekday.Sunday;
					break;
				case Weekday.Sunday:
					day = Weekday.Monday;
					break;
			}
		}
	}

	public void InitializeMonthEvents()
	{
		InitializeMonthEvents(false);
	}

	public void AddTwoPartiesToDay(int dayIndex)
	{
		// dayIndex + 1 turns the array index into the 1-based date of the month.
		EventOption option1 = calendarRef.CreateRandomPartyEvent(monthValue, dayIndex + 1, TierType.low);

		// Range with int bounds excludes the upper bound, so this is 0 or 1. The second option is
		// therefore medium or high tier with even odds, while the first is always low.
		int randomChance = UnityEngine.Random.Range(0, 2);
		EventOption option2;

		if (randomChance == 0)
		{
			option2 = calendarRef.CreateRandomPartyEvent(monthValue, dayIndex + 1, TierType.med);
		}
		else
		{
			option2 = calendarRef.CreateRandomPartyEvent(monthValue, dayIndex + 1, TierType.high);
		}

		EventOption[] options = new EventOption[2]; //The two available options for the party

		options[0] = option1;
		options[1] = option2;

		// The party takes the name of the low-tier option and is added at the time returned by its
		// own GetTime.
		PartyEvent party = new PartyEvent(option1.Name, partyEventTime, options);

		// days[dayIndex] must already exist, which InitializeMonthEvents ensures by creating the
		// day before the switch.
		days[dayIndex].AddEvent(party.GetTime(), party);
	}

	//Adding all required items in order to social event in a day.
	public void AddTwoSocialToDay(int dayIndex)
	{
		// Same pattern as AddTwoPartiesToDay: one low-tier option plus one medium or high, with
		// the event named after the first.
		SocialOption option1 = calendarRef.CreateRandomSocialEvent(monthValue, dayIndex + 1, TierType.low);

		int randomChance = UnityEngine.Random.Range(0, 2);
		SocialOption option2;

		if (randomChance == 0)
		{
			option2 = calendarRef.CreateRandomSocialEvent(monthValue, dayIndex + 1, TierType.med);
		}
		else
		{
			option2 = calendarRef.CreateRandomSocialEvent(monthValue, dayIndex + 1, TierType.high);
		}

		SocialOption[] options = new SocialOption[2]; //The two available options for the social event

		options[0] = option1;
		options[1] = option2;

		SocialEvent social = new SocialEvent(option1.Name, socialEventTime, options);

		days[dayIndex].AddEvent(social.GetTime(), social); // uses current day object in calendar
	}
}
