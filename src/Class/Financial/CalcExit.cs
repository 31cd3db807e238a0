/*
 * Closes the Calculator under this button's root after the base click handling runs.
 */
using UnityEngine;

public class CalcExit : NGUIButton{

    protected override void DoWork()
    {
        base.DoWork();
        Calculator calc = transform.root.GetComponentInChildren<Calculator>();
        calc.Exit();
    }
}
