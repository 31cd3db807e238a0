using UnityEngine;
using System;
using System.Collections.Generic;

public class EvictButton : InfoButton
{
	private bool canEvict;
	private int numberOfTenants;
	
	public EvictButton ()
	{
	}
	
	protected override void Start ()
	{
		base.Start ();
		EvaluateEvict ();
	}

	protected override void DoWork ()
	{
		

		// Selections can change after Start, so the count is recomputed on every press.
		EvaluateEvict ();
		HelpPopupDatabase.Instance ().Create ("Evict");
		if (canEvict) {
			base.DoWork ();
			info.transform.parent = GameObject.FindGameObjectWithTag ("Panel").transform;
			info.transform.localPosition = Vector3.back * 250;
			ChangeLabel label = info.GetComponentInChildren<ChangeLabel> ();
			// The deposit shown is paid-up selected tenants times SecurityDeposit. For example, 2
			// such tenants with a deposit of 150 gives "300".
			label.ChangeText ((numberOfTenants * roster.Instance ().SecurityDeposit).ToString ());
		}
	}

	public void EvaluateEvict ()
	{
		TenantToggle[] toggleChildren = transform.root.GetComponentsInChildren<TenantToggle> ();
		canEvict = false;
		numberOfTenants = 0;
		if (toggleChildren.Length > 0) {
			for (int i = 0; i < toggleChildren.Length; i++) {
				if (toggleChildren [i].IsSelected ()) {
					canEvict = true;
					// Every selected tenant allows an eviction, but only those who have paid rent
					// count toward the refunded deposit.
					if (toggleChildren [i].GetTenant ().HasPaidRent ()) {
						numberOfTenants ++;
					}
				}
			}
		}
	}
}

public class EvictConfirm : ExitButton
{
	protected override void DoWork ()
	{
		
		// Get toggles by looking at the parents children.
		TenantToggle[] toggleChildren = transform.root.GetComponentsInChildren<TenantToggle> ();
		foreach (TenantToggle toggle in toggleChildren) {
			if (toggle.IsSelected ()) {
				managerInterface.Instance ().AddTenantToBeRemoved (toggle.GetTenant ());
				if (toggle.GetTenant ().GetGender == Gender.Male) {
					// Keeps track of how many tenants are in your buildings.
					roster.Instance ().MaleResidents --;
				} else {
					roster.Instance ().FemaleResidents --;
				}
			}
			// Every toggle is destroyed, selected or not. Resident counters drop only for selected
			// ones, and any gender other than Male counts as female.
			Destroy (toggle.gameObject);
		}
		// Runs once, after all selected tenants have been queued.
		managerInterface.Instance ().evictTenants ();
		base.DoWork ();
	}
}

[RequireComponent(typeof(UICheckbox))]
public class RentCheckbox : NGUIButton
{
	private UICheckbox checkbox;
	public int rentLevel;
	private roster rost;
	private List<RentCheckbox> otherBoxes;
	
	// Use this for initialization
	private void Start ()
	{
		otherBoxes = new List<RentCheckbox> ();
		checkbox = gameObject.GetComponentInChildren<UICheckbox> ();
		// Collects from the grandparent, so the list also includes this box. The box != this test
		// below keeps it from being turned off.
		var boxes = transform.parent.parent.GetComponentsInChildren<UICheckbox> ();
		foreach (UICheckbox b in boxes) {
			otherBoxes.Add (b.GetComponent <RentCheckbox> ());
		}
		rost = GameObject.FindGameObjectWithTag ("MainInterface").GetComponentInChildren<roster> ();
		
		// Checkbox must be clicked to turn on, so this is just to turn off the checkbox of the current rent level.
		if ((int)rost.CurrentRent == rentLevel) {
			// In these boxes isChecked == false means "on", so TurnOff sets it to true.
			checkbox.isChecked = false;
		}
	}
	
	protected override void DoWork ()
	{
		
		base.DoWork ();
		rost.ChangeRent (rentLevel);
		HelpPopupDatabase.Instance ().Create ("Change");
		foreach (RentCheckbox box in otherBoxes) {
			if (box != this) {
				box.TurnOff ();
			}
		}
		checkbox.isChecked = false;
	}
	
	public void TurnOff ()
	{
		
		checkbox.isChecked = true;
	}
	
}

public class TenantToggle : NGUIButton
{
	// Sides of coin
	public GameObject frontSide;
	public GameObject backSide;
	
	// Stars on front side
	public GameObject oneStar;
	public GameObject twoStar;
	public GameObject threeStar;
	public GameObject[] backStars;
	
	// Room icon
	public UISprite dreamRoom;
	
	// Colors of bevel depending on Happiness
	public UIAtlas happyAtlas;
	public UIAtlas okAtlas;
	public UIAtlas sadAtlas;
	public UIAtlas madAtlas;
	private UIAtlas currAtlas;
	
	// Buttons
	public GameObject selectBttn;
	public GameObject deselectBttn;
	
	// Messages saying what last made block happy.
	// Last comment said about tenent is what he last did which made him happy.
	// Tenants can be mentioned multiple times as the reason ones happy.
	public ChangeSprite sparksIcon;
	public ChangeLabel sparkTalk;
	public string noneH = "DERP DERP DERP";
	public string noneS = string.Empty;
	public string noneM = string.Empty;
	public string bathroom = "Bathroom";
	public string kithen = "kitchen";
	public string laundry = "laundry";
	public string bills = "bills?";
	public string trash = "trash";
	public string dream = "dream room";
	public string garage = "Garage";
	
	// Reference to current tenant
	private tenant currentTenant;
	// Reference to current happiness string '[a, b, c, d]'
	private string happinessStr = "a";
	// Flag to check if back of coin is turned.
	private bool backComplete;
	// Flags for custom inputs.
	// Variables adds bool to check if tween is finished;
	private bool doSwitch = true;
	private bool canSelect = true;
	//PostParty code to place people into buildings.
	private PostParty post;
	
	
	
	public tenant GetTenant ()
	{
		
		return currentTenant;
	}
	
	public bool IsSelected ()
	{
		
		// Selection state lives only in which button is showing: deselect visible means selected.
		return deselectBttn.active;
	}
	
	void Start ()
	{
		post = transform.root.GetComponentInChildren<PostParty> ();
		
		// Turn off backside and ensure frontside is up.
		backSide.SetActiveRecursively (false);
		frontSide.SetActiveRecursively (true);
		
		// This is where the toggle colors and "non" selectable toggles come in about the buttons.
		if (selectBttn) {
			selectBttn.SetActiveRecursively (true);
			deselectBttn.SetActiveRecursively (false);
		}
		ChangeStars ();
	}
	
	protected override void Update ()
	{
		
		base.Update ();
		// A moving touch marks the gesture as a drag, so the next DoWork will not flip the coin.
		// DoWork resets the flag afterwards.
		if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Moved) {
			doSwitch = false;
		}
		if (selectBttn) {
			if (!canSelect) {
				if (selectBttn.active) {
					selectBttn.SetActiveRecursively (false);
				}
			} else if (!selectBttn.active && !IsSelected ()) {
				selectBttn.SetActiveRecursively (true);
			}
		}
	}

	protected override void DoWork ()
	{
		
		base.DoWork ();
		if (doSwitch) {
			if (frontSide.active) {
				// How easy it is to just set up some coin switching.
				backSide.SetActiveRecursively (true);
				frontSide.SetActiveRecursively (false);
				BackStars ();
			} else {
				frontSide.SetActiveRecursively (true);
				backSide.SetActiveRecursively (false);
				ChangeStars ();
			}
		}
		doSwitch = true;
	}
	
	public void ChangeFrontSide ()
	{
		
		// Set front side labels.
		ChangeLabel[] info = frontSide.GetComponentsInChildren<ChangeLabel> ();
		// Flip stars to match the bedroom requirement.
		ChangeStars ();
		List<string> newString = new List<string> ();
		newString.Add (currentTenant.GetName ());
		newString.Add (((int)currentTenant.SocialReq).ToString ());
		int iter = 0;
		// Labels are filled in child order from the list. The front side may hold at most 2
		// ChangeLabels, or the index runs past the list.
		foreach (ChangeLabel chl in info) {
			chl.ChangeText (newString [iter].ToString ());
			iter++;
		}
		
		// Placing happiness
		HappinessSet ();
		
		// Whichever picture we are working with.
		SetPicture ();
	}
	
	public void ChangeBackSide ()
	{
		
		// Update info
		ChangeLabel[] info = backSide.GetComponentsInChildren<ChangeLabel> ();
		List<string> newString = new List<string> ();
		newString.Add (currentTenant.GetName ());
		newString.Add (currentTenant.Description);
		newString.Add (currentTenant.CreditScore.ToString ());
		if (currentTenant.Employed) {
			newString.Add ("Yes");
		} else {
			newString.Add ("No");
		}
		// Truncates rather than rounds: 0.876 shows as "87%".
		newString.Add (((int)(currentTenant.RentReliability * 100)).ToString () + "%");
		// Shows paid over total, e.g. "3/5".
		newString.Add (currentTenant.GetRentTimesPaid ().ToString () + "/" + currentTenant.GetRentTimesTotal ().ToString ());
		int iter = 0;
		// The back side may hold at most 6 ChangeLabels, matching the six entries above.
		foreach (ChangeLabel chl in info) {
			chl.ChangeText (newString [iter].ToString ());
			iter++;
		}
		
		// Dream room icon is on when player has reached that requirement for tenent.
		if (currentTenant.BonusRoom.Length > 0) {
			// Only the first four characters of BonusRoom are used as the sprite name.
			dreamRoom.spriteName = currentTenant.BonusRoom.Remove (4);
			if (currentTenant.HasDreamRoom ()) {
				dreamRoom.color = Color.green;
			} else {
				dreamRoom.color = Color.white;
			}
		}
	}
	
	private void BackStars ()
	{
		
		// This is smaller, no need to had gameobject members just to hide the backside.
		if (backStars.Length > 0) {
			for (int i = 0; i < 3; i++) {
				if (i > currentTenant.roomValueChosen - 1) {
					GameObject currStar = backStars [i];
					currStar.active = false;
				}
			}
		}
	}
	
	public void ChangeTenant (tenant newTenant)
	{
		
		// Reset toggle with new tenant.
		currentTenant = newTenant;
		// The front side is filled first. It also sets the star count.
		ChangeFrontSide ();
		ChangeBackSide ();
		if (sparkTalk && sparksIcon) {
			SparkSetup ();
		}
	}
	
	private void ChangeStars ()
	{
		
		// Star sprites may seem to might be switched, but that's how they are on the coins.
		oneStar.active = true;
		// BedroomReq 1 shows one star, 2 shows two, and 3 or more shows three.
		if (currentTenant.BedroomReq > 1) {
			twoStar.active = true;
		} else {
			twoStar.active = false;
		}
		if (currentTenant.BedroomReq > 2) {
			threeStar.active = true;
		} else {
			threeStar.active = false;
		}
	}
	
	private void HappinessSet ()
	{
		// Happiness would seem reversed, but really it is stars that are reversed
		// hence it will necessarily work out.
		
		// Get Happiness and chekc box to match happiness
		UICheckbox[] boxes = frontSide.GetComponentsInChildren<UICheckbox> ();
		int happiness = currentTenant.GetHappiness;
		
		// Check the box that the tenant's happiness best fits
		for (int i = 0; i < 4; i++) {
			// Needs at least four checkboxes on the front side. All are disabled so the player
			// cannot change them.
			boxes [i].SetEnable (false);
		}
		// Bands: 0–25 box 1 "d", 26–50 box 3 "c", 51–75 box 2 "b", above 75 box 0 "a". Exactly one
		// band matches any value.
		if (happiness <= 25) {
			boxes [1].isChecked = true;
			happinessStr = "d";
			currAtlas = madAtlas;
		}
		if (happiness > 25 && happiness <= 50) {
			boxes [3].isChecked = true;
			happinessStr = "c";
			currAtlas = sadAtlas;
		}
		if (happiness > 50 && happiness <= 75) {
			boxes [2].isChecked = true;
			happinessStr = "b";
			currAtlas = okAtlas;
		}
		if (happiness > 75) {
			boxes [0].isChecked = true;
			happinessStr = "a";
			currAtlas = happyAtlas;
		}
	}
	
	private void SetPicture ()
	{
		
		// Get sprites
		ChangeSprite sprite = frontSide.GetComponentInChildren<ChangeSprite> ();
		
		// Change Sprites
		sprite.ChangingTenantSprite (currentTenant.GetId () + happinessStr, currAtlas);
	}
	
	// This will make sure that toggle is correct for this active and false, when a flip is made
	public void ToggleButtons ()
	{
		
		// Does nothing while selection is disabled. post is optional; when present it is told
		// about every choose and return, so it stays in step with the buttons.
		if (canSelect) {
			if (selectBttn.active) {
				deselectBttn.SetActiveRecursively (true);
				selectBttn.SetActiveRecursively (false);
				if (post) {
					post.Choose (currentTenant);
				}
			} else {
				deselectBttn.SetActiveRecursively (false);
				selectBttn.SetActiveRecursively (true);
				if (post) {
					post.ReturnBed (currentTenant);
				}
			}
		}
	}
	
	public void Activate (bool isActive)
	{
		
		canSelect = isActive;
	}
	
	private void SparkSetup ()
	{
		// Spark is insanely easy here.
		// The spark switch is handled in tenant code, so all we need to do is make the cases fit.
		switch (currentTenant.GetSpark()) {
		case (tenant.LastSpark.None):
			// Here 50 counts as the happy text, while HappinessSet puts 50 in the "c" band. 26–49
			// gets noneS, and 25 or less gets noneM.
			if (currentTenant.GetHappiness >= 50) {
				sparkTalk.ChangeText (noneH);
			} else if (currentTenant.GetHappiness > 25 && currentTenant.GetHappiness < 50) {
				sparkTalk.ChangeText (noneS);
			} else {
				sparkTalk.ChangeText (noneM);
			}
			sparksIcon.Change ("spark_happinessincrease");
			break;
		case (tenant.LastSpark.Bathroom):
			sparkTalk.ChangeText (bathroom);
			sparksIcon.Change ("spark_bathroom");
			break;
		case (tenant.LastSpark.Kitchen):
			sparkTalk.ChangeText (kithen);
			sparksIcon.Change ("spark_kithen");
			break;
		case (tenant.LastSpark.Laundry):
			sparkTalk.ChangeText (laundry);
			sparksIcon.Change ("spark_laundry");
			break;
		case (tenant.LastSpark.Bills):
			sparkTalk.ChangeText (bills);
			sparksIcon.Change ("spark_bills");
			break;
		case (tenant.LastSpark.Trash):
			sparkTalk.ChangeText (trash);
			sparksIcon.Change ("spark_trash");
			break;
		case (tenant.LastSpark.Dream):
			sparkTalk.ChangeText (dream);
			sparksIcon.Change ("spark_luxury");
			break;
		case (tenant.LastSpark.Garage):
			sparkTalk.ChangeText (garage);
			sparksIcon.Change ("spark_garage");
			break;
		}
	}
}

public class ToggleSelect : NGUIButton
{
	private TenantToggle owner;

	protected override void Awake ()
	{
		// The owning TenantToggle must sit on the direct parent.
		owner = transform.parent.GetComponent<TenantToggle> ();
	}


	protected override void DoWork ()
	{
		
		base.DoWork ();
		owner.ToggleButtons ();
	}
}
// End of toggle scripts.

[RequireComponent(typeof(BoxCollider))]
public class DifficultySettings : NGUIButton
{
	// The colored part of the difficulty's edge.
	public GameObject highlight;
	// The difficulty you selected.
	public gameDifficulty diff = gameDifficulty.easy;
	// All difficultises present.
	private DifficultySettings[] others;

	private void Start ()
	{
		
		// The result includes this object, so the loop below also clears its own highlight. That
		// is why the highlight is switched on only after the loop.
		others = transform.parent.GetComponentsInChildren<DifficultySettings> ();
		// This is just to default to medium.
		if (diff == gameDifficulty.medium) {
			DoWork ();
		}
	}

	protected override void DoWork ()
	{
		
		base.DoWork ();
		// Set new difficulty and have the other diff's TurnOff so no duplicate highlighters are on.
		managerInterface.Instance ().SetDifficulty (diff);
		foreach (DifficultySettings ds in others) {
			ds.TurnOff ();
		}
		highlight.SetActiveRecursively (true);
	}
	
	public void TurnOff ()
	{
		
		highlight.SetActiveRecursively (false);
	}
}
public class HelpExit : TutorialExit
{
	protected override void Awake ()
	{
		base.Awake ();
		// Tag is so as to know if calendar should be paysed or not upon QUIT.
		this.transform.tag = "Help";
	}

	protected override void Start ()
	{
		base.Start ();
		Calendar.Instance ().Pause (this);
	}

	protected override void DoWork ()
	{
		
		// Cleared before closing so the next game event may push a popup.
		HelpPopupDatabase.Instance ().SetOn (false);
		base.DoWork ();
	}
}

[System.Serializable]
public class HelpPopups
{
	public Transform popUp;
	public string key;
	[HideInInspector]
	public bool isUsed;
}

[DoNotSerialize]
// Database for when help is on, and running through a level.
public class HelpPopupDatabase : MonoBehaviour
{
	public List<HelpPopups> helpList;
	private mainInterface main;
	private static HelpPopupDatabase mInst;
	// isOn prevents gameEvents from pushing popups on screen that are still on screen.
	private bool isOn;

	public static HelpPopupDatabase Instance ()
	{
		
		return mInst;
	}

		public bool GetOn ()
		{
		return isOn;
	}

	public void SetOn (bool setting)
	{
		isOn = setting;
	}

		void Awake ()
	{
		// The first instance keeps the static reference, and later ones are ignored.
		if (!mInst) {
			mInst = this;
		}
	}

	void Start ()
	{
		main = GetComponent<mainInterface> ();
	}
	
	public Transform Create (string key)
	{
		
		// Creation is simple, find the popup with the particular key back from gameEvents passing it over, and it is created.
		foreach (HelpPopups h in helpList) {
			if (h.key == key) {
				// && binds tighter than ||, so "RecSec" is shown on every call, even when already
				// used or when the Help key is absent. Any other key shows once, and only while
				// the Help pref exists.
				if (!h.isUsed && PlayerPrefs.HasKey ("Help") || key == "RecSec") {
					Transform parent = transform;
					main.mInterface.CreateNGUI (ref parent, h.popUp, Vector3.back * 275);
					parent.tag = "Help";
					h.isUsed = true;
					isOn = true;
					return parent;
				} else {
					return null;
				}
			}
		}
		return null;
	}
	
	public void Restart ()
	{
		
		// Need for replays is to reset each helps visited status.
		foreach (HelpPopups h in helpList) {
			h.isUsed = false;
		}
	}
}

public class OverdraftExit : ExitButton
{
	// local bool to check if unpausing needed to be done in here or not (I dont understand why we need it so much)
	private bool on;

	protected override void DoWork ()
	{
		
		if (!buildingInterface.Instance ().Active) {
			on = true;
			Calendar.Instance ().Unpause (this);
		}
		base.DoWork ();
	}

	protected override void Update ()
	{
		
		base.Update ();
		// Force a pause in this game, but the unpausing is seperate.
		if (!Calendar.Instance ().IsGamePaused && !on) {
			Calendar.Instance ().Pause (this);
		}
	}
}

public class PlayGame : ExitButton
{

	protected override void DoWork ()
	{
		
		// Get main interface Back after playing through a level.
		managerInterface.Instance ().mainRef.CreateNGUI ();
		if (!PlayerPrefs.HasKey ("Tutorial")) {
			managerInterface.Instance ().mainRef.calendarScript.Unpause (this);
		} else {
			// Start tutorial.
			PlayerPrefs.DeleteKey ("Help");
			managerInterface.Instance ().mainRef.GetComponent<Tutorial> ().Next ();
		}
		mainInterface.Instance ().GetComponent<AudioSource> ().Stop ();
		
		StartCoroutine (StatStoring.SaveMetrics ("Game Start", managerInterface.Instance ().GetDifficulty (), 1));
		base.DoWork ();
	}
}

public class StartSlideTest : ExitButton
{

	protected override void DoWork ()
	{
		cameraSliding.Instance ().StartTut ();
		

		base.DoWork ();
	}
}

// Toggle buttons that help decide exactly which part of the game player wants to juggle.
public class ToggleHelp : NGUIButton
{
	public ToggleHelp[] other;
	public bool activateHelp;
	private UISprite[] sprites;
	public bool isHelp = true;

	private void Start ()
	{
		
		// The largest image on this coin is the sprite, and is the one that decides which option is selected by the player.
		sprites = this.gameObject.GetComponentsInChildren<UISprite> ();
		FadeOut ();
		// Highlighted when this option's activateHelp matches whether its pref key exists: "Help"
		// for help options, "Tutorial" for the others.
		if (activateHelp == PlayerPrefs.HasKey ("Help") && isHelp || activateHelp == PlayerPrefs.HasKey ("Tutorial") && !isHelp) {
			FadeIn ();
		}
	}

	protected override void DoWork ()
	{
		
		base.DoWork ();
		FadeIn ();
		// Both keys are deleted first, so at most one of Help or Tutorial exists afterwards.
		// Choosing an "off" option leaves neither. Only the key's presence matters, not the stored
		// 0.
		PlayerPrefs.DeleteKey ("Tutorial");
		PlayerPrefs.DeleteKey ("Help");
		if (isHelp) {
			// Only if Help is booleaned to true, will it be replaced.
			if (activateHelp) {
				PlayerPrefs.SetInt ("Help", 0);
			}
		} else {
			if (activateHelp) {
				PlayerPrefs.SetInt ("Tutorial", 0);
			}
		}
		// Turn off every other choice that was not chosen by the player.
		foreach (ToggleHelp h in other) {
			h.FadeOut ();
		}
	}

	public void FadeOut ()
	{
		
		// All color gray, wouldnt use this style elsewhere, but each of these sprites have grey style.
		foreach (UISprite sp in sprites) {
			sp.color = Color.grey;
		}
	}

	private void FadeIn ()
	{
		
		// Turn completely white.
		foreach (UISprite sp in sprites) {
			sp.color = Color.white;
		}
	}
}

[DoNotSerialize]
public class Tutorial : MonoBehaviour
{
	public List<GameObject> tutorialPopups;
	public List<GameObject> tutorialPopupsDesktop;
	private int index = 0;
	private static Tutorial mInst;

	public static Tutorial Instance ()
	{
		return mInst;
	}

	void Start ()
	{
		if (!mInst) {
			// The instance is only set in Start, so Instance() returns null before then. The first
			// instance wins.
			mInst = this;
		}
	}

	public void Next ()
	{
		
		// Tutorial control is fine.
		// Set tutorial popup to next index, which is handled in the next box pressed (TutorialSpawn).
		Create ();
		PlayerPrefs.SetInt ("Tutorial", index + 1);
		index++;
		if (index >= tutorialPopups.Count) {
			PlayerPrefs.DeleteKey ("Tutorial");
			MainCornerNGUI[] corners = FindObjectsOfType (typeof(MainCornerNGUI)) as MainCornerNGUI[];
			foreach (MainCornerNGUI cor in corners) {
				cor.SetColorOn ();
			}
			CalendarSlide slide = FindObjectOfType (typeof(CalendarSlide)) as CalendarSlide;
			slide.SetColorOn ();
		}
		Debug.Log ("Next Number: " + index);
	}

	public void Prev ()
	{
		
		// Tutorial control is fine.
		// Set tutorial popup to pref index.
		index -= 2;
		Create ();
		PlayerPrefs.SetInt ("Tutorial", index + 1);
		index++;
	}

	private void Create ()
	{
		
		GameObject popup = tutorialPopups [index];
		Transform t = transform;
		managerInterface.Instance ().CreateNGUI (ref t, popup.transform, Vector3.back * 350);
	}
}

public class TutorialExit : ExitButton
{
	public bool unpauseTime;
	public float newSpeed = -1;
	
	protected override void DoWork ()
	{
		
		Calendar.Instance ().SetSpeed ();
		if (unpauseTime) {
			if (newSpeed > 0) {
				Calendar.Instance ().SetSpeed (newSpeed);
			}
			// Extra checks are in place to ensure calendar is playing.
			if (!transform.tag.Equals ("Help") || (transform.tag.Equals ("Help") && !PlayerPrefs.HasKey ("Tutorial"))) {

				managerInterface.Instance ().mainRef.calendarScript.Unpause (this);
			}
		}
		
		base.DoWork ();
	}
	
	public void Activate ()
	{
		
		DoWork ();	
	}
}

// This is how a tutorial advances
public class TutorialSpawn : ExitButton
{
	public bool isNext = true;
	
	protected override void DoWork ()
	{
		
		if (isNext) {
			Tutorial.Instance ().Next ();
		} else {
			Tutorial.Instance ().Prev ();
		}
		base.DoWork ();
	}
}

public class WinResume : ExitButton
{

	protected override void DoWork ()
	{
		
		mainInterface.Instance ().CreateNGUI ();
		Calendar.Instance ().Unpause (this);
		
		
		base.DoWork ();
	}

	protected override void Update ()
	{
		
		base.Update ();
		// Holds the game paused for as long as this screen exists.
		if (!Calendar.Instance ().IsGamePaused) {
			Calendar.Instance ().Pause (this);
		}
	}
}

public class UtilityButtons : NGUIButton
{
	public bool isDebit;
	protected managerInterface manage;

	void Start ()
	{
		manage = GameObject.FindGameObjectWithTag ("MainInterface").GetComponentInChildren<managerInterface> ();
	}

	protected override void DoWork ()
	{
		
		List<UICheckbox> boxes = new List<UICheckbox> ();
		boxes.AddRange (transform.root.GetComponentsInChildren <UICheckbox> ());
		// Every checkbox under the root is passed, not just this button's.
		manage.PayUp (isDebit, boxes,BillType.CableNet);
	}
}

public class UtilityContinue : ExitButton
{

	protected override void DoWork ()
	{
		
		// With the manager closed, bills are reset and play resumes. Otherwise only the labels are
		// refreshed.
		if (!managerInterface.Instance ().Active) {
			managerInterface.Instance ().ResetBills ();
			mainInterface.Instance ().CreateNGUI ();
			Calendar.Instance ().Unpause (this);
		} else {
			managerInterface.Instance ().ChangeUtilityLabels ();
		}
		base.DoWork ();
	}
}

public class UtilityPop : InfoButton
{

	protected override void DoWork ()
	{
		
		base.DoWork ();
		managerInterface.Instance ().ChangeUtilityLabelsPopup (info.transform);
	}
}

[SerializeAll]
public class Bill
{
	public enum State
	{
		On,Off
	}
	//Variables
	[SerializeThis]
	private float mAmountRemaining;
	private float mMinimumRemaining;
	private float mProjectedAmount;
	private int mDaysRemaining;

	private BillType mType;
	
	public int amountToPay;
	
	//Flags
	private bool popupActive;
	private bool texturesInit;
	
	//External References
	private managerInterface managerScript;
	private managerInterface.PaymentType paymentType;
	private int widthMargin;
	private int heightMargin;
	private bool canPay;
	public Bill.State currentstate;
	private static int MARGIN = 5;
	//Properties
	public BillType TypeOfBill {
		get {
			return mType;
		}
	}

	public float GetAmountDue ()
	{
		return mAmountRemaining;
	}

	public void AddAmount (float amount)
	{
		mAmountRemaining += amount;
	}
	public float GetBillTotal ()
	{

		return mProjectedAmount;
	}
	
	public int GetDaysLeft ()
	{

			return mDaysRemaining;
	}
	
	public bool isPaid ()
	{

		
		// An exact float comparison. It holds after PayBill, which sets exactly 0, but AddAmount
		// can leave small remainders.
		return mAmountRemaining == 0;
	}
	
	private void Awake ()
	{
		canPay = false;
		// Integer 5% margins: a width of 1920 gives 96.
		widthMargin = Screen.width * MARGIN / 100;
		heightMargin = Screen.height * MARGIN / 100;
		texturesInit = false;
		managerScript = managerInterface.Instance ();
	}

	public string TypeCompare ()
	{

		return mType.ToString ();
	}

	public void BillInit (BillType type, float initAmount, int days)
	{
		mType = type;
		mProjectedAmount = initAmount;
		// A new bill starts with the full projected amount remaining.
		mAmountRemaining = mProjectedAmount;
		mDaysRemaining = days;
		
	}

	public void PayBill ()
	{
		mAmountRemaining = 0;
		currentstate = Bill.State.On;
		
	}

	public void DecrementTime ()
	{
		// Not clamped, so the count can go below zero.
		mDaysRemaining--;
		
	}
	
}
public class BillEvent : GameEvent
{
	private BillType mType;
	// Use this for initialization
	public BillEvent ()
	{
	}

	public BillEvent (string input, EventTime t, BillType b)
	{
		mType = b;
		mTime = t;
	}

	public override void Trigger ()
	{
		
		Debug.Log ("Bill due trigger");
		mInterface.UpdateBills (mType);
	}

	public override BillType GetBillType ()
	{

		return mType;
	}

	public override GameEventType GetEventType ()
	{

			return GameEventType.Bill;
	}
}




public class BoxControl : MonoBehaviour
{

	public GameObject mCheck;
	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
	}
	void OnMouseOver ()
	{
		Debug.Log ("ON");
		// A left click while hovered moves the check mark onto this box.
		if (Input.GetKeyDown (KeyCode.Mouse0)) {
			mCheck.GetComponent<GUITexture> ().enabled = true;
			mCheck.transform.position = this.transform.position;
		}
	}
}
