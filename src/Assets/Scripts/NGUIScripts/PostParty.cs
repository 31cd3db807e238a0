/*
 * Move-in screen shown after a party, listing candidate tenants as TenantToggles. Awake shows the
 * social total and free bedrooms per star. Init must run before the other methods; it collects the
 * toggles and disables ineligible ones. Choose and ReturnBed reserve and release bedrooms through
 * buildingInterface and re-check eligibility. MoveIn either adds the selected tenants to the
 * roster or, when skipping, releases all reservations, and Quit closes the screen and advances the
 * tutorial.
 */
using UnityEngine;

public class PostParty : MonoBehaviour {
    private TenantToggle[] tenants;
	private roster rosterScript;
	private managerInterface manage;
	private EventInterface eInter;
	private buildingInterface bInter;
	public GameObject yes;
	public GameObject no;
	public GameObject skip;
	public GameObject moveIn;
	public Transform ScrollBar;
	public GameObject normalText;
	public GameObject confirmText;
	public GameObject denyText;
	private bool isSkipping = false;
	private ChangeLabel[] labels;
    public GameObject background;

    public AudioClip moveInSound;

	// Use this for initialization
	void Awake () 
	{
		rosterScript = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<roster>();
		manage = rosterScript.transform.parent.GetComponentInChildren<managerInterface>();
		bInter = rosterScript.transform.parent.GetComponentInChildren<buildingInterface>();
		labels = gameObject.GetComponentsInChildren<ChangeLabel>();
		// Writes each label's index as placeholder text; ChangeBedroomLabels then overwrites the
		// first four.
		int toggleValue = 0;
		foreach(ChangeLabel label in labels) {
			label.ChangeText(toggleValue.ToString());
			toggleValue += 1;
		}
		// Starts in the plain move-in view, with the confirm and deny texts and the yes/no buttons
		// hidden.
		yes.SetActiveRecursively(false);
		no.SetActiveRecursively(false);
		skip.SetActiveRecursively(true);
		moveIn.SetActiveRecursively(true);
		normalText.SetActiveRecursively(true);
		confirmText.SetActiveRecursively(false);
		denyText.SetActiveRecursively(false);
		ChangeBedroomLabels();
	}

	public void Init(EventInterface e) {
		eInter = e;
		// tenants is filled only here, and Deactivate, Reactivate and MoveIn iterate over it.
		tenants = gameObject.GetComponentsInChildren<TenantToggle>();
        UIDragPanelContents contents = background.AddComponent<UIDragPanelContents>();
        contents.draggablePanel = transform.GetComponentInChildren<UIDraggablePanel>();
		Deactivate(false);
	}

	/// <summary>
	/// When all is true, every toggle is disabled. Otherwise only tenants not yet holding a room
	/// (roomValueChosen below 1) are disabled, if their social requirement exceeds the current
	/// total or buildingInterface cannot meet their bedroom requirement. Nothing is re-enabled
	/// here.
	/// </summary>
	private void Deactivate(bool all) {
		ChangeBedroomLabels();
		foreach(TenantToggle tog in tenants) {
			if(!all) {
				if(tog.GetTenant().roomValueChosen < 1) {
					tenant current = tog.GetTenant();
					if (current.SocialReq > manage.GetTotalSocial)
					{
						tog.Activate(false);
					}
					if (!bInter.hasBedroom(current.BedroomReq))
					{
						tog.Activate(false);
					}
				}
			}
			else {
				tog.Activate(false);
			}
		}
	}

	/// <summary>
	/// Re-enables every toggle and then applies the rules again, because a returned bedroom can
	/// make tenants eligible again.
	/// </summary>
	private void Reactivate() {
		foreach(TenantToggle tog in tenants) {
			tog.Activate(true);
		}
		Deactivate(false);
	}

	public void Choose(tenant t) {
		// The returned room value is stored on the tenant and used later to give the room back.
		t.roomValueChosen = bInter.reserveBedroom(t.BedroomReq, t);
		Deactivate(false);
	}

	public void ReturnBed(tenant t) {
		bInter.giveBackBedroom(t.roomValueChosen, t);
		Reactivate();
	}

	public void MoveIn() {
		if(!isSkipping) {
            int total = 0;
            int securityDeposits = 0;
			foreach(TenantToggle tog in tenants) {
				if(tog.IsSelected()) {
                    total++;
					rosterScript.AddResident(tog.GetTenant());
                    // The deposit is read after each AddResident call and added to the running
                    // sum.
                    securityDeposits += rosterScript.SecurityDeposit;
                    foreach(tile t in tileDatabase.Instance().GetDatabase()) {
                        foreach(room r in t.Rooms) {
                            if(r != null && r.RoomObject != null && 
                                r.RoomObject.name == tog.GetTenant().BonusRoom.Remove(4)) {
                                tog.GetTenant().GotDreamRoom();
                            }
                        }
                    }
				}
			}

            // With nothing selected the method returns before Quit, so the screen stays open.
            if(total == 0) {
                return;
            }

            if(moveInSound) {
                managerInterface.Instance().GetComponent<AudioSource>().PlayOneShot(moveInSound);
            }

            // The popup may be missing; when it exists, its first label gets the deposit total and
            // its second the tenant count.
            Transform popup = HelpPopupDatabase.Instance().Create("RecSec");
            if(popup != null) {
                ChangeLabel[] changeLabel = popup.GetComponentsInChildren<ChangeLabel>();
                changeLabel[0].ChangeText(securityDeposits.ToString());
                changeLabel[1].ChangeText(total.ToString());
            }
		}
		else {
			// Skipping releases the reserved room of every tenant listed.
			foreach(TenantToggle tog in tenants) {
				bInter.giveBackBedroom(tog.GetTenant().roomValueChosen, tog.GetTenant());
			}
		}
		Quit();
	}

	/// <summary>
	/// Toggle(false) acts as a normal move-in and also resets isSkipping, which otherwise persists
	/// between calls.
	/// </summary>
	public void Toggle(bool isSkip) {
		isSkipping = isSkip;
		MoveIn();
	}
	
	public void Quit() {
		eInter.ClearTextures();
		if(PlayerPrefs.HasKey("Tutorial")) {
			Tutorial.Instance().Next();
		}
		Destroy(gameObject);
	}

	private void ChangeBedroomLabels() {
		int freeOneStar = 0;
		int freeTwoStar = 0;
		int freeThreeStar = 0;
		// Occupied bedrooms and bedrooms with star values outside 1–3 are not counted.
		foreach(Bedroom bed in bInter.bedroomsOwned) {
			if(bed.CurrentRoomState == RoomState.NotOccupied) {
				switch(bed.StarValue) {
				case 1:
					freeOneStar += 1;
					break;
				case 2:
					freeTwoStar += 1;
					break;
				case 3:
					freeThreeStar += 1;
					break;
				default:
					break;
				}
			}
			
		}
		labels[0].ChangeText(manage.GetTotalSocial.ToString());
		labels[1].ChangeText(freeOneStar.ToString());
		labels[2].ChangeText(freeTwoStar.ToString());
		labels[3].ChangeText(freeThreeStar.ToString());

	}


}
