using UnityEngine;

public class FinishButton : NGUIButton {

    protected override void DoWork()
    {
        Calculator calc = transform.root.GetComponentInChildren<Calculator>();
        calc.ApplyCal();
    }
}
