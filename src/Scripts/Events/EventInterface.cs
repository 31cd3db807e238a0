using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// For the interface for events
/// </summary>
public class EventInterface : MonoBehaviour
{
	private static int MARGIN = 5; //Percentage of the screen that margins will be

	//Public transform of the popups for Social and Party, can be changed out in the inspector
	public Transform rentPopup,
	partyPopup,
	socialPopup,
	postPartyPopup,
	fireCode;

	//Progression of Party Data to be increased for stages of party
	bool postParty;
	private enum progressionStates {First = 0, Continue = 1, Cancel = 2};

	//Private transform for parenting purposes
	private Transform Slider;

    //Private margins for spacing of popups when instantiated
	private int widthMargin,
	heightMargin;

	private cameraSliding camSliding; //For camera reference
	public tenant[] potentialTenants; //For when the tenant options are introduced
	private List<tenant> lateTenants = new List<tenant>();
	private List<tenant> selectedTenants = new List<tenant>(); // For when tenants are selected in Post Event
	public bool[] tenantState; // A bool to determine if a tenant was selected or not. Avoids changing what tenant is read

	//Public transform array for party prefabs
	public Transform[] partyPrefabs;
	public Transform[] socPrefabs;

	private GameObject mCheck;

	//Spawn Trash information
    private int numberOfTrashSpawnAfterParty = 2;

	//Public happiness amounts for declined invitations
	public int declinePartyHappiness = -5;
	public int declineSocialHappiness = -3;

	//Property to make potential tenants accessible
	public tenant[] PotentialTenants
	{
		get
		{
			return potentialTenants;
		}
	}

    /// <summary>
    /// Gets the potential tenants at an index of the array
    /// </summary>
    public tenant GetPotentialTenants(int index)
    {
        // Indexes at or past the end return null instead of throwing, but a negative index still
        // throws.
        return potentialTenants.Length > index ? potentialTenants[index] : null;
    }

    /// <summary>
    /// Sets a new tenant at an index of the array
    /// </summary>
    public void SetPotentialTenants(int index, tenant newTenant)
    {
        potentialTenants[index] = newTenant;
    }

    /// <summary>
    ///  Gets the tenantState at an index of the tenantState array for Portraits
    /// </summary>
    public bool GetTenantState(int index)
    {
        // Same rule as GetPotentialTenants: an out-of-range index reads as "not selected" (false),
        // and a negative index throws.
        return tenantState.Length > index ? tenantState[index] : false;
    }

    /// <summary>
    /// Sets the tenant state at an index of the tenantState array for Portraits
    /// </summary>
    public void SetTenantState(int index, bool newState)
    {
        tenantState[index] = newState;
    }

    public float GetRentAmount()
    {
        return mRentAmount;
    }

    // for tutorial
    public bool GetParty()
    {
        return party;
    }

    private enum viewStates {SocialEvent = 0, BillDueEvent = 1, NewBillEvent = 2, CollectRentEvent = 3, PostEvent = 4, None = 5, PartyEvent = 6};
	public bool isActive;
	private bool texturesInit;
	private GameEvent currentEvent;

    private EventOption option1;
	private EventOption option2;
	private EventDB dbScript;
	private viewStates mState;
	private progressionStates mProgState;

    private bool OneChecked;
    private bool TwoChecked;

    private Calendar mCalScript;

	private roster mRosterScript;
	private TrashManager trashRef;

	private float mRentAmount;

	private mainInterface mInterface;
	private managerInterface manager;

	private int currentPartySelection; // 0 is low, 1 is med, 2 is high

	[DoNotSerialize]
	private Transform popup;

	private bool party;

    // Singleton
    private static EventInterface mInst;

    /// <summary>
    /// Returns singleton
    /// </summary>
    public static EventInterface Instance()
    {
        return mInst;
    }

    // initialize
    public void initialize(mainInterface main)
    {
		mInterface = main;
 
		manager = transform.parent.Find ("Manager Interface").GetComponent<managerInterface>();		
		trashRef = main.tInterface;
    }

	void Start () 
	{
        // The first instance keeps the singleton; later instances never replace it.
        if (!mInst)
        {
            mInst = this;
        }
        // manager is assigned in initialize, so initialize must run before Start or this throws.
        manager.SetEventInterface(this);
		postParty = false;
		mProgState = progressionStates.First;
		mCalScript = gameObject.transform.parent.Find("Calendar Interface").GetComponent<Calendar>();

		mRosterScript = gameObject.transform.parent.Find("Manager Interface").GetComponent<roster>();
        OneChecked = false;
        TwoChecked = false;
        option1 = null;
		option2 = null;
		currentPartySelection = 0;
		camSliding = transform.parent.GetComponent<cameraSliding>();
		dbScript = gameObject.GetComponent<EventDB>();
		texturesInit = false;
		currentEvent = null;
		mState = viewStates.None;
    }

	/// <summary>
	/// Sets the secondary option for view states that use it
	/// </summary>
    public void SetSecondaryOption(EventOption option)
    {
        option2 = option;
    }

	/// <summary>
	/// Shows the event pop-up for different event types
	/// </summary>
	public void DisplayEventGUI(string type, GameEvent e)
	{
		currentEvent = e;
        NGUIButton.canDoWork = true;
        switch (type) {
		case "Social":
                mCalScript.Pause(this);
                mInterface.KillNGUI(true);
                mainInterface.audioManager.PlayPopupSound();
			mState = viewStates.SocialEvent;
			List<SocialOption> socs = mCalScript.GetSocialEventsToday();
                // The tier is set before options are read, and the list must hold at least two
                // entries or the indexing below throws.
                EventDB.Instance().SetSocialTier(socs); // May cause an error for the tier population
			option1 = socs [0];
			option2 = socs [1];
			LoadTextures ();
			break;
		case "Party":
                mCalScript.Pause(this);
                mInterface.KillNGUI(true);
                mainInterface.audioManager.PlayPopupSound();
			mState = viewStates.PartyEvent;
			List<EventOption> opts = mCalScript.GetPartyEventsToday();
                EventDB.Instance().SetPartyTier(opts); // May cause an error for the tier population
			option1 = opts[0];
			option2 = opts[1];
			LoadTextures ();
			break;
		case "Post":
                // The calendar is not paused here. LoadTextures pauses it only when there are
                // potential tenants to show.
                mainInterface.audioManager.StopPartySound();
			mState = viewStates.PostEvent;
			LoadTextures();
			break;
		case "RentCollect":
                mCalScript.Pause(this);
                mInterface.KillNGUI(true);
			mProgState = progressionStates.First;
			mState = viewStates.CollectRentEvent;
			CollectRent ();
			break;
		case "BillDue":
                mCalScript.Pause(this);
                mInterface.KillNGUI(true);
                mainInterface.audioManager.PlayPopupSound();
			mState = viewStates.BillDueEvent;
			LoadTextures ();
			break;
		default:
				break;
		}
	}

    /// <summary>
    /// Adds a tenant whom is late on their rent
    /// </summary>
    /// <param name="t"></param>
    public void AddLateResident(tenant t)
    {
        lateTenants.Add(t);
    }

	void Update () 
		{
			//Doesn't do any textures until initialized is called
			if (isActive) {
				//Nothing for now
			} else
			if (texturesInit == true) {
				ClearTextures ();
			}
		}

	/// <summary>
	/// Loads the textures for the interfaces if they haven't been already
	/// </summary>
	private void LoadTextures()
	{
		// Tutorial
		if(PlayerPrefs.HasKey("Tutorial") && mState != viewStates.PostEvent) {
			// Every popup except PostEvent advances the tutorial here; PostEvent advances it
			// below, and only when there are tenants to show.
			Tutorial.Instance().Next();
		}
		switch (mState) {
		case viewStates.SocialEvent:
			Transform social = transform;
			manager.CreateNGUI(ref social, this.socialPopup, socialPopup.position);
			social.GetComponent<PrePartyPopup>().SetOptions(option2, option1);
			break;
		case viewStates.PartyEvent:
			Transform party = transform;
			manager.CreateNGUI (ref party, partyPopup, socialPopup.position);
			party.GetComponent<PrePartyPopup>().SetOptions(option2, option1);
			break;
		case viewStates.BillDueEvent:
			//Nothing for now
			break;
		case viewStates.PostEvent:
			// When there are no candidates, no tenant popup is shown; the fire code is spawned and
			// the state is reset right away.
			if (potentialTenants.Length > 0) {
                mCalScript.Pause(this);
                mInterface.KillNGUI();
                if (PlayerPrefs.HasKey("Tutorial")) {
                    Tutorial.Instance().Next();
                }
                popup = transform; 
                manager.CreateNGUI(ref popup, postPartyPopup, Vector3.zero);
				Slider = transform;
				// The slider is created under popup, so popup has to exist first.
				manager.CreateNGUI(ref Slider, popup, manager.TenentSlider, Vector3.back * 20);
                StartCoroutine(MakeTenant());
			} else {
				//kills NGUI and reloads beam NGUI
				mInterface.CreateNGUI ();
				// spawns fire code
				Transform code = transform;
				manager.CreateNGUI(ref code, fireCode, fireCode.localPosition);
				mProgState = progressionStates.First;
				mState = viewStates.None;
				isActive = false;
				texturesInit = false;
			}
			break;
		case viewStates.NewBillEvent:
			//Nothing for now
			break;
		case viewStates.CollectRentEvent:
			//Nothing for now
			break;
		default:
			break;
		}
		texturesInit = true;
	}
    /// <summary>
    /// Instantiates the perspective potentialTenanats
    /// </summary>
    /// <returns></returns>
    IEnumerator MakeTenant()
    {
        // Waiting zero seconds still defers the loop to a later frame, after the popup and slider
        // from LoadTextures have been created.
        yield return new WaitForSeconds(0f);
        foreach (tenant Tenant in potentialTenants) {
            Transform Toggle = transform;
            manager.CreateNGUI(ref Toggle, Slider, manager.TenentPref, Vector3.zero);
            TenantToggle Com = Toggle.GetComponentInChildren<TenantToggle>();
            Com.ChangeTenant(Tenant);
        }
        // The grid is repositioned only after every toggle is added, and PostParty is initialized
        // last so it sees the full list.
        Slider.GetComponent<UIGrid>().Reposition();
        popup.GetComponent<PostParty>().Init(this);
    }

    //Called by the Yes/No buttons
    public void IsParty(bool IsPost, bool isOpt1)
    {
        // IsPost is true when the invitation was accepted; isOpt1 chooses option1, otherwise
        // option2 is used.
        postParty = IsPost;
        OneChecked = isOpt1;
    } 

	/// <summary>
	/// Progress to next set of checks by incrementing current event
	/// Also resets the variables
	/// if post party event happens start that call
	/// </summary>
	private void ClearPartyState()
	{
		EventOption partyOption = new EventOption();
		// This stays false for social events, which makes StartParty look in socPrefabs instead of
		// partyPrefabs.
		bool IsParty = false;
		if (mState == viewStates.PartyEvent)
		{
			if (postParty) {
				if (OneChecked) {
					currentEvent.AddPostParty (option1);
					partyOption = option1;
				} else {
					currentEvent.AddPostParty (option2);
					partyOption = option2;
				}
				IsParty = true;
				mCalScript.ForceEventCheck ();
            }
		}
		else if (mState == viewStates.SocialEvent && postParty) {
			{
				if (OneChecked) {
					currentEvent.AddPostSocial (option1);
					partyOption = option1;
				} else {
					currentEvent.AddPostSocial (option2);
					partyOption = option2;
				}
				mCalScript.ForceEventCheck ();
            }
		}
		if (postParty) {
			party = IsParty;
			StartParty (partyOption, IsParty);
		} else {
            // kills NGUI and reloads beam NGUI
            mInterface.CreateNGUI();

			// decreases happiness if declined event
			if (mState == viewStates.PartyEvent)
			{
				mRosterScript.UpdateTenantHappiness(declinePartyHappiness);
			}
			else
			{
				mRosterScript.UpdateTenantHappiness(declineSocialHappiness);
			}
		}
    }

	/// <summary>
	/// Actively starts party after clear state does its checks
	/// </summary>
	void StartParty(EventOption optionChoice, bool isParty)
	{
		// Happiness changes before the prefab lookup, so it still applies when no prefab name
		// matches.
		mRosterScript.UpdateTenantHappiness(optionChoice.HappinessChange);
		Transform partyPopup = transform;
		//If there are parties, go through list and instantiate the proper one
		if (partyPrefabs.Length > 0 && isParty) {
			foreach (Transform partyObj in partyPrefabs) {
				// Prefabs are matched by exact name against the option's Name; the first match
				// wins.
				if (partyObj.name == optionChoice.Name) {
					partyPopup = partyObj;
					break;
				}
			}
		}
		if (socPrefabs.Length > 0 && !isParty) {
			foreach (Transform socObj in socPrefabs) {
				if (socObj.name == optionChoice.Name) {
					partyPopup = socObj;
					break;
				}
			}
		}	
		
		// partyPopup still being this transform means no prefab matched. The trash coroutine below
		// starts either way.
		if (transform != partyPopup) {

            mInterface.KillNGUI();
            mState = viewStates.None;

			Transform instantParty = Instantiate(partyPopup) as Transform;
			Transform myPanel = GameObject.FindGameObjectWithTag("Panel").transform;
			instantParty.parent = myPanel;
			instantParty.localScale = partyPopup.localScale;
			instantParty.localPosition = partyPopup.localPosition;
			if (isParty) {
				mainInterface.audioManager.PlayPartySound ();
			} else {
				mainInterface.audioManager.PlaySocialSound ();
			}
			// Tenant generation runs only when a party or social prefab was actually spawned.
			GenerateNewTenants(optionChoice, isParty);
			mRosterScript.GeneratePartyTenants();
		}
		else{
			Debug.LogWarning("Didn't name the shit properly");
		}
        // spawns trash dependent on how many attended
        StartCoroutine("SpawnTrashForParty");
	}
    /// <summary>
    ///  Spawns x amount of trash after party based on time of exit.
    /// </summary>
    IEnumerator SpawnTrashForParty()
    {
        // The integer overload of Random.Range excludes the max, so this gives 2 to 4 pieces.
        numberOfTrashSpawnAfterParty = UnityEngine.Random.Range(2, 5);
        for (int i = 0; i < numberOfTrashSpawnAfterParty; i++)
        {
            trashRef.PlaceRandomTrashObject(1);
			// The pieces are spread over about 8 seconds, and the first one spawns immediately.
			// With 4 pieces there is a 2 second wait after each one.
			yield return new WaitForSeconds(8f / numberOfTrashSpawnAfterParty);
        }
    }
	/// <summary>
	/// Generates party tenants.
	/// </summary>
	/// <returns>The tenants.</returns>
	IEnumerator PartyTenants(EventOption opt)
	{
		yield return new WaitForSeconds(0f);
		mRosterScript.GeneratePartyTenants();
	}

	/// <summary>
	/// Generates tenants depending on the type of party you host
	/// </summary>
	private void GenerateNewTenants(EventOption optionChoice, bool isParty)
	{
        //Sets up the number of slots of tenants types that can be shown depending on the tier for both Party and Social
		switch (optionChoice.Tier){
		case TierType.low:
            if (isParty) {
				// Recreating both arrays discards earlier candidates and resets every tenantState
				// to false.
				potentialTenants = new tenant [5];
				tenantState = new bool[5];
                mInterface.bInterface.GeneratePotentialTenants(1, 5);
			} else {
				potentialTenants = new tenant [2];
				tenantState = new bool[2];
                mInterface.bInterface.GeneratePotentialTenants(1, 2);

            }
			break;
		case TierType.med:  
			if (isParty) {
				potentialTenants = new tenant [6];
				tenantState = new bool[6];
                mInterface.bInterface.GeneratePotentialTenants(2, 6);
            } else {

				potentialTenants = new tenant [3];
				tenantState = new bool[3];
                mInterface.bInterface.GeneratePotentialTenants(1, 3);
            }
			break;
		case TierType.high:
			if (isParty) {
				potentialTenants = new tenant [7];
				tenantState = new bool[7];
                mInterface.bInterface.GeneratePotentialTenants(3, 7);
            } else {
				potentialTenants = new tenant [4];
				tenantState = new bool[4];
                mInterface.bInterface.GeneratePotentialTenants(1, 4);
            }

			break;
		}
	}

    /// <summary>
    /// Sets the current state of the event as active
    /// </summary>
    public void PopupActive()
    {
        isActive = true;
    }

    public void ClearTextures() {
        // During the tutorial the calendar stays paused here, so the tutorial decides when time
        // resumes.
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            mCalScript.Unpause(this);
        }
		switch (mState) {
		case viewStates.SocialEvent:
			// paser attended tenants
			ClearPartyState();
			break;
		case viewStates.PartyEvent:
            // paser attended tenants
			ClearPartyState();
			break;
		case viewStates.BillDueEvent:
			//Nothing for now
			break;
		case viewStates.PostEvent:
			mInterface.CreateNGUI ();
			break;
		case viewStates.NewBillEvent:
			//Nothing for now
			break;
		case viewStates.CollectRentEvent:
			mInterface.CreateNGUI ();
			break;
		default:
			break;
		}
			// The state is always reset, whichever case ran.
			mProgState = progressionStates.First;
			mState = viewStates.None;
			isActive = false;
			texturesInit = false;
    }

	/// <summary>
	/// Processes colleciton of the rent.
	/// </summary>
	public void CollectRent()
	{
		mCalScript.Pause (this);
		mInterface.KillNGUI(true);

		roster rScript = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<roster>();
		Transform panel = GameObject.FindGameObjectWithTag("Panel").transform;

		float rentAmount = rScript.CollectRent(this);
		mRentAmount = rentAmount;
		Transform tempPopup = Instantiate(rentPopup) as Transform;

		tempPopup.parent = panel;
		tempPopup.localScale = rentPopup.localScale;
		tempPopup.localPosition = Vector3.zero;

		// The popup prefab needs at least three ChangeLabel children, in hierarchy order: amount,
		// total tenants, paying tenants.
		ChangeLabel[] popupLabels = tempPopup.GetComponentsInChildren<ChangeLabel>();

		int tenantCount = rScript.tenants.Count;
		int lateTenantCount = lateTenants.Count;
		// For example, 6 tenants with 2 late gives 4 paying.
		int payingTenants = tenantCount - lateTenantCount;
		popupLabels[0].ChangeText(rentAmount.ToString());
		popupLabels[1].ChangeText(tenantCount.ToString());
		popupLabels[2].ChangeText(payingTenants.ToString());

		manager.AddRentPaid (rentAmount);

		// Cleared only after counting, so each collection starts with an empty late list.
		lateTenants.Clear();
		mState = viewStates.None;
	}
}
