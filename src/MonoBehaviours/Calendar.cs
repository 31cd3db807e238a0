/*
 * Runs the game clock and calendar. While unpaused, Update advances a Timer that turns real
 * seconds into in-game minutes. It fires each of the current day's GameEvents when its time comes,
 * rolls days and months over, and pays salary once per real second. Months live as MonthEntity
 * objects in mCurrentYear, with the current month and the one after it always built. Start and
 * OnDeserialized rebuild this state and derive the step sizes from secondsPerDay, which SetSpeed
 * recomputes. The GUI methods page through stored months and tell calendarInterface which texture
 * each day shows.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class Calendar : MonoBehaviour
{
	[DoNotSerialize]
	public Texture bar; //used for testing purposes to track time.
	calendarInterface mInterfaceScript;
	
	/// <summary>
	/// Real seconds per in-game day; tick size, tick interval, salary rate and dial rotation all
	/// derive from it.
	/// </summary>
	public float secondsPerDay = 25;
	/// <summary>
	/// Real seconds between Timer ticks.
	/// </summary>
	float timeToIncrementTime;
	float mTimer;
	
	[SerializeThis]
	private float MinutesIncSize = 5f; //this will be calculated in start

	[DoNotSerialize]
	public Month startingMonth = Month.January; //defaults to january
	[DoNotSerialize]
	public Weekday startingDay = Weekday.Sunday; //defaults to sunday
	
	/// <summary>
	/// Time of the next pending event today; Hours of -1 means none.
	/// </summary>
	EventTime next;
	Timer DayTimer;
	
	[DoNotSerialize]
	public int startingYear = 2012;
	
	/// <summary>
	/// Indexed by month index, plus 12 while yearCount marks the month built ahead as next year's.
	/// </summary>
	MonthEntity[] mCurrentYear;
	
	MonthEntity mCurrentMonth;
	[SerializeThis]
	Weekday mCurrentMonthStartingDay;
	[SerializeThis]
	Weekday mCurrentDay;
	
	[SerializeThis]
	int mCurrentDayInt;
	[SerializeThis]
	int mCurrentHourInt;
	[SerializeThis]
	int mCurrentMonthInt;
	[SerializeThis]
	int mCurrentYearInt;
	
	/// <summary>
	/// Starts paused; nothing advances until Unpause is called.
	/// </summary>
	private bool mPaused = true;
	
	[SerializeThis]
	private string utilitiesDue;
	[SerializeThis]
	private string morgDue;
	[SerializeThis]
	private string credDue;
	
	[SerializeThis]
	private string utilitiesDue2 = string.Empty;
	[SerializeThis]
	private string morgDue2 = string.Empty;
	[SerializeThis]
	private string credDue2 = string.Empty;
	
	/// <summary>
	/// 1 while the month built ahead belongs to the next year; ChangeMonth resets it to 0 once that
	/// month is current and the array has been rebuilt.
	/// </summary>
	[SerializeThis]
	int yearCount;
	
	public int dayCount;
	public int remainingMonths = 36;
	MonthEntity GUIMonthStorage;
	
	[DoNotSerialize]
	public GameEvent mCurrentEvent;
	
	managerInterface manage;
	mainInterface main;
	EventDB eventDB;
	EventInterface eventRef;
	
	EventTime partyEventTime = new EventTime(8,00);
	EventTime socialEventTime = new EventTime(8,00);
	
	private float salaryInc;
	private float timer;
	private static Calendar mInst;
	private float oldSec;
    private float sunDialTimer;
	
	/// <summary>
	/// Keeps fractional minutes, so a non-integer step still advances the clock on average: with a
	/// step of 11.52, the first tick adds 11 and keeps 0.52, and the next adds 12 and keeps 0.04.
	/// </summary>
	private struct Timer
	{
		public EventTime InternalTime;
		public float MinutesIncSize;
		float mMinutesFraction;
		
		public bool Increment()
		{
			mMinutesFraction += MinutesIncSize;
			InternalTime.Minutes = InternalTime.Minutes + (int)mMinutesFraction;
			mMinutesFraction -= (int)mMinutesFraction;
			// Carries whole hours out of the minutes, e.g. 65 minutes becomes one more hour and 5
			// minutes.
			InternalTime.Hours = InternalTime.Hours + InternalTime.Minutes/60;
			InternalTime.Minutes = InternalTime.Minutes % 60;
			
			// Returning true tells IncrementTimer that a new day began; the hour wraps back below
			// 24.
			if (InternalTime.Hours >= 24)
			{
				InternalTime.Hours -= 24;
				return true;
			}
			
			return false;
		}
		
		public void Reset()
		{
			InternalTime.Hours = 0;
			InternalTime.Minutes = 0;
			mMinutesFraction = 0;
		}
	}
		
	//accessor for the calendar interface script component
	public calendarInterface GetInterface()
	{
		return mInterfaceScript;
	}
	
	public MonthEntity CurrentMonth
	{
		get { return mCurrentMonth; }
	}
	
	public Weekday CurrentMonthStartingDay
	{
		set { mCurrentMonthStartingDay = value; }
	}
	
	public Weekday CurrentDay
	{
		get { return mCurrentDay; }
	}
	
	public int CurrentDayInt
	{
		get { return mCurrentDayInt; }
	}
	
	public int CurrentMonthInt
	{
		get { return mCurrentMonthInt; }
	}
	
	public int CurrentYearInt
	{
		get { return mCurrentYearInt; }
	}
	
	public GameEvent GetCurrentEvent()
	{
		return mCurrentEvent;
	}

	public bool IsGamePaused
    {
		get { return mPaused; }
	}
	
	/*METHODS FOR SETTING AND GETTING YEARLY BILLS FOR CURRENT AND NEXT YEAR*/
	public void SetUtilDue(string setting)
	{
		utilitiesDue = setting;
	}
	
	public void SetUtilDue2(string setting)
	{
		utilitiesDue2 = setting;
	}
	
	public void SetMorgDue(string setting)
	{
		morgDue = setting;
	}
	
	public void SetMorgDue2(string setting)
	{
		morgDue2 = setting;
	}
	
	public void SetCredDue(string setting)
	{
		credDue = setting;
	}
	
	public void SetCredDue2(string setting)
	{
		credDue2 = setting;
	}
	
	public string GetCredDue()
	{
		return credDue;
	}
	
	public string GetMorgDue()
	{
		return morgDue;
	}
	
	public string GetUtilDue()
	{
		return utilitiesDue;
	}
	
	public string GetCredDue2()
	{
		return credDue2;
	}
	
	public string GetMorgDue2()
	{
		return morgDue2;
	}
	
	public string GetUtilDue2()
	{
		return utilitiesDue2;
	}
	
	//End bill methods
	
	public void Pause(MonoBehaviour obj)
	{
		if (!mPaused)
		{
			mPaused = true;
		}
	}
	
	public void Unpause(MonoBehaviour obj)
	{
		mPaused = false;
	}
	
	public static Calendar Instance()
	{
		return mInst;
	}
	
	void Awake()
	{
		// The first Calendar to wake becomes the instance Instance() returns; later ones do not
		// replace it.
		if (!mInst)
		{
			mInst = this;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		dayCount = 0;
		oldSec = secondsPerDay;
		timer = 1;
		manage = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();
		main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
		GameObject eventObj = GameObject.Find("Event Interface");
		
		eventDB = eventObj.GetComponent<EventDB>();
		eventRef = eventObj.GetComponent<EventInterface>();
		
		mInterfaceScript = gameObject.GetComponent<calendarInterface>();
		
		mCurrentYearInt = startingYear;
		mCurrentDayInt = 0;
		
		mCurrentMonth = new MonthEntity(startingMonth, startingDay);
		// Only the starting month is initialized with true; OnDeserialized makes the same choice
		// for the starting month and year.
		mCurrentMonth.InitializeMonthEvents(true);
		mCurrentMonthInt = MonthEntity.GetIndexForMonth(mCurrentMonth);
		
		mCurrentYear = new MonthEntity[13];
		mCurrentYear[MonthEntity.GetIndexForMonth(mCurrentMonth)] = mCurrentMonth;
		
		mCurrentDay = startingDay;

		// The next month is built ahead and starts on the weekday after the current month's last
		// day, so day rollover and paging forward find it.
		Month nextMonth = MonthEntity.GetNextMonth(mCurrentMonth);
		MonthEntity tmp = new MonthEntity(
					nextMonth,
					GetWeekdayInFuture(
						mCurrentMonth.startingDay,
						MonthEntity.GetDaysInMonth(mCurrentMonth)));
		tmp.InitializeMonthEvents();
		mCurrentYear[MonthEntity.GetIndexForMonth(tmp)] = tmp;

		main.ChangePartyText();
		GUIMonthStorage = new MonthEntity(mCurrentMonth);
		// Salary per real second: one month of salary spread over 30 in-game days, e.g. 3000 over
		// 30*25 = 750 seconds gives 4 per second.
		salaryInc = manage.salary / (30*secondsPerDay);

		// At the default 25 seconds per day, 1440/25 = 57.6 in-game minutes pass per real second,
		// split into 5 ticks of 11.52 minutes. The interval works out to 1/5 second at any speed,
		// so only the tick size changes.
		MinutesIncSize = 1440/secondsPerDay/5;
		DayTimer.MinutesIncSize = MinutesIncSize;

		float secondsInADay = 1440/secondsPerDay;
		timeToIncrementTime = (1/secondsInADay) * MinutesIncSize;
		
		DayTimer.MinutesIncSize = MinutesIncSize;
		mTimer = 0;
		DayTimer.Reset();
	}
	
	/// <summary>
	/// Rebuilds unsaved state from the saved fields: the current month from its index and starting
	/// weekday, today's weekday, and a fresh array holding the current and next month.
	/// </summary>
	void OnDeserialized()
	{
		mCurrentMonth =
			new MonthEntity(
				MonthEntity.GetMonthForIndex(mCurrentMonthInt),
				mCurrentMonthStartingDay);
		
		if (mCurrentMonth.monthValue == startingMonth &&
			mCurrentYearInt == startingYear)
			mCurrentMonth.InitializeMonthEvents(true);
		else
			mCurrentMonth.InitializeMonthEvents();
		
		// Today's weekday comes from stepping mCurrentDayInt days forward from the month's
		// starting weekday.
		mCurrentDay = GetWeekdayInFuture(mCurrentMonthStartingDay, mCurrentDayInt);
		
		mCurrentYear = new MonthEntity[13];
		mCurrentYear[MonthEntity.GetIndexForMonth(mCurrentMonth)] = mCurrentMonth;

		Month nextMonth = MonthEntity.GetNextMonth(mCurrentMonth);
		MonthEntity tmp = new MonthEntity(
					nextMonth,
					GetWeekdayInFuture(mCurrentMonth.startingDay, MonthEntity.GetDaysInMonth(mCurrentMonth)));
		tmp.InitializeMonthEvents();
		mCurrentYear[MonthEntity.GetIndexForMonth(tmp)] = tmp;
		
		main.ChangePartyText();
		
		GUIMonthStorage = new MonthEntity(mCurrentMonth);

		MinutesIncSize = 1440/secondsPerDay/5;
		DayTimer.MinutesIncSize = MinutesIncSize;

		float secondsInADay = 1440/secondsPerDay;
		timeToIncrementTime = (1/secondsInADay) * MinutesIncSize;
	}
	
	/// <summary>
	/// Changes the day length without touching oldSec, so the parameterless overload can restore
	/// the length set in Start or by SetOldSec.
	/// </summary>
	public void SetSpeed(float newSec)
	{
		secondsPerDay = newSec;
		salaryInc = manage.salary / (30*secondsPerDay);

		MinutesIncSize = 1440/secondsPerDay/5;
		DayTimer.MinutesIncSize = MinutesIncSize;

		float secondsInADay = 1440/secondsPerDay;
		timeToIncrementTime = (1/secondsInADay) * MinutesIncSize;
	}
	
	public void SetSpeed()
	{
		secondsPerDay = oldSec;
		salaryInc = manage.salary / (30*secondsPerDay);

		MinutesIncSize = 1440/secondsPerDay/5;
		DayTimer.MinutesIncSize = MinutesIncSize;

		float secondsInADay = 1440/secondsPerDay;
		timeToIncrementTime = (1/secondsInADay) * MinutesIncSize;
	}
	
	public void SetOldSec(float newTime)
	{
		oldSec = newTime;
	}
	
	public EventOption CreateRandomPartyEvent(
		Month currentMonth,
		int currentDay,
		TierType tier)
	{
		EventOption dynamicOption = eventDB.GetRandomPartyOption(currentMonth, currentDay, tier);
		return dynamicOption;
	}
	
	public SocialOption CreateRandomSocialEvent(
		Month currentMonth,
		int currentDay,
		TierType tier)
	{
		SocialOption dynamicOption = eventDB.GetRandomSocialOption(currentMonth, currentDay, tier);
		return dynamicOption;
    }
	
	void Update()
	{
		if (!mPaused)
		{
			IncrementTimer();
			
			// Salary is paid once per real second of unpaused play, at a rate recomputed from the
			// current salary.
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				timer = 1;
				salaryInc = manage.salary / (30*secondsPerDay);
				manage.GetPaid(salaryInc);
			}
		}
	}
	
	void FixedUpdate()
	{
		if (!mPaused)
		{
			// A separate accumulator drives the dial, not DayTimer; subtracting a whole day keeps
			// any overshoot, so the angle sweeps 0 to 360 degrees once per day.
			sunDialTimer += Time.deltaTime;
            if (sunDialTimer > secondsPerDay)
            {
				sunDialTimer = sunDialTimer - secondsPerDay;
            }
			
			float b = (float)(360.0 / secondsPerDay * sunDialTimer);
            main.RotateDial(b);
		}
	}
	
	/// <summary>
	/// Re-reads today's next event from the Day, setting next to -1:-1 when none is left.
	/// </summary>
	public void ForceEventCheck()
	{
		mCurrentEvent = mCurrentMonth.days[mCurrentDayInt].GetNextEvent();
		if (mCurrentEvent != null)
			next = mCurrentEvent.GetTime();
		else
			next = new EventTime(-1,-1);
		Debug.Log("NEXT EVENT AT " + next.Hours);
	}

	void IncrementTimer()
	{
		// At most one tick per frame; mTimer keeps the leftover, so a long frame is caught up over
		// the following frames.
		if (mTimer >= timeToIncrementTime)
		{
			if (DayTimer.Increment())
				NewDayStart();
			
			// An event fires once both the hour and the minute are at or past its time; requiring
			// next.Hours > 0 keeps the -1 sentinel from matching. Only one event fires per tick.
			if (DayTimer.InternalTime.Hours >= next.Hours &&
				DayTimer.InternalTime.Minutes >= next.Minutes &&
				next.Hours > 0)
			{
				mCurrentEvent.Trigger();
				
				mCurrentEvent = mCurrentMonth.days[mCurrentDayInt].GetNextEvent();
				if (mCurrentEvent != null)
					next = mCurrentEvent.GetTime();
				else
					next = new EventTime(-1,-1);
			}
			mTimer -= timeToIncrementTime;
		}
		
		mTimer += Time.deltaTime;
		
		mCurrentHourInt = DayTimer.InternalTime.Hours;
		mCurrentMonthStartingDay = mCurrentMonth.startingDay;
	}
	
	void NewDayStart()
	{
		// A month valued None stops the date from advancing.
		if (mCurrentMonth.monthValue == Month.None)
			return;
		
		++mCurrentDayInt;
		// mCurrentDay is still the day being left, so an autosave starts after a Saturday that
		// falls in the month's first week.
		if (mCurrentDay == Weekday.Saturday && mCurrentDayInt <= 7)
		{
			main.BeginSaveGameProcess(false);
		}

		// The day index is zero-based, so reaching numberOfDays moves to the next month, which
		// resets the index to 0 before ChangeDay.
		if (mCurrentDayInt >= mCurrentMonth.numberOfDays)
		{
			ChangeMonth();
		}
		
		ChangeDay();
		
		// Cleared first, so a missing Day or one with no events leaves no pending time.
		next = new EventTime(-1,-1);
		if (mCurrentMonth.days[mCurrentDayInt] != null)
		{
			mCurrentEvent = mCurrentMonth.days[mCurrentDayInt].GetNextEvent();
			if (mCurrentEvent != null)
				next = mCurrentEvent.GetTime();
		}
	}
	
	void ChangeDay()
	{
		dayCount++;
		main.DecDays();
		mCurrentDay = MonthEntity.GetNextDay(mCurrentDay);
		mInterfaceScript.IncHighlight();
	}
	
	/// <summary>
	/// Switches to the month built ahead, builds the one after it, and tells the manager a month
	/// has ended.
	/// </summary>
	void ChangeMonth()
	{
		Weekday tmpDay =
			GetWeekdayInFuture(mCurrentMonth.startingDay, MonthEntity.GetDaysInMonth(mCurrentMonth.monthValue));
		mCurrentMonth = mCurrentYear[MonthEntity.GetIndexForMonth(MonthEntity.GetNextMonth(mCurrentMonth))+ (yearCount * 12)];
		if (yearCount == 1)
		{
			mCurrentYear = new MonthEntity[13];
			mCurrentYear[MonthEntity.GetIndexForMonth(mCurrentMonth)] = mCurrentMonth;
			yearCount = 0;
		}

		Month nextMonth = MonthEntity.GetNextMonth(mCurrentMonth);
		MonthEntity tmp = new MonthEntity(
					nextMonth,
					GetWeekdayInFuture(mCurrentMonth.startingDay, MonthEntity.GetDaysInMonth(mCurrentMonth)));
		// When the month built ahead is January, the year increases and yearCount stores it 12
		// slots higher, apart from any January already held.
		if (tmp.monthValue == Month.January)
		{
			mCurrentYearInt++;
			yearCount = 1;
		}
		tmp.InitializeMonthEvents();
		mCurrentYear[MonthEntity.GetIndexForMonth(tmp)+(yearCount*12)] = tmp;
		
		mCurrentMonthInt = MonthEntity.GetIndexForMonth(mCurrentMonth);
		manage.ResetMonth();
		mCurrentDayInt = 0;
	}
	
	/// <summary>
	/// Steps the weekday forward one day at a time; a count of 0 or less returns the start
	/// unchanged.
	/// </summary>
	Weekday GetWeekdayInFuture(Weekday startingDay, int numberOfDays)
	{
		for (int i = 0; i < numberOfDays; ++i)
		{
			startingDay = MonthEntity.GetNextDay(startingDay);
		}
		
		return startingDay;
	}
	
	public void InitGUI()
	{
		GUIMonthStorage = new MonthEntity(mCurrentMonth);
	}
	
	/// <summary>
	/// Pages to the next month only if it is stored at its unshifted index; otherwise it logs a
	/// warning and keeps the current page.
	/// </summary>
	public void IncrementGUI()
	{
		Month nextMonth = MonthEntity.GetNextMonth(GUIMonthStorage.monthValue);
		int index = MonthEntity.GetIndexForMonth(nextMonth);
		if (mCurrentYear[index] != null)
		{
			mInterfaceScript.ClearGUI();
			GUIMonthStorage = new MonthEntity(mCurrentYear[index]);
			UpdateCalendarGUI();
		}
		else
		{
			Debug.LogWarning("Tried to access calendar on month that does not exist");
		}
	}
	
	public void DecrementGUI()
	{
		Month previousMonth = MonthEntity.GetPreviousMonth(GUIMonthStorage.monthValue);
		int index = MonthEntity.GetIndexForMonth(previousMonth);
		if (mCurrentYear[index] != null)
		{
			mInterfaceScript.ClearGUI();
			GUIMonthStorage = new MonthEntity(mCurrentYear[index]);
			UpdateCalendarGUI();
		}
		else
		{
			Debug.LogWarning("Tried to access calendar on month that does not exist");
		}
	}
	
	public void UpdateCalendarGUI()
    {
		// If the paged month isn't stored, it first tries to page forward.
		if (mCurrentYear[MonthEntity.GetIndexForMonth(GUIMonthStorage.monthValue)] == null)
		{
			IncrementGUI();
		}
		// The year shown is always mCurrentYearInt, even while another month is paged.
		mInterfaceScript.SetMonthName(MonthEntity.GetMonthName(GUIMonthStorage.monthValue), mCurrentYearInt.ToString());
        
		// Grid column of day 1, Sunday being 0 and Saturday 6; day d goes in slot
		// d-1+startingIndex, so a month starting Wednesday puts day 1 in slot 3.
		int startingIndex = 0;
		if (GUIMonthStorage.startingDay == Weekday.Monday)
			startingIndex = 1;
		if (GUIMonthStorage.startingDay == Weekday.Tuesday)
			startingIndex = 2;
		if (GUIMonthStorage.startingDay == Weekday.Wednesday)
			startingIndex = 3;
		if (GUIMonthStorage.startingDay == Weekday.Thursday)
			startingIndex = 4;
		if (GUIMonthStorage.startingDay == Weekday.Friday)
			startingIndex = 5;
		if (GUIMonthStorage.startingDay == Weekday.Saturday)
			startingIndex = 6;
		if (GUIMonthStorage.startingDay == Weekday.Sunday)
			startingIndex = 0;
		
		int day = 1;
		for (int i = startingIndex;
			i < GUIMonthStorage.numberOfDays+startingIndex;
			++i)
		{
			// Texture codes: 1 today, 2 party, 3 social, 7 rent, 4 house loan, 5 credit card, 6
			// other bills or None, 0 nothing. The first match in that order wins.
			if ((day-1) == mCurrentDayInt && GUIMonthStorage.monthValue == mCurrentMonth.monthValue)
			{
				mInterfaceScript.SetDayTexture(i, day, 1);
			}
			else
			{
				if (GUIMonthStorage.days[day-1] != null)
				{
					if (GUIMonthStorage.days[day-1].HasEvent())
					{
						if (GUIMonthStorage.days[day-1].HasPartyEvent())
						{
							mInterfaceScript.SetDayTexture(i, day, 2);
						}
						else if (GUIMonthStorage.days[day-1].HasSocialEvent())
						{
							mInterfaceScript.SetDayTexture(i, day, 3);
						}
						else if (GUIMonthStorage.days[day-1].HasRentEvent())
						{
							mInterfaceScript.SetDayTexture(i, day, 7);
						}
						else
						{
							BillType tmp = GUIMonthStorage.days[day-1].HasBillEvent();
							if (tmp == BillType.HouseLoan)
							{
								mInterfaceScript.SetDayTexture(i, day, 4);
							}
							else if (tmp == BillType.CreditCard)
							{
								mInterfaceScript.SetDayTexture(i, day, 5);
							}
							else if (tmp == BillType.CableNet ||
									tmp == BillType.GasElectric ||
									tmp == BillType.WasteRecycling ||
									tmp == BillType.None)
							{
								mInterfaceScript.SetDayTexture(i, day, 6);
							}
						}
					}
					else
					{
						mInterfaceScript.SetDayTexture(i, day, 0);
					}
				}
				else
				{
					mInterfaceScript.SetDayTexture(i, day, 0);
				}
			}
			
			++day;
        }
	}
	
	public string GetEventData(Month month, int day, calendarInterface interfaceScript)
	{
		Debug.Log(day);
		// Here day is one-based, unlike mCurrentDayInt.
		return mCurrentYear[MonthEntity.GetIndexForMonth(month)].days[day-1].PrintEvents(interfaceScript);
	}
	
	/// <summary>
	/// Searches from tomorrow to the month's end, then from the first day of the next stored month,
	/// passing on how many days were already covered so the countdown stays continuous; -1 means
	/// neither month has an event.
	/// </summary>
	public int GetNextEvent()
	{
		int returnVal = -1;
		returnVal = GetNextEventType(mCurrentDayInt+1, mCurrentMonth, 0);
		if (returnVal == -1)
		{
			MonthEntity tmp = mCurrentYear[mCurrentMonthInt + 1];
			// E.g. a 30-day month at index 27 checks 28 and 29, then passes 2, so next month's
			// first day is reported as 3 days away.
			returnVal = GetNextEventType(0, tmp, MonthEntity.GetDaysInMonth(mCurrentMonth) - mCurrentDayInt - 1);
		}
		return returnVal;
	}
	
	public List<EventOption> GetPartyEventsToday()
	{
		return mCurrentMonth.days[mCurrentDayInt].GetPartyEvents();
	}
	
	public List<SocialOption> GetSocialEventsToday()
	{
		return mCurrentMonth.days[mCurrentDayInt].GetSocialEvents();
	}
	
	/// <summary>
	/// Codes: 0 party, 1 social, 2 rent, 3 credit card, 4 utility bills, 5 house loan, -1 none or
	/// an unmatched bill. It also reports days until the event, so an event at startingIndex counts
	/// as 1 more than daysAlreadyChecked.
	/// </summary>
	int GetNextEventType(int startingIndex, MonthEntity month, int daysAlreadyChecked)
	{
		int daysInMonth = MonthEntity.GetDaysInMonth(month);
		int type = -1;
		for (int i = startingIndex; i < daysInMonth; i++)
		{
			if (month.days[i] != null && month.days[i].HasEvent())
			{
				main.SetDaysTillNextEvent(i + daysAlreadyChecked - startingIndex + 1);
				if (month.days[i].HasPartyEvent())
                {
                    type = 0;
                }
                else if (month.days[i].HasSocialEvent())
                {
                    type = 1;
                }
				else if (month.days[i].HasRentEvent())
				{
					type = 2;
				}
				else
				{
					BillType tmp = month.days[i].HasBillEvent();
					switch (tmp)
					{
						case BillType.CreditCard:
							type = 3;
							break;
						case BillType.CableNet:
						case BillType.GasElectric:
						case BillType.WasteRecycling:
							type = 4;
							break;
						case BillType.HouseLoan:
							type = 5;
							break;
					}
				}
				// Returns at the first day with any event, so later days are never checked.
				return type;
			}
		}
		return type;
	}
}
