using UnityEngine;

/// <summary>
/// Confirms payment for the chosen party option. It registers as the instance before base.Start, so
/// other party buttons can see that a payment is in progress. On click it charges the cost, tells
/// EventInterface whether the party happens and which option was chosen, plays the click sound, and
/// destroys both the pre-party popup and its own panel.
/// </summary>
public class PartyPaymentButon : ExitParty
{
	private managerInterface manager;
	private PrePartyPopup popUp;
	public bool isDebit;
	private static PartyPaymentButon mInst;
    private UIButtonSound sounds;

	public static PartyPaymentButon Instance() {
		return mInst;
	}

	protected override void Start() {
		//Use the singleton pattern
		if (!mInst)
		{
			mInst = this;
		}
		base.Start();
		manager = eInter.transform.parent.GetComponentInChildren<managerInterface>();
		popUp = PrePartyPopup.Instance();
        sounds = gameObject.GetComponent<UIButtonSound>();
	}

	protected override void DoWork() {
		int cost = popUp.GetCurrentOpt().Cost;
		managerInterface.PaymentType type = managerInterface.PaymentType.Debit;
		if(!isDebit) {
			// Credit payments pass the cost negated to SubtractFunds; a false result cancels the
			// party.
			cost = -cost;
			type = managerInterface.PaymentType.Credit;
		}
		if(!manager.SubtractFunds(type, cost)) {
			eInter.IsParty(false, false);

		}
		else {
			eInter.IsParty(true, popUp.isOption1());
		}
        managerInterface.Instance().GetComponent<AudioSource>().PlayOneShot(sounds.audioClip);
		Destroy(popUp.gameObject);
		eInter.ClearTextures();
		Destroy(transform.parent.gameObject);
	}
}
