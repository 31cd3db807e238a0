/*
 * A room that also records its star value, its occupancy state (which starts as NotOccupied) and
 * the tenant held in currentTen.
 */
using UnityEngine;

[System.Serializable]
[SerializeAll]
public class Bedroom : room {
	
	private int starValue;
	private RoomState currentRoomState = RoomState.NotOccupied;
	public tenant currentTen;

	public Bedroom() {
	}
	
	[DoNotSerialize]
	public RoomState CurrentRoomState {
		get {
			return currentRoomState;
		}
		set {
			this.currentRoomState = value;
		}
	}

	[DoNotSerialize]
	public int StarValue {
		get {
			return this.starValue;
		}
		set {
			this.starValue = value;
		}
	}
}
