/*
 * A calendar arrow button. After the base click handling runs, it moves the Calendar under the
 * MainInterface-tagged object forward or back, as IncrementButton selects.
 */
using UnityEngine;

public class CalendarButtons : NGUIButton {

    Calendar cal;

    public bool IncrementButton;

    void Start()
    {
        cal = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<Calendar>();
    }

    protected override void DoWork()
    {
        base.DoWork();

        if (IncrementButton)
        {
            cal.IncrementGUI();
        }
        else
        {
            cal.DecrementGUI();
        }
    }
}
