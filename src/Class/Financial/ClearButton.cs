/*
 * Resets the Calculator under the same root to 0 and updates its label.
 */
using UnityEngine;

public class ClearButton : NGUIButton {

    protected override void DoWork()
    {
        Calculator calc = transform.root.GetComponentInChildren<Calculator>();
        calc.ClearCalcNum();
    }
}
