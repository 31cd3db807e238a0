/*
 * Button on the move-in screen. The yes button moves the selected tenants in, but not before
 * tutorial step 30. The skip button skips, only outside the tutorial. Any other button calls
 * Toggle(false), which also runs a move-in.
 */
using UnityEngine;

public class PostPartyButton : NGUIButton
{
	public bool isYes;
	public bool isSkip;
	private PostParty post;
	private UISprite sprite;

	private void Start() {
		sprite = gameObject.GetComponentInChildren<UISprite>();
		// Uses the first PostParty found under the same root.
		post = transform.root.GetComponentInChildren<PostParty>();
	}

	protected override void DoWork() {
		base.DoWork();
		if(isYes) {
			bool canExe = true;
			if(PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") < 30) {
				canExe = false;
			}
			if(canExe) {
				post.MoveIn();
			}

		}
		else if(isSkip) {
			if(!PlayerPrefs.HasKey("Tutorial")) {
				post.Toggle(true);
			}
		}
		else {
			post.Toggle(false);
		}
	}

	public void SetColor(Color cols) {
		sprite.color = cols;
	}
}
