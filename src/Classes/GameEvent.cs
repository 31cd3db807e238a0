/*
 * Abstract base for a scheduled calendar event. Every constructor looks up the EventInterface and
 * managerInterface under the object tagged MainInterface, so that object must already exist in the
 * scene. Subclasses override the virtual hooks, whose base versions return empty lists, None or
 * empty text, or do nothing. SetDay attaches the date and the Day script, which PrintDay and any
 * subclass using mDay rely on.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameEvent
{
	protected GameEvent() 
	{
		interfaceScript = GameObject
					.FindGameObjectWithTag("MainInterface")
					.GetComponentInChildren<EventInterface>();
		mInterface = GameObject
					.FindGameObjectWithTag("MainInterface")
					.GetComponentInChildren<managerInterface>();
	}
	/// <summary>
	/// Chaining to this() runs the interface lookups before the time and the text are stored.
	/// </summary>
	protected GameEvent(string input,
				EventTime t)
		:this()

	{
		mTime = t;
		DisplayString = input;
	}
	string DisplayString;
	protected EventInterface interfaceScript;
	protected EventTime mTime;
	protected Day mDay;
	protected managerInterface mInterface;
	protected int day;
	protected int year;
	protected Month month;
	
	public virtual List<EventOption> GetEventOptions()
	{
		return new List<EventOption>();
	}
	
	public virtual List<SocialOption> GetOptions()
	{
		return new List<SocialOption>();
	}
		
	public EventTime GetTime()
	{
		return mTime;
	}
	
	// Pause Because EventGUI Is started
	public virtual void Trigger()
	{
		Debug.Log("Game trigger");
		interfaceScript.PopupActive();
		Debug.Log(DisplayString);
	}
	
	public virtual string Print()
	{
		string print = "GameEvent       " + mTime.PrintTime();
		return print;
	}
	
	public string PrintDay()
	{
		string print = string.Empty;
		
		// Enum name of the month, then day and year, e.g. January 5, 2012.
		print += month.ToString() + " " + day.ToString() + ", " + year.ToString();
		return print;
	}
	
	public virtual void EndEvent()
	{
	}
	
	public virtual void AddPostParty(EventOption option)
	{
	}
	
	public virtual void AddPostSocial(EventOption option)
	{
	}
	
	public void SetDay(Month monthIn, int dayIn, int yearIn, Day dayScript)
	{
		month = monthIn;
		day = dayIn;
		year = yearIn;
		mDay = dayScript;
	}
	
	public virtual GameEventType GetEventType()
	{
		return GameEventType.None;
	}
	
	public Month GetMonth()
	{
		return month;
	}
	
	public int GetDay()
	{
		return day;
	}
	
	public virtual BillType GetBillType()
	{
		return BillType.None;
	}
	
	public virtual string GetDescription()
	{
		return string.Empty;
	}
}
