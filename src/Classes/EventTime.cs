/*
 * Holds a 24-hour clock time and formats it as 12-hour text.
 */
using UnityEngine;

public struct EventTime
{
	public EventTime(int h, int m)
	{
		Minutes = m;
		Hours = h;
	}
	public int Minutes;
	public int Hours;
	
	public string PrintTime()
	{
		string minutes = string.Empty;
		string hours = string.Empty;
		string amPm = string.Empty;
		
		// Hours 13 to 23 drop 12, so 15 prints 3 PM; hour 0 takes the else branch and is then set
		// to 12 AM below.
		if (Hours <= 12 && Hours != 0)
		{
			hours = (Hours).ToString();
			amPm = Hours == 12 ? "PM" : "AM";
		}
		else
		{
			hours = (Hours - 12).ToString();
			amPm = "PM";
		}
		
		if (Hours == 0)
		{
			hours = 12.ToString();
			amPm = "AM";
		}
		
		if (Minutes < 10)
		minutes = "0" + (Minutes).ToString();
		else minutes = (Minutes).ToString();
		
		string ret = hours + ":" + minutes + "  " + amPm;
		return ret;
	}
}
