using UnityEngine;

/// <summary>
/// Popup that offers two party options and tracks which one is chosen. SetOptions must be called
/// first; it fills in the costs, happiness values and happy pictures. While Choosing, Toggle1 and
/// Toggle2 select or clear a slot. ContinueForward shows the confirm label, or, with nothing chosen
/// outside the tutorial, the sad pictures and deny labels. Back returns to Choosing. Awake sets the
/// singleton, so PartyButton and PartyPaymentButon can read the current option.
/// </summary>
public class PrePartyPopup : MonoBehaviour
{
	private enum State : int { Choosing, Confirmation};

	public GameObject event1Select;
	public GameObject event1Deselect;
	public GameObject event2Select;
	public GameObject event2Deselect;
	public UIAtlas happyAtlas;
	public UIAtlas sadAtlas;
	public GameObject confirmLabel;
	public GameObject[] denyLabels;
	public GameObject[] normalLabel;
	private State currentState;
	private EventOption option1;
	private EventOption option2;
	/// <summary>
	/// Stays null until a slot is selected, and becomes null again when the selected slot is
	/// pressed a second time.
	/// </summary>
	private EventOption currentOption;
	private ChangeSprite[] sprites;

	private static PrePartyPopup mInst;

	public EventOption GetCurrentOpt() {
		return currentOption;
	}

	/// <summary>
	/// Returns true for anything other than option1, including option2 (the option Toggle1 selects)
	/// and null.
	/// </summary>
	public bool isOption1() {
		if(currentOption != option1)
			return true;
		return false;
	}

	public void SetOptions(EventOption opt1, EventOption opt2) {
		option1 = opt1;
		option2 = opt2;
		sprites = gameObject.GetComponentsInChildren<ChangeSprite>();
		SetSprites(true);
		// Labels are in child order: the first two show option2 and the next two option1, matching
		// sprites[0] and sprites[1].
		ChangeLabel[] lab = gameObject.GetComponentsInChildren<ChangeLabel>();
		//option 2
		lab[0].ChangeText(opt2.Cost.ToString());
		lab[1].ChangeText(opt2.HappinessChange.ToString());

		//option 1
		lab[2].ChangeText(opt1.Cost.ToString());
		lab[3].ChangeText(opt1.HappinessChange.ToString());
	}

	public static PrePartyPopup Instance() {
		return mInst;
	}

	private void Awake() {
		if(!mInst) {
			mInst = this;
		}
	}

	private void Start() {
		currentState = State.Choosing;
		event1Deselect.SetActiveRecursively(false);
		event2Deselect.SetActiveRecursively(false);
		event1Select.SetActiveRecursively(true);
		event2Select.SetActiveRecursively(true);
		foreach(GameObject go in normalLabel) {
			go.SetActiveRecursively(true);
		}
		foreach(GameObject go in denyLabels) {
			go.SetActiveRecursively(false);
		}
		confirmLabel.SetActiveRecursively(false);
	}

	/// <summary>
	/// The sad branch switches to sadAtlas; sprite slot 0 always shows option2 and slot 1 always
	/// shows option1.
	/// </summary>
	private void SetSprites(bool ishappy) {
		UIAtlas atlas = happyAtlas;
		if(ishappy) {
			sprites[0].ChangeEventSprites(option2.picture.name, atlas);
			sprites[1].ChangeEventSprites(option1.picture.name, atlas);
		}
		else {
			atlas = sadAtlas;
			Debug.Log(atlas);
			sprites[0].ChangeEventSprites(option2.sadPicture.name, atlas);
			sprites[1].ChangeEventSprites(option1.sadPicture.name, atlas);
		}
	}

	public void Toggle1()
	{
		// Selection is frozen once a payment panel exists.
		if(PartyPaymentButon.Instance()) {
			return;
		}
		if(currentState == State.Choosing) {
			// An active Deselect object marks the slot as chosen. Example: the first press on slot
			// 1 picks option2 and clears slot 2; a second press clears slot 1 and leaves
			// currentOption null.
			if(event1Select.active) {
				event1Deselect.SetActiveRecursively(true);
				event1Select.SetActiveRecursively(false);
				event2Select.SetActiveRecursively(true);
				event2Deselect.SetActiveRecursively(false);
				currentOption = option2;
			}
			else {
				event1Deselect.SetActiveRecursively(false);
				event1Select.SetActiveRecursively(true);
				currentOption = null;
			}
		}
	}

	public void Toggle2() {
		if(PartyPaymentButon.Instance()) {
			return;
		}
		if(currentState == State.Choosing) {
			if(event2Select.active) {
				event2Deselect.SetActiveRecursively(true);
				event2Select.SetActiveRecursively(false);
				event1Select.SetActiveRecursively(true);
				event1Deselect.SetActiveRecursively(false);
				currentOption = option1;
			}
			else {
				event2Deselect.SetActiveRecursively(false);
				event2Select.SetActiveRecursively(true);
				currentOption = null;
			}
		}
	}

	public void ContinueForward() {
		if(PlayerPrefs.HasKey("Tutorial")) {
			// During the tutorial nothing happens before step 26, and the state changes only when
			// a slot is chosen.
			if(PlayerPrefs.GetInt("Tutorial") < 26) {
				return;
			}
		}
		else {
			// Outside the tutorial the state becomes Confirmation even when nothing is chosen, so
			// Toggle1 and Toggle2 do nothing until Back is pressed.
			currentState = State.Confirmation;
		}
		if(event1Deselect.active || event2Deselect.active) {
			foreach(GameObject go in normalLabel) {
				go.SetActiveRecursively(false);
			}
			confirmLabel.SetActiveRecursively(true);
				if(PlayerPrefs.HasKey("Tutorial")) {
					currentState = State.Confirmation;
				}
		}
		else {
			// The deny view with sad pictures is shown only outside the tutorial.
			if(!PlayerPrefs.HasKey("Tutorial")) {
				SetSprites(false);
				foreach(GameObject go in normalLabel) {
					go.SetActiveRecursively(false);
				}
				foreach(GameObject go in denyLabels) {
					go.SetActiveRecursively(true);
				}
			}
		}
	}

	/// <summary>
	/// Resets the state, pictures and labels but keeps currentOption and the slot selection.
	/// </summary>
	public void Back() {
		currentState = State.Choosing;
		SetSprites(true);
		foreach(GameObject go in normalLabel) {
			go.SetActiveRecursively(true);
		}
		foreach(GameObject go in denyLabels) {
			go.SetActiveRecursively(false);
		}
		confirmLabel.SetActiveRecursively(false);
	}
}
