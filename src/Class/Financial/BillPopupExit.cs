/*
 * Closes a bill popup. It unpauses the calendar, calls mainInterface.CreateNGUI, resets the loan
 * or the credit as isLoan selects, and exits any open calculator. Finally ExitButton's cleanup
 * destroys the popup.
 */
using UnityEngine;

public class BillPopupExit : ExitButton
{
    public bool isLoan = false;

    protected override void DoWork()
    {
        Calendar.Instance().Unpause(this);
        mainInterface.Instance().CreateNGUI();

        if(isLoan)
        {
            managerInterface.Instance().ResetLoan();
        }
        else
        {
            managerInterface.Instance().ResetCredit();
        }

        if( Calculator.Instance() != null)
        {
            Calculator.Instance().Exit();
        }


        base.DoWork();
    }
}
