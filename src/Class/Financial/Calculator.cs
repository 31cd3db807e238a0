/*
 * Holds the amount being typed into a transfer calculator, together with the source and
 * destination account codes it was opened for. TransferButton instantiates the prefab and calls
 * SetOwner at once. Digit, backspace and clear buttons then edit currentNum, and each edit is
 * reported to managerInterface.CheckCalculate along with this calculator. ApplyCal passes the
 * amount to managerInterface, and Exit asks the owning TransferButton to destroy the calculator's
 * parent object.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(ChangeLabel))]
public class Calculator : MonoBehaviour {

    ChangeLabel label;

    managerInterface mInterface;


    private int currentNum;

    private TransferButton owner;

    private int toAcc = -1;
    private int fromAcc = -1;

    private string toStr = String.Empty;
    private string fromStr = String.Empty;

    private int toNum = -1;
    private int fromNum = -1;

    private static Calculator mInst;

    public static Calculator Instance()
    {
        return mInst;
    }


	void Start () {
        // Only the first Calculator to start becomes the static instance; later ones don't replace
        // it.
        if(!mInst)
        {
            mInst = this;
        }

        label = gameObject.GetComponent<ChangeLabel>();
        mInterface = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();
        // Start runs after SetOwner, because TransferButton calls SetOwner in the frame of
        // Instantiate. This reset therefore zeroes any amount set earlier.
        ClearCalcNum();
	}

    public void SetOwner(TransferButton buttons, int accTo, int accFrom)
    {
        owner = buttons;
        toAcc = accTo;
        fromAcc = accFrom;

        // Uses the static instance because mInterface is still unassigned when SetOwner runs
        // before Start.
        managerInterface.Instance().CheckCalculate(currentNum, this, fromAcc, toAcc);

        ChangeTheAccountLabels();
    }
	
	public void AddNumber(int number)
    {
        // Appends a decimal digit. For example, 12 followed by 5 gives 125.
        currentNum = (currentNum * 10) + number;

        mInterface.CheckCalculate(currentNum, this, fromAcc, toAcc);
    }

    public void ChangeCalcLabel(int total)
    {
        // The label is fetched again because this can run before Start has cached it.
        label = gameObject.GetComponent<ChangeLabel>();

        label.ChangeText(total.ToString());
        currentNum = total;
    }

    public void Backspace()
    {
        // Integer division drops the last digit: 125 becomes 12, and 0 stays 0.
        currentNum = currentNum / 10;

        mInterface.CheckCalculate(currentNum, this, fromAcc, toAcc);
    }

    public void ClearCalcNum()
    {
        ChangeCalcLabel(0);
    }

    public void ChangeTheAccountLabels()
    {
        // Looked up again because this is reached from SetOwner, before Start.
        mInterface = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();

        // Account codes: 0 is Credit, 1 Loan, 2 Checking and 3 Savings. The source side only
        // accepts 2 or 3. An unmatched code leaves the previous name (initially empty) and amount
        // (initially -1). Balances are cast to int, which drops any fraction.
        switch(toAcc)
        {
            case 0:
                toStr = "Credit";
                toNum = (int)mInterface.GetCredit();
                break;
            case 1:
                toStr = "Loan";
                toNum = (int)(mInterface.GetLoan());
                break;
            case 2:
                toNum = (int)mInterface.GetCheckingBalance();
                toStr = "Checking";
                break;
            case 3:
                toNum = (int)mInterface.GetSaved();
                toStr = "Savings";
                break;
        }

        switch(fromAcc)
        {
            case 2:
                fromNum = (int)mInterface.GetCheckingBalance();
                fromStr = "Checking";
                 break;
            case 3:
                fromNum = (int)mInterface.GetSaved();
                fromStr = "Savings";
                break;
        }

        // Index 0 is skipped. The parent must hold at least five ChangeLabels, with the source
        // name, destination name, source amount and destination amount at indices 1 to 4.
        ChangeLabel[] labels = transform.parent.GetComponentsInChildren<ChangeLabel>();
        labels[1].ChangeText(fromStr);
        labels[2].ChangeText(toStr);
        labels[3].ChangeText(fromNum.ToString());
        labels[4].ChangeText(toNum.ToString());

    }

    /// <summary>
    /// Exit follows the transfer, so the calculator closes once the amount is applied.
    /// </summary>
    public void ApplyCal()
    {
        mInterface.ApplyCalculator(currentNum);
        Exit();
    }

    public void Exit()
    {
        // Needs SetOwner to have run, because the owner destroys the parent and then unlocks its
        // checkboxes.
        owner.DestroyCal(this.transform.parent.gameObject);
    }
}
