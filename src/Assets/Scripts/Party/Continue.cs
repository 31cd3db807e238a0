/*
 * Asks the PrePartyPopup on its grandparent to move on to confirmation.
 */
using UnityEngine;

public class Continue : NGUIButton
{
	protected override void DoWork() {
		base.DoWork();
		transform.parent.parent.GetComponent<PrePartyPopup>().ContinueForward();
	}
}
