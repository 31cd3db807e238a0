/*
 * Holds one calendar date and the events scheduled on it. AddEvent pushes each event into two
 * parallel queues, one of times and one of events, and also into a list that is never drained.
 * GetNextTime and GetNextEvent consume the queues. The Has and Get queries scan the full list, so
 * they still see events already taken from the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Day
{
	private Month CurrentMonth;
	private EventTime NextTime;
	private GameEvent NextEvent;
	private int CurrentYear;
	private int CurrentDay;
	private Queue<GameEvent> Events;
	private Queue<EventTime> Times;
	private List<GameEvent> eventList;
	private EventDB dbScript;

	public Day()
	{}

	public Day(Month m, int y, int day)
	{
		CurrentMonth = m;
		CurrentYear = y;
		CurrentDay = day;

		Times = new Queue<EventTime>();
		Events = new Queue<GameEvent>();
		eventList = new List<GameEvent>();

		// Needs a scene object named "Event Interface" with an EventDB, or construction fails with
		// a null reference; the parameterless constructor skips this and leaves the queues and
		// list null.
		dbScript = GameObject.Find("Event Interface").GetComponent<EventDB>();
	}

	public int GetDay()
	{
		return CurrentDay;
	}

	public void AddEvent(EventTime t, GameEvent e)
	{
		Times.Enqueue(t);
		Events.Enqueue(e);
		eventList.Add(e);

		// The event is told its date and owning day as soon as it is added.
		e.SetDay(CurrentMonth, CurrentDay, CurrentYear, this);
	}

	public EventTime GetNextTime()
	{
		// Returns the (-1,-1) time when either queue is empty, so callers must treat that value as
		// no further event.
		EventTime t = new EventTime(-1,-1);
		if(Times.Count > 0 && Events.Count > 0)
		{
			t = Times.Dequeue();
		}
		return t;
	}

	public GameEvent GetNextEvent()
	{
		if(Events.Count > 0)
		{
			NextEvent = Events.Dequeue();
			return NextEvent;
		}
		return null;
	}

	public bool HasEvent()
	{
		if(Events.Count > 0)
			return true;
		return false;
	}

	//Logs date for game
	public void Print()
	{
		Debug.Log(CurrentMonth + " " + CurrentDay + ", " + CurrentYear);
	}

	//Returns eventInfo
	public string PrintEvents(calendarInterface interfaceScript)
	{
		string returnString = string.Empty;
		int billIndex = 0;

		// Enumerating the queue leaves it intact, so only events not yet taken by GetNextEvent
		// appear. billIndex counts every event, so a pay button's index is the event's position in
		// that order.
		foreach(GameEvent e in Events)
		{
			returnString += e.Print();

			BillType isBill = e.GetBillType();
			if(isBill != BillType.None)
			{
				interfaceScript.SetPayButton(billIndex, isBill);
			}
			returnString += "\n\n";

			++billIndex;
		}
		return returnString;
	}

	//determines if this day has a social event.
	public bool HasSocialEvent()
	{
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.Social)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasPartyEvent()
	{
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.Party)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasRentEvent()
	{
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.RentCollect)
			{
				return true;
			}
		}
		return false;
	}

	public BillType HasBillEvent()
	{
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.Bill)
			{
				return g.GetBillType();
			}
		}
		// Reject stands for no bill on this day; otherwise the first bill found decides the type.
		return BillType.Reject;
	}

	public List<EventOption> GetPartyEvents()
	{
		List<EventOption> returnList = new List<EventOption>();
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.Party)
			{
				PartyEvent p = (PartyEvent)g;
				// Each party event replaces the list, so with several, the options of the last one
				// are returned after EventDB sets their tiers.
				returnList = p.GetEventOptions();
				dbScript.SetPartyTier(returnList);
			}
		}
		return returnList;
	}

	public List<SocialOption> GetSocialEvents()
	{
		List<SocialOption> returnList = new List<SocialOption>();
		foreach(GameEvent g in eventList)
		{
			if(g.GetEventType() == GameEventType.Social)
			{
				SocialEvent s = (SocialEvent)g;
				returnList = s.GetOptions();
				dbScript.SetSocialTier(returnList);
			}
		}
		return returnList;
	}
}
