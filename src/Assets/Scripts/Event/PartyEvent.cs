/*
 * A party entry in the event schedule: Trigger opens the Party popup for this event, and when an
 * option is picked, AddPostParty books a PostPartyEvent an hour later on the same day and charges
 * the option's cost.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyEvent : GameEvent {
	private string mDescription;
	private List<EventOption> mOptions = new List<EventOption>();

	public PartyEvent() {
	}
	
	public PartyEvent(string desc, EventTime time, EventOption[] options) {
		mDescription = desc;
		this.mTime = time;
		// Needs an object tagged MainInterface in the scene at the moment the event is built.
		this.mInterface = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();

		mOptions = new List<EventOption>();

		for (int x = 0; x < options.Length; x++) {
			mOptions.Add (options[x]);
		}
	}
	
	public override string GetDescription() {
		return mDescription;
	}
	
	public override List<EventOption> GetEventOptions() {
		return this.mOptions;
	}
	
	public override void Trigger() {
		interfaceScript.PopupActive();
		interfaceScript.DisplayEventGUI("Party", this);
	}
	
	public override void AddPostParty(EventOption option) {
		// Adds one hour with wraparound, e.g. 23:40 becomes 0:40, while the follow-up still goes
		// into mDay.
		int hr = (mTime.Hours + 1) % 24;

		EventTime time = new EventTime(hr, mTime.Minutes);

		PostPartyEvent thePost = new PostPartyEvent("Post party", time);
		mDay.AddEvent(time, thePost);
		mInterface.AddEventCost(option.Cost);
	}

	public override string Print() {
		string thePrint = "Party" + "               " + mTime.PrintTime();
		return thePrint;
	}
	
	public override void EndEvent() {
		
	}

	public override GameEventType GetEventType() {
		return GameEventType.Party;
	}
}
