/*
 * A button whose click does nothing beyond NGUIButton's press and cooldown handling.
 */
using UnityEngine;

public class CancelButton : NGUIButton {

    protected override void DoWork()
    {
    }
}
