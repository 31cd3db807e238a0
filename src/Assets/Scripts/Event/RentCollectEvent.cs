/*
 * A rent-collection entry in the event schedule: it holds a description and its options, and
 * Trigger opens the RentCollect popup for itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RentCollectEvent : GameEvent {
	private string mDescription;
	private List<EventOption> mOptions;
	
	public RentCollectEvent() {
	}
	
	/// <summary>
	/// params lets callers list options inline; with none, mOptions is an empty list, while the
	/// parameterless constructor leaves it null.
	/// </summary>
	public RentCollectEvent(string desc, EventTime time, params EventOption[] options) {
		mDescription = desc;
		this.mTime = time;

		mOptions = new List<EventOption>();
		
		for (int i = 0; i < options.Length; i++) {
			mOptions.Add(options[i]);
		}
	}
	
	
	public override void Trigger() {
		Debug.Log("Rent collect trigger..");
		interfaceScript.PopupActive();
		interfaceScript.DisplayEventGUI("RentCollect", this);
	}

	public override string Print() {
		string thePrint = "Rent Collect" + "\t\t       " + mTime.PrintTime();
		return thePrint;
	}
	
	public override void EndEvent() {
		
	}

	public override GameEventType GetEventType() {
		return GameEventType.RentCollect;
	}
}
