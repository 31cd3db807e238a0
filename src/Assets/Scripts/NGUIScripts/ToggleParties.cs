using UnityEngine;

/// <summary>
/// Passes a click to the PrePartyPopup on its grandparent, selecting slot 1 when isEvent1 is set
/// and slot 2 otherwise.
/// </summary>
public class ToggleParties : NGUIButton
{
	public bool isEvent1;

	protected override void DoWork() {
		base.DoWork();
		if(isEvent1) {
			transform.parent.parent.GetComponent<PrePartyPopup>().Toggle1();
		}
		else {
			transform.parent.parent.GetComponent<PrePartyPopup>().Toggle2();
		}
	}
}
