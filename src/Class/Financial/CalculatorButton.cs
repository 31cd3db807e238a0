using UnityEngine;

/// <summary>
/// A keypad digit. Each click appends number to the Calculator under the same root, without base
/// click handling.
/// </summary>
public class CalculatorButton : NGUIButton {

    public int number;

    protected override void DoWork()
    {
        Calculator calc = transform.root.GetComponentInChildren<Calculator>();

        calc.AddNumber(number);
    }
}
