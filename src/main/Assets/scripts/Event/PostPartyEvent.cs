/*
 * The follow-up that PartyEvent.AddPostParty books an hour after a party: it keeps only its time,
 * not the description argument, and Trigger opens the Post popup for itself.
 */
using UnityEngine;

public class PostPartyEvent : GameEvent {
	private string mDescription;
	
	public PostPartyEvent() {
	}
	
	public PostPartyEvent(string desc, EventTime time) {
		this.mTime = time;
	}
	
	public override void Trigger() {
		Debug.Log("Post Party trigger");
		interfaceScript.PopupActive();
		interfaceScript.DisplayEventGUI("Post", this);
	}

	public override string Print() {
		string thePrint = "Post" + "                " + mTime.PrintTime();
		return thePrint;
	}
	
	public override void EndEvent() {
		
	}

	public override GameEventType GetEventType() {
		return GameEventType.PostParty;
	}
}
