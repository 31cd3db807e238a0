/*
 * Returns the PrePartyPopup on its grandparent to the choosing view.
 */
using UnityEngine;

public class Back : NGUIButton
{
	protected override void DoWork() {
		base.DoWork();
		transform.parent.parent.GetComponent<PrePartyPopup>().Back();
	}
}
