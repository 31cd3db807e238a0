/*
 * Account selector boxes that behave like radio buttons. An unticked UICheckbox counts as
 * selected, and every box starts ticked, meaning nothing is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinanceCheckbox : NGUIButton{

    private List<FinanceCheckbox> likeMindedTabs;
    private FinanceCheckbox partnerBox;

    private UICheckbox checkbox;

    public int placementTopToBot = -1;

    private bool IsOn;

	void Start () {

        checkbox = gameObject.GetComponent<UICheckbox>();
        // Collects boxes under the grandparent. Those sharing this tag, this box included, form
        // the column group. The partner is another box with the same placement; if several match,
        // the last one found wins.
        FinanceCheckbox[] checker = transform.parent.parent.GetComponentsInChildren<FinanceCheckbox>();

        likeMindedTabs = new List<FinanceCheckbox>();

        foreach (FinanceCheckbox i in checker)
        {
            if(i.tag == tag)
            {
                likeMindedTabs.Add(i.GetComponent<FinanceCheckbox>());
            }

            if (i.placementTopToBot == placementTopToBot && i != this)
            {
                partnerBox = i;
            }
        }

        checkbox.isChecked = true;
	}
	
    protected override void DoWork()
    {

        // Selecting a box deselects every other box in its column and its partner at the same
        // placement in the other column. The same account therefore can't be both source and
        // destination.
        IsOn = !checkbox.isChecked;
        
        if(IsOn)
        {
            foreach (FinanceCheckbox i in likeMindedTabs)
            {
                if(i != this)
                {
                    i.TurnOff();
                }
            }

            if(partnerBox)
            {
                partnerBox.TurnOff();
            }
        }


    }

    public void TurnOff()
    {
        // Boxes disabled while a calculator is open are left as they are.
        if(checkbox.GetEnable())
            checkbox.isChecked = true;
    }

    public bool GetChecked(ref int account)
    {
        // The placement is written even when the box is unselected. TransferButton relies on the
        // return value to know when to stop reading.
        account = placementTopToBot;
        return !checkbox.isChecked;
    }
}
