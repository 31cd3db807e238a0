/*
 * Runs InfoButton's popup handling, then destroys this button's parent.
 */
using UnityEngine;

public class ContinueInfoButton : InfoButton {

    protected override void DoWork()
    {
        base.DoWork();
        Destroy(transform.parent.gameObject);
    }
}
