/*
 * A room that also records which utility room type it is and a float utility value, each behind a
 * plain get/set property.
 */
using UnityEngine;

[SerializeAll]
public class UtilityRoom : room {
	private UtilRoomType currentRoomType;
	private float utilityValue;
	
	public UtilityRoom() {
	}
	
	[DoNotSerialize]
	public UtilRoomType CurrentRoomType {
		get {
			return currentRoomType;
		}
		set {
			this.currentRoomType = value;
		}
	}

	[DoNotSerialize]
	public float UtilityValue {
		get {
			return this.utilityValue;
		}
		set {
			this.utilityValue = value;
		}
	}
}
