/*
 * Exit button that shows its sprite and label in white and quits the application when clicked.
 */
using UnityEngine;

public class Quit : MainButton {

    protected override void Start() {
        base.Start();

        UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
        sprite.color = Color.white;
        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        label.color = Color.white;
    }
	protected override void DoWork() {
		Application.Quit();
	}

    void OnEnable() {
        // Each time the button is enabled, it hides itself on every platform except the Windows
        // and macOS standalone players.
        if(Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.OSXPlayer) {
            gameObject.SetActiveRecursively(false);
        }
    }
}
