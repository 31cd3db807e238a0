/*
 * Tags an EventOption as social without adding state or behaviour: each constructor passes its
 * arguments unchanged to the EventOption constructor with the same parameters, so any option logic
 * lives in the base class.
 */
using UnityEngine;

public class SocialOption : EventOption {

	public SocialOption() {
	}

	public SocialOption(string optionText, Texture pic, Texture sadPic) : base(optionText, pic, sadPic) {
	}
	
	public SocialOption(string optionText, int newCost, int newSoc, Texture pic, Texture sadPic) : base(optionText, newCost, newSoc, pic, sadPic) {
	}

	public SocialOption(string optionText, Texture pic, Texture sadPic, Month requiredMonth, int requiredDay) : base (optionText, pic, sadPic, requiredMonth, requiredDay) {
	}

	public SocialOption(string optionText, Texture pic, Texture sadPic, Month requiredMonth) : base(optionText, pic, sadPic, requiredMonth) {
	}
}
