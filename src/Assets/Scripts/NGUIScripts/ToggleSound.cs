using UnityEngine;

/// <summary>
/// One of a pair of on/off sound checkboxes. Start ticks the box that matches the listener volume.
/// A click sets the global volume to 1 or 0, ticks this box and unticks the paired one in other.
/// </summary>
public class ToggleSound : NGUIButton {

    public bool isOnButton;
    public ToggleSound other;

    private UICheckbox check;
    
    void Start() {
        check = gameObject.GetComponent<UICheckbox>();
        // A volume between 0 and 1 leaves both boxes unticked.
        if(isOnButton && AudioListener.volume == 1) {
            check.isChecked = true;
        }
        if(!isOnButton && AudioListener.volume == 0) {
            check.isChecked = true;
        }
    }

    protected override void DoWork() {
        base.DoWork();
        check.isChecked = true;
        if(isOnButton) {
            AudioListener.volume = 1;
        }
        else {
            AudioListener.volume = 0;
        }
        other.TurnOff();

    }

    public void TurnOff() {
        check.isChecked = false;
    }
}
