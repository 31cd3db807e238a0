/*
 * Payment-method button on the party popup, debit when isDebit and credit otherwise. base.DoWork
 * opens the info panel, which this then fills with the available funds, the method name twice, the
 * option cost and what remains after paying.
 */
using UnityEngine;

public class PartyButton : InfoButton
{
	public bool isDebit;
    public AudioClip addingMachine;

	protected override void DoWork() {
		// Acts only once an option has been chosen and while no payment panel is open.
		if(PrePartyPopup.Instance().GetCurrentOpt() != null &&
			!PartyPaymentButon.Instance()) {
			base.DoWork();
			info.GetComponentInChildren<PartyPaymentButon>().isDebit = isDebit;
			ChangeLabel[] change = info.GetComponentsInChildren<ChangeLabel>();
			int itemCost = PrePartyPopup.Instance().GetCurrentOpt().Cost;
			int currentRemainder = -1;
			if(isDebit) {
				currentRemainder = (int)managerInterface.Instance().GetCheckingBalance();
				change[0].ChangeText(currentRemainder.ToString());
				change[1].ChangeText("Debit");
				change[2].ChangeText("Debit");
			}
			else {
				// Available credit is the limit minus the credit used, floored at zero. Example:
				// limit 500, used 450 and cost 100 show 50 available and -50 after.
				currentRemainder = (int)managerInterface.Instance().GetCreditLimit()
				                   - (int)managerInterface.Instance().GetCredit();
				if(currentRemainder < 0) 
					currentRemainder = 0;
				change[0].ChangeText(currentRemainder.ToString());
				change[1].ChangeText("Credit");
				change[2].ChangeText("Credit");
			}
			// The panel needs at least five ChangeLabels in this order, and the last one can show
			// a negative value.
			change[3].ChangeText(itemCost.ToString());
			change[4].ChangeText((currentRemainder - itemCost).ToString());
            if(addingMachine) {
                managerInterface.Instance().GetComponent<AudioSource>().PlayOneShot(addingMachine);
            }
		}
	}
}
