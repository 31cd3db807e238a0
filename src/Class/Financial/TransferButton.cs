/*
 * Opens the transfer calculator. A click scans every UICheckbox under the root for the selected
 * FromAccount and ToAccount FinanceCheckboxes. With no checkboxes at all, it falls back to fixed
 * codes chosen by isLoan and isSavings. If both sides are known, a prefab is set and the button is
 * enabled, it spawns the calculator, locks itself and the checkboxes, and passes the codes to
 * Calculator.SetOwner. DestroyCal and Reset undo the lock.
 */
using UnityEngine;

public class TransferButton : NGUIButton
{
    public Transform calculatorPref;

    UICheckbox[] checkboxes;

    public bool isLoan;
    public bool isSavings;

    public TransferButton other;

    private bool isEnabled = true;

    public void SetEnables(bool setting)
    {
        isEnabled = setting;
    }

    protected override void DoWork()
    {

       // Each UICheckbox found here must carry a FinanceCheckbox.
       checkboxes = transform.root.gameObject.GetComponentsInChildren<UICheckbox>();
       int accTo = -1;
       int accFrom = -1;
       bool emptyFirst = true;
       bool emptySecond = true;

       foreach (UICheckbox i in checkboxes)
       {
           FinanceCheckbox script = i.gameObject.GetComponent<FinanceCheckbox>();

           
           // GetChecked overwrites accFrom on every call, so unselected boxes overwrite it until
           // the first selected one. After that, the flag stops further calls. Example: source
           // boxes at placements 2 and 3 with 3 selected give 2, then 3.
           if (emptySecond && (script.tag == "FromAccount") && script.GetChecked(ref accFrom))
           {
               emptySecond = false;
           }

           if (emptyFirst)
               if ((script.tag == "ToAccount") && script.GetChecked(ref accTo))
               {
                   emptyFirst = false;
               }
          

       }

       // The fallback destination is 1 (loan) or 0 (credit), and the fallback source is 3
       // (savings) or 2 (checking). These match the codes in Calculator's switch. The other button
       // is then locked until Reset.
       if(checkboxes.Length == 0)
       {
           emptyFirst = false;
           emptySecond = false;

           if(isLoan)
           {
               accTo = 1;
           }
           else
           {
               accTo = 0;
           }

           if(isSavings)
           {
               accFrom = 3;
           }
           else
           {
               accFrom = 2;
           }

           other.SetEnables(false);

       }

       if (calculatorPref && isEnabled && !emptyFirst && !emptySecond) {
           Transform calculator = GameObject.Instantiate(calculatorPref) as Transform;


           calculator.parent = GameObject.FindGameObjectWithTag("Panel").transform;
           calculator.localScale = calculatorPref.localScale;
           // Placed at local z of -250 under the Panel.
           calculator.localPosition = Vector3.back * 250;

           // Blocks a second calculator until DestroyCal or Reset.
           isEnabled = false;

		   SetCheckboxes(false);

           Calculator script = calculator.GetComponentInChildren<Calculator>();
           script.SetOwner(this, accTo, accFrom);
       }

    }

    public void DestroyCal(GameObject calc)
    {
        Destroy(calc);
        Reset();
    }

    public void Reset()
    {
        isEnabled = true;

        if (other)
            other.SetEnables(true);

		SetCheckboxes(true);
    }

    public void SetCheckboxes(bool canClick)
    {
        // Uses the array from the last DoWork, so a click must have happened first. An empty array
        // changes nothing.
        foreach (UICheckbox i in checkboxes)
        {
           i.SetEnable(canClick);
        }
    }

}
