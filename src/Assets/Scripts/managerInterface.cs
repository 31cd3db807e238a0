using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The manager tabs for the game. Handles information and data for all the management screens in the game. Starts on main.cs after
/// pause() is called. 
/// 
/// </summary>
[SerializeAll]
public class managerInterface : MonoBehaviour
{
	[DoNotSerialize]
	public mainInterface mainRef;			// used to cache main script
	[DoNotSerialize]
	private static managerInterface mInst; //singleton
	[DoNotSerialize]
    private EventInterface mEventInterface; //singleton
	[DoNotSerialize]
    private roster rosterRef;
	[DoNotSerialize]
	public tileDatabase tileData;					// used to cache tile script
	[DoNotSerialize]
	private buildingInterface buildingRef;	// used to cache building interface
	[DoNotSerialize]
	private bool isActive;					// is active to detect if this tab is displayed
	[DoNotSerialize]
	private PaymentType currentTransferFrom;		// holds the information the payment type. Used in payment popup
	[DoNotSerialize]
	private PaymentType currentTransferTo;	// holds the information the payment type. Used in payment popup

	[DoNotSerialize]
	private AccountChecked mToAccount;
	[DoNotSerialize]
	private AccountChecked mFromAccount;

	[DoNotSerialize]
	private bool texturesInit;				// determine whether textures have been initialize
	
	//State definitions
	[DoNotSerialize]
	private tabModes currentTab;			// enum to determine current state
	
	//variables to hold transform for in lineing
	[DoNotSerialize]
	public Transform[] helpButtons;
	[DoNotSerialize]
	public Transform[] detailButtons;
	[DoNotSerialize]
	public Transform MainManager;
	[DoNotSerialize]
	private Transform mainTrans;			// transform of tab
	
	[DoNotSerialize]
	public Transform finTab;				// reference to prefab of finance tab
	[DoNotSerialize]
	public Transform finTabFooter;			// reference to prefab of finance footer tab
	[DoNotSerialize]
	private List<UICheckbox> checkBoxes;	// list of check boxes found in the tabs
	[DoNotSerialize]
	private Transform finTabTrans;			// transform of fin tab
	[DoNotSerialize]
	private Transform finFooterTrans;		// transform of fin footer tab
	
	[DoNotSerialize]
	public Transform spendingButton;		// reference to prefab of spending button tab
	[DoNotSerialize]
	public Transform incomeButton;			// reference to prefab of income button tab
	[DoNotSerialize]
	public Transform budgetBar;				// reference to prefab of budget tab
	
	[DoNotSerialize]
	public Transform RosterFooter;			// reference to prefab of the roster footer tab
	[DoNotSerialize]
	public Transform TenentSlider;			// reference to prefab of the container that holds the tenent preferances
	[DoNotSerialize]
	public Transform TenentPref;			// reference to prefab of the tenent toggles spawned in the roster
	[DoNotSerialize]
	public Transform ScrollBar;				// reference to prefab of the scroll bar
	[DoNotSerialize]
	private Transform ScrollBarTrans;		// transform of the scroll bar container
	[DoNotSerialize]
	private Transform Slider;				// transform of the slider
	[DoNotSerialize]
	private Transform rosterFootTrans;		// transform of the rosters footer
	[DoNotSerialize]
	private GameObject MainBack1;			// transform of the background image
	[DoNotSerialize]
	private GameObject MainBack2;			// transform of the paper image
	[DoNotSerialize]
	private List<GameObject> rosterList = new List<GameObject>();				// keeps track of all tenent toggles
	[DoNotSerialize]
	public List<GUITexture> touchables = new List<GUITexture>();				// keeps track of all the buttons a user can touch
	[DoNotSerialize]
	private List<tenant> selectedTenants = new List<tenant>();				// keeps track of the tenants waiting to be evicted
	
	[DoNotSerialize]
	public Transform utilityRooms;			// reference to prefab of the utility rooms tab
	[DoNotSerialize]
	public Transform socialBar;				// reference to prefab of the social bar
	[DoNotSerialize]
	public Transform happinessBarNGUI;		// reference to prefab of the happiness bar
	[DoNotSerialize]
	public Transform tenantsBar;			// reference to prefab of the tenants bar
	[DoNotSerialize]
	public Transform occupiedBedsBar;		// reference to prefab of the occupied beds
	
	[DoNotSerialize]
	public Transform utilityPrefabs;		// reference to prefab of the prefab dump for utilities
	[DoNotSerialize]
	public Transform utilityFooter;			// reference to prefab of the utility footer tab
	[DoNotSerialize]
	private Transform utilityMain;			// transform of the utility tab
	
	[DoNotSerialize]
	public Transform overdraftPopup;		// reference to prefab of the overdraft popup
	
	[DoNotSerialize]
	public Transform credIncrease;			// reference to prefab of the credit bonus popup
	[DoNotSerialize]
	public Transform credIncreaseOther;		// reference to prefab of the credit bonus popup without more available credit
	[DoNotSerialize]
	public Transform credDecrease;			// reference to prefab of the credit decrease popup
	[DoNotSerialize]
	private Transform panel;					// transform of the main panel
	
	[DoNotSerialize]
	public Transform creditOver;				// reference to prefab of the overlimit popup
	
	[DoNotSerialize]
	public Transform utilPop;				// reference to prefab of the full popup for utilities
	[DoNotSerialize]
	public Transform credPop;				// reference to prefab of the full popup for credit
	[DoNotSerialize]
	public Transform loanPop;				// reference to prefab of the fulll popup for loan
	[DoNotSerialize]
	private Transform paymentPopup;			// holds transform of the payment popup
	
	[DoNotSerialize]
	public Transform missLoan;				// reference to prefab of the miss a payment twice popup
	[DoNotSerialize]
	public Transform latefee;				// reference to prefab of the late fee popup
	
	[DoNotSerialize]
	public AudioClip utilitySoundPay;		// reference to prefab of the payment noise for the utilities
	[DoNotSerialize]
	public AudioClip calcSound;				// reference to prefab of the calculator
	
	private gameDifficulty difficulty;		// holds the info for the current difficulty of the game

	//Room info variables
	public float houseBedroom;				// keeps track of a tenants bedroom total
	public float houseBedroomReq;			// keeps track of a tenants bedroom requirement
	public float houseBathroom;				// keeps track of a tenants bathroom total
	public float houseBathroomReq;			// keeps track of a tenants bathroom requirement
	public float houseKitchen;				// keeps track of a tenants kitchen total
	public float houseKitchenReq;			// keeps track of a tenants kitchen requirement
	public float houseLaundry;				// keeps track of a tenants laundry total
	public float houseLaundryReq;			// keeps track of a tenants laundry requirement
	public float houseSocialPremium;		// keeps track of a tenants premium social space total
	public float houseSocialRegular;		// keeps track of a tenants regular social space total
	public float houseSocialReq;			// keeps track of a tenants social space requirement
	public float houseHappiness;			// keeps track of a tenants happiness rating total
	public float houseGarage;				// keeps track of a tenants garage total
	public float houseGarageReq;			// keeps track of a tenants garage requirement

	//Finance variables
	private float savings;					// keeps track of how much money in savings
	private float savingsInterest;			// keeps track of the savings interst
	private float checking;					// keeps track of how much money in checking
	private float credit;					// keeps track of how much money in credit
	private float creditInterest;			// keeps track of the credit interest
	private float creditLimit;				// keeps track of how much credit available
	private float creditMinMonthlyPayment;	// keeps track of how much you have to pay monthly to avoid a credit pennalty
	private int creditScore;				// keeps track of the user's credit score
	private int paidBillsCounter;           // keeps track of how many bills there are
	private int totalbillspaid;				// keeps track of how many bills have been paid
	private float  monthlySavingsInterest;	// keeps track of the savings interest for the month

	private float totalSecDep;				// keeps track of how many security deposits were made
	private float totalSecDepReturned;		// keeps track of how many security deposits were returned
	private float monthlyOverdraft;			// keeps track of how much was paid in overdraft
	private float mortgage;					// keeps track of how much money was spent during a payment popup
	private float totalMortgage;			// keeps track of how much was spent during a payment popup for the whole game

	private float housePaid;				// keeps track of how much money was paid on buildings
	private float eventsPaid;				// keeps track of how much money was paid on events
	private float creditPaid;				// keeps track of how much money was paid on credit
	private float utilitiesPaid;			// keeps track of how much money was paid on utilities
	private float totalUtilitiesPaid;		// keeps track of how much utilities were paid. Used when a user doesn't pay all bills

	private float otherBills;				// keeps track of other bills incurred during the game
	private float totalSalary;				// keeps track of how much salary the user has earned. This is used when a cutscene pops up in the other spot in calendar 
	private float rentPaid;					// keeps track of how much rent has been paid
	private float startingBalance;			// keeps track of the starting balance at the beginning of the month
	private float endingBalance;			// keeps track of the ending balance at the beginning of the month
	private List<string> otherTab;			// keeps track of the other financial info to display to the user
	private List<string> otherFinanceInfo;	// keeps track of the other financial info for credit or loan
	
	private Bill[] billList;				// keeps track of the bill list
	private int billCnt;						// keep tracks of the bill count

	private float loan;						// keeps track of the loan amount
	private float loanInterest;				// keeps track of the loan interest
	private float minLoanPayment;			// keeps track of the mimumum loan payment
	public string eventText = string.Empty;
	public float salary = 2000;				// keeps track of how much the salary is a month
	private int numberOfTimesMortgageNotPaid;	// keeps track of how many times the user was not paid on time
	private int trashMoney;					// keeps track of how much money is trashed on broken buildings

	//Base bill values
	public float baseCableNetBill = 65;
	public float baseGasElectricBill = 100;
	public float baseWasteRecyclingBill = 20;
	public float baseWaterSewerBill = 50;

	public float incCableNetBill = 10;
	public float incGasElectricBill = 15;
	public float incWasteRecyclingBill = 7;
	public float incWaterSewerBill = 8;


	
	//Intially called on pause(), sends information to the manager interface to build. mRef = main's reference
	public void initialize(mainInterface main)
	{
		//Singleton
		if (mInst == null)
			mInst = this;
        panel = GameObject.FindGameObjectWithTag("Panel").transform;

		//Prefabs
		checkBoxes = new List<UICheckbox> ();
        mFromAccount = AccountChecked.None;
        mToAccount = AccountChecked.None;
        // This points at this object's transform until a real popup replaces it.
        paymentPopup = this.transform;

		//Enums
		currentTab = tabModes.summary;

		//Base class references
		mainRef = main;
        tileData = mainRef.TileData;
	    buildingRef = mainRef.bInterface;

		//Base References
		isActive = false;
		texturesInit = false;
		difficulty = gameDifficulty.medium;
		rosterRef = GetComponent<roster>();

		//HouseBills
		billCnt = 4;
		billList = new Bill[billCnt];
		Bill temp = new Bill();
		// billList slots are not in enum order. GasElectric is 0, WaterSewer is 1, CableNet is 2,
		// WasteRecycling is 3. The label tables in ChangeUtilityLabels, ChangeUtilityLabelsPopup
		// and ResetBills are written for this order, and the checkbox order in PayUtilityBills
		// must match it.
		temp.BillInit(BillType.CableNet, GetBillAmount(BillType.CableNet), 31);
		billList[2] = temp;
		temp = new Bill();
		temp.BillInit(BillType.GasElectric, GetBillAmount(BillType.GasElectric), 28);
		billList[0] = temp;
		temp = new Bill();
		temp.BillInit(BillType.WasteRecycling, GetBillAmount(BillType.WasteRecycling), 30);
		billList[3] = temp;
		temp = new Bill();
		temp.BillInit(BillType.WaterSewer, GetBillAmount(BillType.WaterSewer), 29);
		billList[1] = temp;

		otherTab = new List<string> ();
		otherFinanceInfo = new List<string> ();
		mortgage = 0;
		totalSalary = salary;
	}

	public float GetBillAmount(BillType billType)
	{
		float result = 0;
		switch(billType)
		{
		case BillType.CableNet:
			// Each bill is a base plus a per-tenant increment. For example, 3 tenants make
			// CableNet 65 + 10*3 = 95. With no tenants only the base is charged, and bill types
			// without a case return 0.
			result = baseCableNetBill + (incCableNetBill*rosterRef.GetNumberOfTenants);
			break;
		case BillType.GasElectric:
			result = baseGasElectricBill + (incGasElectricBill*rosterRef.GetNumberOfTenants);
			break;
		case BillType.WasteRecycling:
			result = baseWasteRecyclingBill + (incWasteRecyclingBill*rosterRef.GetNumberOfTenants);
			break;
		case BillType.WaterSewer:
			result = baseWaterSewerBill + (incWaterSewerBill*rosterRef.GetNumberOfTenants);
			break;
		}
		return result;
	}

	//Change states
	public void SetDifficulty(gameDifficulty d)
	{
		difficulty = d;
		switch(difficulty)
		{
		case gameDifficulty.easy: //easy
			savings = 2000;
			savingsInterest = 0.0100f;
			checking = 4000;
			credit = 0;
			creditInterest = 0.0750f;
			creditLimit = 1000;
			creditMinMonthlyPayment = 0;
			loan = 15000;
			loanInterest = 0.0325f;
			minLoanPayment = 438;
			creditScore = 750;
			break;
		case gameDifficulty.medium: //normal
			savings = 1000;
			savingsInterest = 0.0084f;
			checking = 3500;
			credit = 0;
			creditInterest = 0.0900f;
			creditLimit = 1000;
			creditMinMonthlyPayment = 0;
			loan = 20000;
			loanInterest = 0.0525f;
			minLoanPayment = 602;
			creditScore = 650;
			break;
		case gameDifficulty.hard: //hard
			savings = 1000;
			savingsInterest = 0.0050f;
			checking = 3000;
			credit = 0;
			creditInterest = 0.1500f;
			creditLimit = 1000;
			creditMinMonthlyPayment = 0;
			loan = 25000;
			loanInterest = 0.0725f;
			minLoanPayment = 775;
			creditScore = 550;
			break;
		}
		// The starting balance is checking plus savings. For example, medium gives 3500 + 1000 =
		// 4500.
		startingBalance = checking+savings;
	}
	
	public static managerInterface Instance()
    {    return mInst;    }

    public void SetEventInterface(EventInterface setting)
    {    mEventInterface = setting;    }

	[DoNotSerialize]
	public bool Active
	{
		get { return isActive; }
		set	{ isActive = value; }
	}

	public int GetTrashMoney()
	{
		return trashMoney;
	}

	public void IncTrashMoney(int amount)
	{
		trashMoney += amount;
	}

	public float GetCheckingBalance()
	{
		return checking;
	}

	public float GetCreditLimit()
	{
		return creditLimit;
	}

	public float GetCredit()
	{
		return credit;
	}

	public void AddEventCost(float amount)
	{
		eventsPaid += amount;
	}

	public void AddRentPaid(float amount)
	{
		rentPaid += amount;
		// Rent and deposits are recorded and also credited to checking. AddEventCost and
		// AddHousePaid only record.
		checking +=	amount;
	}

	public void AddHousePaid(float amount)
	{
		housePaid += amount;
	}

	public void AddSecDep(float amount)
	{
		totalSecDep += amount;
		checking += amount;
	}

	public void GetPaid(float amount)
	{
		checking += amount;
		mainRef.RefreshNGUI();
	}

	public float GetSaved()
	{
		return savings;
	}

	public float GetLoan()
	{
		return loan;
	}

	public void PayBill(int index)
	{
		billList[index].PayBill();
	}

	public bool BillPaid(int index)
	{
		return billList[index].isPaid();
	}

	public float GetBathroomRatio
	{
		// A requirement of 0 counts as fully met and returns 1, which also avoids dividing by
		// zero.
		get { if(houseBathroomReq == 0) { return 1;}  else return houseBathroom/houseBathroomReq;}
	}

	public float GetKitchenRatio
	{
		get { if(houseKitchenReq == 0) { return 1;}  else return houseKitchen/houseKitchenReq;}
	}

	public float GetLaundryRatio
	{
		get { if(houseLaundryReq == 0) { return 1;}  else return houseLaundry/houseLaundryReq;}
	}

	public float GetGarageRatio
	{
		get { if(houseGarageReq == 0) { return 1;}  else return houseGarage/houseGarageReq;}
	}

	public float GetSocialRatio
	{
		get { if(houseSocialReq == 0) { return 1;}  else return (houseSocialPremium+houseSocialRegular)/houseSocialReq;}
	}

	public float GetTotalSocial
	{
		get { return houseSocialRegular + houseSocialPremium;}
	}

	public int GetDifficulty()
	{
		return (int)difficulty;
	}

	void Update()
	{
		// The tab UI is built the first time the manager is active and torn down once it goes
		// inactive, returning to summary.
		if(isActive)
		{
			if(!texturesInit)
			{
				InitializeTabNGUI();
			}
		}
		else
		{
			if(texturesInit)
			{
				texturesInit = false;
				ClearAll();
				currentTab = tabModes.summary;
			}
		}
	}

	/**
	 * Initializes the tabs to be displayed
	 */
	void InitializeTabNGUI()
	{
		if(MainManager) {
			currentTab = tabModes.summary;
            HelpPopupDatabase.Instance().Create("Manage");

            // Instantiate the main manage prefab
            mainTrans = this.transform;
            CreateNGUI(ref mainTrans, MainManager, Vector3.forward*90);
			texturesInit = true;

            // Only the first two children of the manager prefab are searched for the background
            // objects.
            for (int iChild = 0; iChild < 2; iChild++)
            {
                GameObject child = mainTrans.GetChild(iChild).gameObject;

                if (child.name == "ManBack1")
                    MainBack1 = child;

                if(child.name == "ManBack2")
                    MainBack2 = child;

            }
			InitializeTabState();
		}
	}

   
    /**
     * Initializes state of tab to currentTab
     */
    void InitializeTabState()
	{
		MainBack1.gameObject.SetActiveRecursively(true);
		switch(currentTab)
		{
		case tabModes.finance: 
			InitializeStateFinance();
			break;
		case tabModes.monthly:
			InitializeStateMonthly();
			break;
		case tabModes.roster:
			// The roster tab hides the first background, and every other tab shows it again.
			MainBack1.gameObject.SetActiveRecursively(false);
			InitializeStateRoster();
			break;
		case tabModes.summary:
			InitializeStateSummary();
			break;
		case tabModes.utility:
			InitializeStateUtility();
			break;
		}
		mainRef.CreateManage(false);
	}
	/**
	 * Initialize State for monthly in tabs
	 */
	void InitializeStateMonthly()
	{
		float Spending = 0;
		float Earning = 0;

		CalculateBudget();

		if(spendingButton)
		{
			Transform popup = this.transform;
			Vector3 pos = spendingButton.localPosition;

			CreateNGUI(ref popup, spendingButton, pos);

			// These five values are read back in this order by ChangeSecondaryLabel.
			otherTab.Add (totalMortgage.ToString());
			otherTab.Add ((int)creditMinMonthlyPayment+"");
			otherTab.Add (monthlyOverdraft.ToString());
			otherTab.Add(totalSecDepReturned.ToString());
			otherTab.Add ((int)otherBills+"");
			
			// Spending and Earning stay 0 when their prefab is missing, and endingBalance then
			// leaves that side out.
			Spending = utilitiesPaid+ housePaid + eventsPaid + otherBills;
			List<string> strs = new List<string> ();
			strs.Add (housePaid.ToString());
			strs.Add (eventsPaid.ToString());
			strs.Add (utilitiesPaid.ToString());
			strs.Add ((int)otherBills+"");
			strs.Add ((int)Spending+"");
			
			ChangeLabel[] labels = popup.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			// Labels are filled in child order, so each prefab needs no more labels than there are
			// strings.
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]);
				count++;
			}
		}

		if(incomeButton)
		{
			Transform pop = this.transform;
			Vector3 pos = incomeButton.localPosition;
			CreateNGUI(ref pop, incomeButton, pos);
			Earning = rentPaid +	monthlySavingsInterest+ totalSalary+totalSecDep;

			List<string> strs = new List<string> ();
			strs.Add (rentPaid.ToString());
			strs.Add ((int)monthlySavingsInterest+"");
			strs.Add (totalSecDep.ToString());
			strs.Add ((trashMoney + totalSalary).ToString());
			strs.Add ((int)Earning+"");
			
			ChangeLabel[] labels = pop.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]);
				count++;
			}
		}

		if(budgetBar)
		{
			Transform popup = this.transform;
			Vector3 pos = budgetBar.localPosition;
			CreateNGUI(ref popup, budgetBar, pos);
			endingBalance = startingBalance - Spending + Earning;

			List<string> strs = new List<string> ();
			strs.Add ((int) endingBalance + "");
			strs.Add ((int) startingBalance + "");
			ChangeLabel[] labels = popup.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]);
				count++;
			}
		}
	}
	/**
	 * Initialize State for Roster in tabs
	 */
	void InitializeStateRoster()
	{
		// create footer
		if(RosterFooter)
		{ 
			rosterFootTrans = this.transform;
			CreateNGUI(ref rosterFootTrans, RosterFooter, RosterFooter.localPosition);
		}
		// create slider
		if(TenentSlider)
		{
			// Slider must exist before TenantSpawn parents the toggles to it.
			Slider = this.transform;
			CreateNGUI(ref Slider, TenentSlider, Vector3.zero);
		}
		//spawn tenets
		UIDragPanelContents d = MainBack2.AddComponent<UIDragPanelContents>();
		d.draggablePanel = Slider.GetComponent<UIDraggablePanel>();

		TenantSpawn();
	}
	/**
	 * Spawns a new tenant in the roster, run when new tenant is found
	 */
	public void TenantSpawn()
	{
		foreach(tenant te in rosterRef.tenants)
		{
			Transform temp = this.transform;
			CreateNGUI(ref temp,Slider, TenentPref, Vector3.zero);
			TenantToggle tog = temp.GetComponent<TenantToggle>();
			tog.ChangeTenant(te);
        }
		// The grid is re-laid out after all the toggles are added.
		Slider.GetComponent<UIGrid>().Reposition();
	}
	/**
	 * Initialize State for Summary in tabs
	 */
	void InitializeStateSummary()
	{
		UpdateHouseValues();
		List<string> strs = new List<string> ();
		if(utilityRooms)
		{
			Transform popup = this.transform;
			CreateNGUI(ref popup, utilityRooms, utilityRooms.localPosition);
			// The label order is bath req, kitchen req, bath, kitchen, laundry, laundry req,
			// garage, garage req. The red-colour index checks below depend on this order.
			strs.Add (houseBathroomReq+"");
			strs.Add (houseKitchenReq+"");
			strs.Add (houseBathroom+"");
			strs.Add (houseKitchen+"");
			strs.Add (houseLaundry+"");
			strs.Add (houseLaundryReq+"");
			strs.Add (houseGarage+"");
			strs.Add (houseGarageReq+"");
			
			bool isLowBath = GetBathroomRatio < 1f;
			bool isLowKit = GetKitchenRatio < 1f;
			bool isLowLaund = GetLaundryRatio < 1f;
			bool isLowGar = GetGarageRatio < 1f;
			
			//sets coloring for red or black
			ChangeLabel[] labels = popup.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]);
				label.ChangeColor(Color.black);
				if(isLowBath)
				{
					if(count==0 || count==2)
					{
						label.ChangeColor (Color.red);
					}
				}
				
				if(isLowKit)
				{
					if(count==1 || count==3)
					{
						label.ChangeColor (Color.red);
					}
				}
				
				if(isLowLaund)
				{
					if(count==4 || count==5)
					{
						label.ChangeColor (Color.red);
					}
				}
				
				if(isLowGar)
				{
					// Indexes 6 and 7 are the garage pair.
					if(count > 5)
					{
						label.ChangeColor (Color.red);
					}
				}
				count++;
			}
			strs.Clear ();
		}

		if(happinessBarNGUI)
		{
			Transform popup = this.transform;
			CreateNGUI(ref popup, happinessBarNGUI, happinessBarNGUI.localPosition);
			UICheckbox[] boxes = popup.GetComponentsInChildren<UICheckbox>();
			
			for(int q=0; q<4; q++)
			{
				boxes[q].SetEnable(false);
			}
			
			// The four ranges are exclusive, so exactly one box is ticked. The box index order is
			// not the order of the ranges. The prefab needs at least 4 UICheckboxes.
			if(houseHappiness <= 25)
			{
				boxes[1].isChecked = true;
			}
			
			if(houseHappiness > 25 && houseHappiness <= 50)
			{
				boxes[3].isChecked = true;
			}
			
			if(houseHappiness > 50 && houseHappiness <= 75)
			{
				boxes[2].isChecked = true;
			}
			
			if(houseHappiness > 75)
			{
				boxes[0].isChecked = true;
			}
			strs.Clear ();
		}
		
		if(tenantsBar)
		{
			Transform popup = this.transform;
			CreateNGUI(ref popup, tenantsBar, tenantsBar.localPosition);
			strs.Add (rosterRef.MaleResidents+"");
			strs.Add (rosterRef.FemaleResidents+"");
			ChangeLabel[] labels = popup.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]);
				count++;
			}
			strs.Clear ();
		}
		
		if(occupiedBedsBar)
		{
			Transform popup = this.transform;
			CreateNGUI(ref popup, occupiedBedsBar, occupiedBedsBar.localPosition);
		}
		
		if(socialBar)
		{
			Transform popup = this.transform;
			CreateNGUI(ref popup, socialBar, socialBar.localPosition);
			float tempReq = 0;
			if(houseSocialReq>0)
			{
				tempReq = (houseSocialPremium + houseSocialRegular)/104;
			}
			int beds1Star = 0;
			int beds2Star = 0;
			int beds3Star = 0;
			int free1Star = 0;
			int free2Star = 0;
			int free3Star = 0;
			
			foreach (Bedroom bed in buildingRef.bedroomsOwned)
			{
				switch(bed.StarValue)
				{
				case 1:
					beds1Star++;
					if(bed.CurrentRoomState == RoomState.NotOccupied)
					{
						free1Star++;
					}
					break;
				case 2:
					beds2Star++;
					if(bed.CurrentRoomState == RoomState.NotOccupied)
					{
						free2Star++;
					}
					break;
				case 3:
					beds3Star++;
					if(bed.CurrentRoomState == RoomState.NotOccupied)
					{
						free3Star++;
					}
					break;
				}
			}
			
			// The order is 2-star, 3-star, 1-star, then social total, each star entry shown as
			// "free/owned". This must match the prefab's label order.
			strs.Add (free2Star + "/" + beds2Star);
			
			strs.Add (free3Star + "/" + beds3Star);
			
			strs.Add (free1Star+ "/" + beds1Star);
			
			strs.Add(((int)houseSocialRegular + houseSocialPremium) +"");
			ChangeLabel[] labels = popup.gameObject.GetComponentsInChildren<ChangeLabel> ();
			int count=0;
			foreach(ChangeLabel label in labels)
			{
				label.ChangeText (strs[count]+"");
				count++;
			}
			strs.Clear ();
		}
	}
	/**
	 * Initialize State for Utility Room in tabs
	 */
	void InitializeStateUtility()
	{
        HelpPopupDatabase.Instance().Create("Pay");
		if(utilityPrefabs)
		{
			utilityMain = this.transform;
			Vector3 pos = utilityPrefabs.localPosition;
			CreateNGUI(ref utilityMain, utilityPrefabs, pos);

			ChangeUtilityLabels();
		}
		
		if(utilityFooter)
		{
			Transform footer = this.transform;
			CreateNGUI(ref footer, utilityFooter, utilityFooter.localPosition);
			
			ChangeLabel label = footer.GetComponentInChildren<ChangeLabel>();
		}
	}

	public void ChangeUtilityLabels()
	{
		ChangeLabel[] labels = utilityMain.GetComponentsInChildren<ChangeLabel> ();
		
		List<string> strs = new List<string> ();
		// strs ends up holding pairs per slot. Even entries hold the amount, or "Paid", and odd
		// entries hold the state. For example, strs[0] and strs[1] belong to GasElectric.
		for(int i=0; i < 4;i++)
		{
			if(!billList[i].isPaid())
			{
				strs.Add (billList[i].GetAmountDue()+"");
			}
			else
			{
				strs.Add ("Paid");
			}
			strs.Add (billList[i].currentstate+"");
		}
		
		// Every label first gets the utility due date. The indexed writes below then overwrite the
		// amount and state labels, so this loop must stay first. The prefab needs at least 12
		// ChangeLabels.
		foreach(ChangeLabel label in labels)
		{
		    label.ChangeText(mainRef.calendarScript.GetUtilDue());
		}
		
		labels [10].ChangeText (strs [0]);
		labels [9].ChangeText (strs [2]);
		
		labels [6].ChangeText (strs [4]);
		labels [4].ChangeText (strs [6]);
		
		labels [11].ChangeText (strs [1]);
		labels [7].ChangeText (strs [3]);
		
		labels [5].ChangeText (strs [5]);
		labels [3].ChangeText (strs [7]);
		
	}
	
	public void PayUtilityBills(bool isDebit, List<UICheckbox> boxes)
	{
		checkBoxes = boxes;
		float total = 0;
		bool paid = false;
		bool sound = false;
		for(int i=0; i < 4; i++)
		{
			// An unchecked box marks a bill chosen for payment. Box i pays billList[i], so the
			// checkbox order must follow the slot order.
			if(!checkBoxes[i].isChecked)
			{
				total += billList[i].GetAmountDue();
				if(total > 0)
				{
					sound = true;
				}
			}
		}

		if(isDebit)
		{
			// Payment is all or nothing. Debit needs checking to cover the whole total, and credit
			// must stay within creditLimit. Otherwise nothing is paid and the boxes are left as
			// they were.
			if(checking-total>=0)
			{
				checking-=total;
				paid = true;
			}
		}
		else
		{
			if(credit+total<=creditLimit)
			{
				credit+=total;
				paid = true;
			}
		}

		if(paid)
		{
			totalUtilitiesPaid += total;
			for(int i=0; i < 4; i++)
			{
				if(!checkBoxes[i].isChecked)
				{
					billList[i].PayBill();
				    checkBoxes[i].SetEnable(false);
				}
				// After payment every box is checked, so a second press adds nothing.
				checkBoxes[i].isChecked = true;
			}

			ChangeUtilityLabelsPopup();
			if(sound && utilitySoundPay)
			{
				GetComponent<AudioSource>().PlayOneShot(utilitySoundPay);
			}
		}
	}

	private void ChangeUtilityLabelsPopup()
	{
		ChangeLabel[] labels = paymentPopup.GetComponentsInChildren<ChangeLabel> ();
		// The popup lists the bills in reverse slot order. Slot 0 writes its state before its
		// amount, so its label pair is swapped compared with the others.
		labels[0].ChangeText (billList[3].GetAmountDue()+"");
		labels[1].ChangeText (billList[3].currentstate+"");
		
		labels[2].ChangeText (billList[2].GetAmountDue()+"");
		labels[3].ChangeText (billList[2].currentstate+"");
		
		labels[4].ChangeText (billList[1].GetAmountDue()+"");
		labels[5].ChangeText (billList[1].currentstate+"");
		
		labels[6].ChangeText (billList[0].currentstate+"");
		labels[7].ChangeText (billList[0].GetAmountDue()+"");

		mainRef.RefreshNGUI ();
	}

	public void ChangeUtilityLabelsPopup(Transform pop)
	{
		paymentPopup = pop;
		ChangeUtilityLabelsPopup ();
	}

	public void PayUp(bool isDebit, List<UICheckbox> boxes, BillType type)
	{
		switch(type)
		{
		case BillType.CableNet:
			PayUtilityBills(isDebit, boxes);
			break;
		case BillType.CreditCard:

			break;
		case BillType.HouseLoan:
			break;
		}
	}
	
	void InitializeStateFinance()
	{
		// The credit minimum is 2.5% of the balance. For example, 400 owed gives 10. UpdateBills
		// recomputes it the same way.
		creditMinMonthlyPayment = credit*.025f;
		HelpPopupDatabase.Instance().Create("Transfer");
		if(finTab)
		{
			finTabTrans = this.transform;
			CreateNGUI(ref finTabTrans, finTab, finTab.localPosition);
			UpdateNGUIFinance();
		}
		
		if(finTabFooter)
		{
			finFooterTrans = this.transform;
			CreateNGUI(ref finFooterTrans, finTabFooter, finTabFooter.localPosition);
			ChangeLabel label = finFooterTrans.GetComponentInChildren<ChangeLabel>();
			label.ChangeText (creditScore+"");
		}

		CreateNGUIFinance();
	}

	void UpdateNGUIFinance()
	{
		ChangeLabel[] labels = finTabTrans.gameObject.GetComponentsInChildren<ChangeLabel>();
		int count = 0;
		
		List<string> str = new List<string>();
		
		// The list must have one entry per label in the finance prefab, in this order.
		str.Add (mainRef.calendarScript.GetMorgDue());						//morgage due
		str.Add ((int)savings+"");											//savings balance

		str.Add (mainRef.calendarScript.GetCredDue ());						//credit card due


		str.Add ((int)checking+"");											//checking balance
		str.Add ((int)totalMortgage+"");									//mortgage balance
		str.Add ((int)loan+"");												//loan balance

		str.Add ((int)credit+"");											///credit balance

		str.Add ((int)creditMinMonthlyPayment+"");							//min mounthly payment for credit
		
		foreach(ChangeLabel label in labels)
		{
			label.ChangeText (str[count]);
			count++;
		}
	}

	void CreateNGUIFinance()
	{
		// create hbar number buttons
		for(int i=0; i < 4; i ++)
		{
			// helpButtons needs at least 5 entries, 4 here plus the extra one below. detailButtons
			// needs at least 2.
			Transform helpButton = (Transform) Instantiate(helpButtons[i]);		//helpbuttons
			helpButton.parent = panel;
			helpButton.localScale = helpButtons[i].localScale;
			helpButton.localPosition = helpButtons[i].localPosition;
			if(i < 2)
			{
				Transform detailButton = (Transform) Instantiate(detailButtons[i]);	//detailbuttons
				detailButton.parent = panel;
				detailButton.localScale = detailButtons[i].localScale;
				detailButton.localPosition = detailButtons[i].localPosition;
			}
		}
		
		Transform otherHelpButton = (Transform) Instantiate(helpButtons[4]);				//other helpbuttons
		otherHelpButton.parent = panel;
		otherHelpButton.localScale = helpButtons[4].localScale;
		otherHelpButton.localPosition = helpButtons[4].localPosition;
	}
	
	/**
	 * Clears the state of a tab
	 * Clears list of check boxes
	 * Clears NGUI from current tab
	 */
	void ClearTabState()
	{
		otherTab.Clear ();
		checkBoxes.Clear();
		ClearNGUI();
	}

	/**
	 * Used to pass a selected tenant that needs to be removed to the manager script so it can be called later.
	 * Needed so when the animation is done, we can evictTenants()
	 */
	public void AddTenantToBeRemoved(tenant t)
	{
		selectedTenants.Add (t);
	}

	/**
	 * Used when a user clicks on the PickUp icon for a Tenant in the roster list. 
	 */
	public void evictSingleTenant(tenant t)
	{
		selectedTenants.Add (t);
		evictTenants ();
	}

	/**
	 * evicts the tenants whom were selected in the roster page, and for each one it removes the 
	 * bedroom from the no longer occupied room and returns it to available beds.
	 * Also destroys the unity object so it is no longer in the scene.
	 */
	public void evictTenants()
	{
		
		bool tenantsLeft=false;
		
		foreach(tenant t in selectedTenants)
		{
			tenantsLeft = true;
			t.ResetHappiness();
			mainRef.bInterface.giveBackBedroom(t.roomValueChosen,t);
			// This placeholder is named so that GameObject.Find can destroy it later. If a roster
			// entry's picName matches the tenant, temp points to that entry and the entry is
			// removed instead.
			GameObject temp = new GameObject();
			temp.name = "blankObjectToDestroy";
			
			//get list that contains all the tenants
			foreach(GameObject child in rosterList)
			{
				//select only the tenant that needs to be destroyed
				if(t.GetName()==child.transform.Find("picName").GetComponent<GUIText>().text)
				{
					temp = child;
				}
			}
			
			//need to remove all children in list too
			rosterList.Remove(temp);
			foreach(Transform c in temp.transform)
			{
				if(c.GetComponent<GUITexture>() != null)
				{
					touchables.Remove(c.GetComponent<GUITexture>());
				}
			}
			
			//standard remove
			touchables.Remove(temp.GetComponent<GUITexture>());
			Destroy(temp.gameObject);
			
			//need to destroy children objects first
			Destroy(GameObject.Find ("blankObjectToDestroy").gameObject);
			if(t.HasPaidRent())
			{
				// The refunded deposit comes out of checking first, and any shortfall comes out of
				// savings, with both floored at 0. For example, checking 100 and a deposit of 300
				// leave checking at 0 and take 200 from savings.
				totalSecDepReturned+=rosterRef.SecurityDeposit;
				checking -= rosterRef.SecurityDeposit;
				if(checking <= 0)
				{
					float overage = checking;
					checking = 0;
					savings += overage;
					if(savings <= 0)
					{
						savings =0;
					}
				}
			}
			rosterRef.RemoveTenant(t);
		}
		

		if(tenantsLeft)
		{
			StartCoroutine(StatStoring.SaveMetrics("Tenant Left", 1, 2));
		}
		
		if(selectedTenants.Count > 0)
		{
			if(currentTab == tabModes.roster)
			{
				ClearTabState();
				InitializeStateRoster();
			}
		}
		// Tenants queued through AddTenantToBeRemoved stay in the list until this point, so every
		// queued tenant is evicted together.
		selectedTenants.Clear();
	}

	/**
	 * Processes overdraft fees and removes from checking account
	 * Also spawns a overdraft popup
	 */
	void Overdraft()
	{
		Debug.Log("OVERDRAFT!!! KEEP TRACK OF YOUR $$$$$");
		// The fee is a flat 30, and checking is floored at 0 once it falls below 1.
		monthlyOverdraft+=30;
		checking-=30;
		if(checking<1)
		{
			checking = 0;
		}
		if(overdraftPopup)
		{
			Transform pop = (Transform) Instantiate(overdraftPopup);
			pop.parent = panel;
			pop.localPosition = overdraftPopup.localPosition;
			pop.localScale = overdraftPopup.localScale;

			mainRef.calendarScript.Pause(this);
		}

		mainRef.RefreshNGUI ();
	}

	/**
	 * Subtracts funds from given Account
	 */
	public bool SubtractFunds(PaymentType subtraction, float amount)
	{
		bool hasMoney = false;
		switch(subtraction)
		{
		case PaymentType.Savings:

			// When the balance is too low, only the flat overdraft fee is taken and the requested
			// amount is not deducted. The caller then gets false.
			if((savings-amount) < 0)
			{
				Overdraft();
			}
			else
			{
				savings-=amount;
				hasMoney = true;
			}
			break;
		case PaymentType.Debit:

			if((checking-amount) < 0)
			{
				Overdraft();
			}
			else
			{
				checking-=amount;
				hasMoney = true;
			}
			break;
		case PaymentType.Loan:
			// If a payment takes the loan below 1, the leftover amount is moved into checking. For
			// example, a balance of 50 paid with 80 leaves -30, so checking gains 30 and the loan
			// becomes 0.
			loan -=amount;
			hasMoney = true;
			if(loan<1)
			{
				if(subtraction == PaymentType.Savings)
				{
					savings -= loan;
					loan = 0;
				}
				else //full
				{
					checking -= loan;
					loan = 0;
					//Start WINNING
					mainRef.StartWinGame();
					minLoanPayment=0;
				}
			}
			break;
		case PaymentType.Credit:
			if((credit-amount)<=creditLimit)
			{
				credit-=amount;
				hasMoney = true;
			}
			else
			{
				Transform overpopup = this.transform;
				CreateNGUI(ref overpopup, creditOver, creditOver.localPosition);
				mainRef.calendarScript.Pause(this);
			}
			break;
		}
		return hasMoney;
	}

	/**
	 * Matches all of the value texts in the utility rooms with the current values
	 * calculates the total and the red text if needed
	 */
	public void UpdateHouseValues()
	{
		mainRef.RefreshNGUI ();
		// Totals and owned-room lists are reset before rebuilding, so calling this again never
		// counts a room twice.
		houseBedroom = houseBathroom = houseKitchen = houseLaundry = houseSocialRegular = houseSocialPremium = houseHappiness = houseBedroomReq = houseSocialReq = 0;
		houseGarage = 0;
		houseGarageReq = 0;
		buildingRef.socialRoomsOwned.Clear ();
		buildingRef.utilityRoomsOwned.Clear ();
		buildingRef.bedroomsOwned.Clear ();

		foreach(tile x in tileData.GetDatabase())
		{
			foreach(room r in x.Rooms)
			{
				if(r != null && r.RoomObject != null)
				{
					int val = buildingRef.GetRoomValue(r.RoomObject.name);
					int cost = buildingRef.GetRoomCost(r.RoomObject.name);
					// In a room name, character 1 gives the category and character 2 gives the
					// subtype. The casts below expect the room object to be the matching subclass.
					switch(r.RoomObject.name[1]) 	//index 0 is the board index so skip and grab type
					{
					case 'B':
						houseBedroom += val;
						
						Bedroom b = (Bedroom) r;
						b.StarValue = val;
						b.RoomCost = cost;
						buildingRef.bedroomsOwned.Add(b);
						
						break;
					case 'U':
						
						UtilityRoom u = (UtilityRoom) r;
						u.RoomCost = cost;
						u.UtilityValue = val;
						bool addValue = true;
						switch(r.RoomObject.name[2])
						{
						case '0':
							houseBathroom += val;
							u.CurrentRoomType = UtilRoomType.bathroom;
							break;
						case '1':
							houseKitchen += val;
							u.CurrentRoomType = UtilRoomType.kitchen;
							break;
						case '2':
							houseLaundry += val;
							u.CurrentRoomType = UtilRoomType.laundry;
							break;
						case '3':
							houseGarage += val;
							u.CurrentRoomType = UtilRoomType.garage;
							break;
						default:
							Debug.Log("Invalid utility room!");
							addValue = false;
							break;
						}
						if(addValue)
						{
							buildingRef.utilityRoomsOwned.Add(u);
						}
						break;
					case 'S':
						SocialRoom s = (SocialRoom) r;
						s.RoomCost = cost;
						s.SocialValue = val;
					
						
						// Only social subtype '8' counts as premium space, and every other subtype
						// counts as regular.
						if(r.RoomObject.name[2] == '8')
						{
							houseSocialPremium += val;
							s.CurrentRoomType = SocialRoomType.Premium;
						}
						else
						{
							houseSocialRegular += val;
							s.CurrentRoomType = SocialRoomType.Normal;
						}
						buildingRef.socialRoomsOwned.Add(s);
						break;
					default:
						Debug.Log("Invalid room name = " + r.RoomObject.name);
						break;
					}
				}
			}
		}
		
		foreach(tenant t in rosterRef.tenants)
		{
			houseHappiness += t.GetHappiness;
			houseBedroomReq += t.BedroomReq;
			houseSocialReq += t.SocialReq;
		}
		// One bathroom is needed per two tenants, rounded up. For example, 5 tenants give 2 + 1 =
		// 3.
		houseBathroomReq = (int)(rosterRef.tenants.Count * .5f) + rosterRef.tenants.Count % 2; //every 2 tenants 1 bath, still get 1 if residents is odd
		
		// Kitchens, laundry and garages need one per four tenants, rounded up. For example, 5
		// tenants give 1 + 1 = 2, and 8 tenants give 2 + 0 = 2.
		int mod = rosterRef.tenants.Count % 4;
		if(mod != 0)
		{
			mod = 1;
		}
		houseKitchenReq = (int)(rosterRef.tenants.Count * .25f) + mod;
		houseLaundryReq = (int)(rosterRef.tenants.Count * .25f) + mod;
		houseGarageReq = (int)(rosterRef.tenants.Count * .25f) + mod;
		// Happiness becomes the average per tenant. With no tenants it stays 0, which avoids
		// dividing by zero.
		if(rosterRef.tenants.Count > 0)
			houseHappiness /= rosterRef.tenants.Count;
	}
	
	/**
	 * returns an array containing the available counts of rooms
	 */
	public int[] GetBedrooms()
	{
		int[] numAvailRooms = new int[3];
		// Index 0 holds 1-star rooms, 1 holds 2-star, and 2 holds 3-star. A room counts only if it
		// is unoccupied and has no tenant assigned.
		foreach(Bedroom b in buildingRef.bedroomsOwned)
		{
			switch(b.StarValue)
			{
			case 1:
				if(b.CurrentRoomState == RoomState.NotOccupied && b.currentTen == null)
				{
					numAvailRooms[0]++;
				}
				break;
			case 2:
				if(b.CurrentRoomState == RoomState.NotOccupied && b.currentTen == null)
				{
					numAvailRooms[1]++;
				}
				break;
			case 3:
				if(b.CurrentRoomState == RoomState.NotOccupied && b.currentTen == null)
				{
					numAvailRooms[2]++;
				}
				break;
			}
		}
		return numAvailRooms;
	}

	/**
	 * Transfers the holder into the "get from value" in the calculator
	 */
	public void ChangeSecondaryLabel(GameObject label)
	{
		ChangeLabel[] getLabels = label.GetComponentsInChildren<ChangeLabel> ();
		int count = 0;
		if(currentTab == tabModes.finance)
		{
			// The kind of detail panel is told apart only by its label count: 5 for credit and 6
			// for loan.
			if(getLabels.Length == 5)//credit: 5 labels, loan: 6 labels
			{
				Debug.Log("Hit credit");
				CalculateFinanceDetails(true);
			}
			else
			{
				Debug.Log("Hit loan");
				CalculateFinanceDetails(false);
			}
			foreach(ChangeLabel temp in getLabels)
			{
				temp.ChangeText (otherFinanceInfo[count]+"");
				count ++;
			}
			// It is cleared after use so the next details panel starts from an empty list.
			otherFinanceInfo.Clear();
		}
		else
		{
			foreach(ChangeLabel temp in getLabels)
			{
				temp.ChangeText (otherTab[count]);
				count ++;
			}
		}

	}

	public void CalculateFinanceDetails(bool isCredit)
	{
		if(isCredit)
		{
			otherFinanceInfo.Add ((int)credit+"");
			otherFinanceInfo.Add ((creditInterest*100)+"%");
			otherFinanceInfo.Add ((creditLimit)+"");
			otherFinanceInfo.Add ((int)creditMinMonthlyPayment+"");
			otherFinanceInfo.Add (mainRef.calendarScript.GetCredDue ());
		}
		else
		{
			otherFinanceInfo.Add (loan+"");
			otherFinanceInfo.Add ((loanInterest*100)+"%");
			otherFinanceInfo.Add (minLoanPayment+"");
			otherFinanceInfo.Add (mainRef.calendarScript.GetMorgDue ());
			otherFinanceInfo.Add ("");
			otherFinanceInfo.Add (Calendar.Instance ().remainingMonths + "");

		}
	}

	/**
	 * Sets start and end balance
	 * Processes all interests from checking, savings, credit cards, and loans.
	 * calls salary() function which adds the current salary to the totalSale variable
	 */
	public void ResetMonth()
	{
		this.CalculateBudget ();
		float Earning = rentPaid +	monthlySavingsInterest		+ totalSalary+totalSecDep;
		float Spending = utilitiesPaid+ housePaid + eventsPaid + otherBills;
		endingBalance = startingBalance - Spending + Earning;

		// Savings grow by the monthly rate. For example, 1000 at 0.0084 becomes 1008.4.
		savings += savings * savingsInterest;

		// totalSalary builds up across months and is what the income tab shows.
		totalSalary+=salary;
	}
	/**
	 * Resets all bills if not paid and increments the paidBillsCounter meaning the bills were paid
	 * Also triggers check to see how a user's credit score should be affected based on paying bills
	 */
	public void ResetBills()
	{
		// Unpaid balances are penalised before this month's charges are added. Reversing the order
		// would make every bill look unpaid. For example, 95 left unpaid becomes 120, then 215
		// once a new 95 is added.
		bool missedPayment = false;
		foreach(Bill b in billList)
		{
			if(b.GetAmountDue() > 0)
			{
				b.currentstate = Bill.State.Off;
				b.AddAmount(25);
				// UpdateBills added 4 to both counters up front, so each unpaid bill takes one
				// back. CreditScoreCheck depends on this.
				this.paidBillsCounter--;
				missedPayment = true;
			}
		}
		if(missedPayment)
		{
			StartCoroutine(StatStoring.SaveMetrics("Missed Payment", 3, 2));
		}
		
		billList[2].AddAmount(GetBillAmount(BillType.CableNet));
		billList[0].AddAmount(GetBillAmount(BillType.GasElectric));
		billList[3].AddAmount(GetBillAmount(BillType.WasteRecycling));
		billList[1].AddAmount(GetBillAmount(BillType.WaterSewer));
		
		CreditScoreCheck ();
		mainRef.RefreshNGUI ();
	}

	/**
	 * Resets the loan based on interest every month, Adds interest to the account.
	 * Also checks to see if the loan was paid and if it is not a late fee popup will spawn.
	 * Also increment the paidMortgageCounter so you cannot be handed multiple pennalties
	 */
	public void ResetLoan()
	{
		// Interest is applied before the payment check, at one twelfth of the yearly rate. For
		// example, 20000 at 0.0525 adds 87.5 this month. A missed payment then adds a flat 30 on
		// top of the interest.
		loan = loan + (loan * loanInterest/12);
		// mortgage holds only what was paid since the last reset, so this compares this month's
		// payments against the minimum.
		if(mortgage < minLoanPayment)
		{
			SpawnLateFee ();
			loan+= 30;
			numberOfTimesMortgageNotPaid++;
			StartCoroutine(StatStoring.SaveMetrics("Missed Payment", 1, 2));
			// A missed payment pushes the remaining term out by one month, which offsets the
			// decrement made in UpdateBills.
			Calendar.Instance().remainingMonths ++;
			// The count builds up over the whole game and nothing in this class lowers it. The
			// second miss opens the warning popup and the third miss ends the game below.
			if(numberOfTimesMortgageNotPaid == 2)
			{
				Calendar.Instance().Pause(this);
				mainInterface.Instance().KillNGUI();
				CreateNGUI(ref paymentPopup, missLoan, missLoan.localPosition);
			}
		}
		else
		{
			paidBillsCounter++;
		}
		if(numberOfTimesMortgageNotPaid >= 3)
		{
			//losing condiiton
			mainRef.StartLoseGame();
		}
		
		mortgage = 0;
		CreditScoreCheck();
	}

	/**
	 * Resets the credit balance based on minimum monthly payment and credit interest. 
	 * Processes the late fee popup if not paid.
	 * Increments paidBillsCounter if paid.
	 */
	public void ResetCredit()
	{
		credit = credit + (credit*creditInterest/12);

		// The comparison uses the minimum truncated to whole dollars, as the labels do.
		if(creditPaid < (int)creditMinMonthlyPayment)
		{
			SpawnLateFee();
			credit+= 30;
			
			StartCoroutine(StatStoring.SaveMetrics("Missed Payment", 2, 2));
		}
		else
		{
			paidBillsCounter++;
		}
		// creditPaid only covers the current cycle.
		creditPaid = 0;
		CreditScoreCheck();
	}

	/**
	 * Checks credit score at the end of each month, 12 months is 1 year.
	 * checks all 4 bills to see if they have been paid.
	 * Increments or decrements credit score based on bills having been paid or not.
	 * If not paid, allowed credit limit is subtracted and score decrements.
	 * If paid, allowed credit limit is added and score increments.
	 * Credit score limits soft capped at 400-800.
	 */
	void CreditScoreCheck()
	{
		// Nothing happens until 12 bill events have been counted. totalbillspaid counts every bill
		// that came due, while paidBillsCounter counts the ones paid. They are equal only if none
		// were missed in the window.
		if(totalbillspaid >= 12)
		{
			if(totalbillspaid == paidBillsCounter)
			{
				creditScore+=5;
				// The limit rises in steps of 250 up to 2500. For example, 2400 goes to 2650, is
				// capped at 2500, and shows the popup that offers no more credit.
				creditLimit+=250;
				bool isMoreAMT = false;
				if(creditLimit > 2500)
				{
					creditLimit = 2500;
					isMoreAMT = true;
				}
				// The popup checks the score before the clamp below. A score already at 800
				// reaches 805 here, still skips the popup, and is then clamped back to 800.
				if(creditScore <= 800)
				{
					Calendar.Instance().Pause(this);
					Transform pop = this.transform;
					if(!isMoreAMT)
					{
						CreateNGUI(ref pop, credIncrease, credIncrease.localPosition);
					}
					else
					{
						CreateNGUI(ref pop, credIncreaseOther, credIncreaseOther.localPosition);
					}
				}
			}
			else
			{
				creditScore-=10;
				// The limit falls by 100 per failed window and never drops below 500.
				creditLimit-=100;
				if(creditLimit < 500)
				{
					creditLimit = 500;
				}
				if(creditScore >= 400)
				{
					Calendar.Instance().Pause(this);
					Transform pop = this.transform;
					CreateNGUI(ref pop, credDecrease, credDecrease.localPosition);
				}
			}

			// Both counters restart after every check, so each window of 12 bill events is judged
			// separately.
			creditScore = Mathf.Clamp(creditScore, 400, 800);
			totalbillspaid = 0;
			paidBillsCounter = 0;
		}
	}
	
	/**
	 * Clears all NGUI objects
	 * Clears other tab
	 */
	public void ClearAll()
	{
		// This removes all of the panel's children, while ClearNGUI clears only the manage tab.
		ClearNGUI clear = panel.gameObject.GetComponent<ClearNGUI>();
		clear.DeleteChildren(false, false);
		otherTab.Clear ();
	}

	/**
	 * Clears Management NGUI objects
	 * Clears Other Tab
	 */
	public void ClearNGUI()
	{
		ClearNGUI clear = panel.gameObject.GetComponent<ClearNGUI>();
		clear.ClearManageTab();
		otherTab.Clear ();
	}

	/**
	 * Instantiates an nugui objects into pefabs
	 */
	public void CreateNGUI(ref Transform item, Transform prefab, Vector3 position)
	{
		item = (Transform) Instantiate(prefab);
		item.parent = panel;
		item.localScale = prefab.localScale;
		item.localPosition = position;
	}

	public void CreateNGUI(ref Transform item, Transform parent, Transform prefab, Vector3 position)
	{
		item = (Transform) Instantiate(prefab);
		item.parent = parent;
		item.localScale = prefab.localScale;
		item.localPosition = position;
	}
	
	/**
	 * Calculates the total amount for each bill paid that month as well as the Monthly savings interest
	 */
	private void CalculateBudget()
	{
		utilitiesPaid = totalUtilitiesPaid;
		
		foreach(Bill b in billList)
		{
			// Paid amounts are each bill's total minus what is still due, added to payments
			// carried in totalUtilitiesPaid.
			utilitiesPaid += (b.GetBillTotal ()-b.GetAmountDue ());
		}
		
		otherBills = totalMortgage+ totalSecDepReturned + monthlyOverdraft + creditMinMonthlyPayment;
		// This only projects the month's savings interest. ResetMonth is what adds interest to
		// savings.
		monthlySavingsInterest = savings * savingsInterest;
	}

	public void ApplyCalculator(int total)
	{
		if(total>0 && calcSound)
		{
			GetComponent<AudioSource>().PlayOneShot(calcSound);
		}
		switch(mFromAccount)
		{
		case AccountChecked.Savings:
			savings-=total;
			if(savings < 1)
			{
				savings = 0;
			}
			break;
		case AccountChecked.Checking:
			checking-=total;
			if(checking < 1)
			{
				checking = 0;
			}
			break;
		}
		switch(mToAccount)
		{
		case AccountChecked.Credit:
			credit-=total;
			creditPaid+=total;
			if(credit < 1)
			{
				credit = 0;
			}
			break;
		case AccountChecked.Loan:
			loan-=total;
			mortgage+=total;
			totalMortgage+=total;
			
			if(loan<1)
			{
				loan = 0;
				// The win starts only on the first payoff, because minLoanPayment is set to 0
				// right after.
				if(minLoanPayment != 0)
				{
					mainRef.StartWinGame();
				}
				
				minLoanPayment=0;
			}
			break;
		case AccountChecked.Checking:
			checking+=total;
			break;
		case AccountChecked.Savings:
			savings+=total;
			break;
		}
		if(checking <= 0)
		{
			checking = 0;
		}
		if(savings <= 0)
		{
			savings = 0;
		}
		
		
		// The finance tab is refreshed when the manager is open. Otherwise the payment popup that
		// started the transfer is refreshed.
		if(isActive)
		{
			UpdateNGUIFinance();
		}
		else
		{
			if(mToAccount == AccountChecked.Loan)
			{
				UpdateLoanLabels();
			}
			else
			{
				UpdateCredLabels();
			}
		}
	}
	
	private void UpdateLoanLabels()
	{
		ChangeLabel[] labels = paymentPopup.GetComponentsInChildren<ChangeLabel> ();
		labels [0].ChangeText ("$" + (int)loan);
		// The amount still owed this month is the minimum minus what has been paid, capped by the
		// loan and floored at 0. For example, a minimum of 602 with 500 paid shows 102.
		int min = (int)minLoanPayment-(int)mortgage;
		if((int)loan < min)
		{
			min = (int)loan;
		}
		if(min <= 0)
		{
			min = 0;
		}
		labels [1].ChangeText ("$" + min);
	}
	
	private void UpdateCredLabels()
	{
		// This is the credit minimum left after this month's credit payments, floored at 0.
		int cred = (int)creditMinMonthlyPayment-(int)creditPaid;
		if(cred <= 0)
		{
			cred = 0;
		}
		ChangeLabel[] labels = paymentPopup.GetComponentsInChildren<ChangeLabel> ();
		labels [0].ChangeText ("$" + (int)credit);
		labels [1].ChangeText ("$" + cred);
	}
	
	public void ChangeTab(int tab)
	{
		//clear 
		ClearTabState();
		currentTab = (tabModes) tab;
		InitializeTabState();
	}
	
	/**
	 * Used from calc to make changes to financial stuffs.
	 * Total = what the user entered
	 * Calc = needed for calculation
	 * AccountFrom = 	2->checking, 3 ->savings
	 * accountTo = 	0->credit, 1->loan, 2->checking, 3 ->savings
	 */
	public void CheckCalculate(int total, Calculator calc, int accountFrom, int accountTo)
	{
		// The total is clamped to the source balance first, then to the target balance. For
		// example, 500 from checking 300 toward credit 200 becomes 200. An index with no case
		// keeps the account chosen earlier.
		switch(accountFrom)
		{
		case 2:
			mFromAccount = AccountChecked.Checking;
			if(total > checking)
			{
				total = (int)checking;
			}
			break;
		case 3:
			mFromAccount = AccountChecked.Savings;
			if(total > savings)
			{
				total = (int)savings;
			}
			break;
		}
		switch(accountTo)
		{
		case 0:
			mToAccount = AccountChecked.Credit;
			if(total>credit)
			{
				total = (int)credit;
			}
			break;
		case 1:
			mToAccount = AccountChecked.Loan;
			if(total > loan)
			{
				total = (int)loan;
			}
			break;
		case 2:
			mToAccount = AccountChecked.Checking;
			break;
		case 3:
			mToAccount = AccountChecked.Savings;
			break;
		}
		calc.ChangeCalcLabel (total);
	}
	
	/**
	 * Before the player can leave toggle. this function is called to automatically pay the bills
	 */
	public void UpdateBills(BillType billType)
	{
		Debug.Log("**********************BILL TIME***********");
		Calendar.Instance().Pause(this);
		NGUIButton.canDoWork = true;
		if(billType == BillType.CableNet || billType == BillType.WasteRecycling || 
		   billType == BillType.WaterSewer || billType == BillType.GasElectric)
		{
			// Four utility bills are counted as both due and paid here, and ResetBills removes the
			// ones left unpaid.
			totalbillspaid+=4;
			paidBillsCounter+=4;
			
			mainRef.calendarScript.SetUtilDue(mainRef.calendarScript.GetUtilDue2());
			
			//check how many bills not paid
			bool isBills = false;
			foreach(Bill b in billList)
			{
				if(b.GetAmountDue() > 0)
				{
					isBills = true;
				}
			}
			// If anything is still owed, the payment popup opens and the calendar stays paused.
			// Otherwise the bills roll over straight away.
			if(isBills)
			{
				mainRef.KillNGUI(true);
				CreateNGUI(ref paymentPopup, utilPop, Vector3.zero);
				ChangeUtilityLabelsPopup();
			}
			else
			{
				Calendar.Instance().Unpause(this);
				ResetBills();
			}
		}
		
		if(billType == BillType.HouseLoan)
		{
			// Each loan due date shortens the remaining term, which is floored at 0.
			Calendar.Instance().remainingMonths --;
			if(Calendar.Instance().remainingMonths < 0)
			{
				Calendar.Instance().remainingMonths = 0;
			}
			totalbillspaid+=1;
			
			mainRef.calendarScript.SetMorgDue(mainRef.calendarScript.GetMorgDue2());
			int min = (int)minLoanPayment-(int)mortgage;
			
			// The loan rolls over without a popup once this month's minimum is met or the loan is
			// gone.
			if(min <= 0 || loan <= 0)
			{
				Calendar.Instance().Unpause(this);
				ResetLoan();
			}
			else
			{
				mainRef.KillNGUI();
				CreateNGUI(ref paymentPopup, loanPop, loanPop.localPosition);
				UpdateLoanLabels();
			}
		}
		
		if(billType == BillType.CreditCard)
		{
			totalbillspaid+=1;
			
			mainRef.calendarScript.SetCredDue(mainRef.calendarScript.GetCredDue2());
			// The minimum is recomputed from the current balance before checking whether enough
			// has been paid.
			creditMinMonthlyPayment = credit*.025f;
			if(creditPaid>= (int)creditMinMonthlyPayment)
			{
				Calendar.Instance().Unpause(this);
				ResetCredit ();
			}
			else
			{
				mainRef.KillNGUI();
				CreateNGUI(ref paymentPopup, credPop, credPop.localPosition);
				UpdateCredLabels();
			}
		}
	}

	public int GetNumberOfUnpaidBills()
	{
		int count = 0;
		foreach(Bill b in billList)
		{
			if(b.currentstate == Bill.State.Off)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// CheckCalculate's accountTo indexes 0 to 3 match these values in order. None means no account
	/// has been chosen yet.
	/// </summary>
	public enum AccountChecked 
	{
		Credit,
		Loan,
		Checking,
		Savings,
		None
	}
	public enum BillSelected
	{
		CableNet, GasElectric, WasteRecycling, WaterSewer, None
	}
	public enum PaymentType
	{
		Savings, Debit, Credit, Loan, Full, Minimum
	}
	private void SpawnLateFee()
	{
		
		if(latefee)
		{
			Transform pop = this.transform;
			CreateNGUI(ref pop, latefee, latefee.localPosition);
			mainRef.calendarScript.Pause(this);
		}
	}
	/// <summary>
	/// ChangeTab casts an int to this type, so the order of the values sets the tab numbers.
	/// </summary>
	enum tabModes
	{
		summary,
		utility,
		finance,
		roster,
		monthly
	}
}
