/*
 * Social event carrying a description and a list of social options. Its constructors implicitly
 * run GameEvent's parameterless constructor, so the interface lookups still happen. Trigger opens
 * the popup and hands this event to the event GUI as Social.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialEvent : GameEvent {
	List<SocialOption> mOptions = new List<SocialOption>();
	string mDescription;
	
	public SocialEvent()
	{}
	public SocialEvent(string desc, EventTime time, params SocialOption[] options)
	{
		mTime = time;
		mOptions = new List<SocialOption>();
		mDescription = desc;
		for (int i = 0; i < options.Length; i++)
		{
			mOptions.Add(options[i]);
		}
	}
	
	public override string GetDescription()
	{
		return mDescription;
	}
	
	public override List<SocialOption> GetOptions()
	{
		return mOptions;
	}
	
	public override void Trigger()
	{
		interfaceScript.PopupActive();
		interfaceScript.DisplayEventGUI("Social", this);
	}
	
	public override string Print()
	{
		string print = "Social                " + mTime.PrintTime();
		return print;
	}
	
	public override void EndEvent()
	{}
	
	public override void AddPostSocial(EventOption option)
	{
		// The hour wraps past midnight, so 23:30 schedules the post party at 0:30 in mDay, which
		// SetDay must have set; the option's cost is charged afterwards.
		int postPartyHours = (mTime.Hours + 1) % 24;
		EventTime t = new EventTime(postPartyHours, mTime.Minutes);
		PostPartyEvent postParty = new PostPartyEvent("Post party", t);
		mDay.AddEvent(t, postParty);
		mInterface.AddEventCost(option.Cost);
	}
	
	public override GameEventType GetEventType()
	{
		return GameEventType.Social;
	}
}
