/*
 * Yes/no button of a confirmation popup. It passes the answer to the main interface, clears the
 * popup, starts a new game on yes, and destroys the popup's parent object in either case.
 */
using UnityEngine;

public class MainExit : MainButton
{
	public bool isYes;


	protected override void Start() {
		base.Start();

        UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
        sprite.color = Color.white;
        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        label.color = Color.white;
	}

	protected override void DoWork() {
		main.SetConfirmed(isYes);
		main.PopupClear();
		if(isYes) {
			// Go to game
			main.PlayGame(true); // into a new game
		}
		Destroy(transform.parent.gameObject);
	}
}
