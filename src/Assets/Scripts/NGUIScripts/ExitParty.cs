/*
 * Button that leaves the party popup without paying. On Start it marks the event as no party. On
 * click it clears event textures, plays an optional sound and destroys its grandparent popup.
 */
using UnityEngine;

public class ExitParty : InfoButton
{
	protected EventInterface eInter;

    public AudioClip awwSound;

	protected virtual void Start() {
		base.Start();
		eInter = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<EventInterface>();
		eInter.IsParty(false, false);
	}

	protected override void DoWork() {
		if(isAvailable) {
			// Does nothing during the tutorial, or while a payment button other than this one
			// exists.
			if(!PlayerPrefs.HasKey("Tutorial")) {
				if(PartyPaymentButon.Instance() &&
					PartyPaymentButon.Instance() != this) {
					return;
				}
				eInter.ClearTextures();
                if(awwSound) {
                    managerInterface.Instance().GetComponent<AudioSource>().PlayOneShot(awwSound);
                }
				Destroy(transform.parent.parent.gameObject);
			}
		}
	}
}
