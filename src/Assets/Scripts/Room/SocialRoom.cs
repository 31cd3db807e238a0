/*
 * A room that also records which social room type it is and a float social value, each behind a
 * plain get/set property.
 */
using UnityEngine;

[SerializeAll]
public class SocialRoom : room {
	private SocialRoomType currentRoomType;
	private float socialValue;
	
	public SocialRoom() {
	}
	
	
	[DoNotSerialize]
	public SocialRoomType CurrentRoomType {
		get {
			return currentRoomType;
		}
		set {
			this.currentRoomType = value;
		}
	}
	
	[DoNotSerialize]
	public float SocialValue {
		get {
			return this.socialValue;
		}
		set {
			this.socialValue = value;
		}
	}
}
