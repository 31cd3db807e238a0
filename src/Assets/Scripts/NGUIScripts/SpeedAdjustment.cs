/*
 * Button that raises or lowers game speed. currentSpeed is static, so all instances share one
 * setting. Each step maps to the calendar's seconds per day (Turtle 12, Slow 9, Normal 6, Fast 4,
 * Blazing 2), which is written to the Calendar and to the shared label.
 */
using UnityEngine;

public class SpeedAdjustment : NGUIButton {
    public static SpeedSettings currentSpeed = SpeedSettings.Normal;
    public bool isIncreaseSpeed = false;

    private int seconds = 6;


    void Start() {
        // secondsPerDay is truncated to int; a value not in the table leaves currentSpeed
        // unchanged.
        seconds = (int)Calendar.Instance().secondsPerDay;
        switch(seconds) {
            case 2:
                currentSpeed = SpeedSettings.Blazing;
                break;
            case 4:
                currentSpeed = SpeedSettings.Fast;
                break;
            case 6:
                currentSpeed = SpeedSettings.Normal;
                break;
            case 9:
                currentSpeed = SpeedSettings.Slow;
                break;
            case 12:
                currentSpeed = SpeedSettings.Turtle;
                break;
        }
        ChangeLabel label = transform.parent.GetComponentInChildren<ChangeLabel>();
        label.ChangeText(currentSpeed.ToString());
    }

    public void IncSpeed() {
        // Relies on the enum running from Turtle up to Blazing. At either end the press changes
        // nothing and DoWork reapplies the current seconds. Example: Normal (6) increased becomes
        // Fast, at 4 seconds per day.
        if(currentSpeed < SpeedSettings.Blazing) {
            currentSpeed += 1;
            SetSeconds();
        }
    }

    public void DecSpeed() {
        if(currentSpeed > SpeedSettings.Turtle) {
            currentSpeed -= 1;
            SetSeconds();
        }
    }

    private void SetSeconds() {
        switch(currentSpeed) {
            case SpeedSettings.Turtle:
                seconds = 12;
                break;
            case SpeedSettings.Slow:
                seconds = 9;
                break;
            case SpeedSettings.Normal:
                seconds = 6;
                break;
            case SpeedSettings.Fast:
                seconds = 4;
                break;
            case SpeedSettings.Blazing:
                seconds = 2;
                break;
        }
    }

    protected override void DoWork() {
        base.DoWork();
        if(isIncreaseSpeed) {
            IncSpeed();
        }
        else {
            DecSpeed();
        }
        // Both calendar calls receive the same value.
        Calendar.Instance().SetSpeed(seconds);
        Calendar.Instance().SetOldSec(seconds);
        ChangeLabel label = transform.parent.GetComponentInChildren<ChangeLabel>();
        label.ChangeText(currentSpeed.ToString());
    }

}
