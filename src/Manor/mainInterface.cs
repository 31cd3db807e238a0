using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[DoNotSerialize]
public class mainInterface : MonoBehaviour 
{
	private static int MARGIN = 5;                      //!< Percentages for scaling rather than screen coordinates
	
	[DoNotSerialize]
	public buildingInterface bInterface;                //!< Reference to the building interface	
	[DoNotSerialize]
	public EventInterface eInterface;                   //!< Reference to the event interface	
	[DoNotSerialize]
	public managerInterface mInterface;                 //!< Reference to the manager interface	
	[DoNotSerialize]
	public calendarInterface cInterface;                //!< Reference to the calendar interface	
	[DoNotSerialize]
	public viewInterface vInterface;                    //!< Reference to the view interface	
	[DoNotSerialize]
	public nodeInterface nInterface;                    //!< Reference to the node interface for popups	
	[DoNotSerialize]
	public Calendar calendarScript;                     //!< Reference to the Calendar Script	
	[DoNotSerialize]
	public TrashManager tInterface;                     //!< Reference to Trash Manager
	[DoNotSerialize]
	public roster rInterface;                           //!< Reference to the roster

	/*--- NGUI stuffs ---*/	
	[DoNotSerialize]
	public Transform sunDial;                           //!< Reference to the tilting sun
	[DoNotSerialize]
	public Transform nextEventBar;                      //!< Reference to the bar which displayes event countdown
	[DoNotSerialize]
	public Transform roomsAvailibleBar;                 //!< Reference to the bar which displays available rooms
	[DoNotSerialize]
	public Transform salaryMain;                        //!< Reference to the bar which displays money & credit remaining
	
	[DoNotSerialize]
	public Transform CalendarNGUI;                      //!< Reference to the calendars NGUI
	[DoNotSerialize]
	public Transform BuildingNGUI;                      //!< Reference to the builings NGUI
	[DoNotSerialize]
	public Transform PauseNGUI;                         //!< Reference to the pause menu's NGUI
	[DoNotSerialize]
	public Transform ManagerNGUI;                       //!< Reference to the manager's NGUI

	[DoNotSerialize]
	private Transform cal;                              //!< Reference to the instantiated calendar NGUI
	[DoNotSerialize]
	private Transform buil;                             //!< Reference to the instantiated builings NGUI
	[DoNotSerialize]
	private Transform pause;                            //!< Reference to the instantiated pause menu's NGUI
	[DoNotSerialize]
	private Transform manage;                           //!< Reference to the instantiated manager's NGUI

	[DoNotSerialize]
	private Transform salaryBar;                        //!< Reference to the instantiated money & credit remaining NGUI
	[DoNotSerialize]
	private Transform eventBar;                         //!< Reference to the instantiated event countdown NGUI
	[DoNotSerialize]
	private Transform roomBar;                          //!< Reference to the instantiated available rooms NGUI
	[DoNotSerialize]
	private Transform dial;                             //!< Reference to the instantiated sun NGUI
	[DoNotSerialize]
	public Transform newGameWarning;                    //!< Reference to the warning message of loosing game/data NGUI	

	[DoNotSerialize]
	public Transform creditPopup;                       //!< Reference to the instantinated credits NGUI

	[DoNotSerialize]
	public Transform Dial{get{return dial;}}            //!< get the instantiated sun NGUI

	[DoNotSerialize]
	private Transform popUps;                           //!< Reference to the instantiated warning message of loosing game/data NGUI
	[DoNotSerialize]
	private Quaternion dialRot = Quaternion.identity;   //!< The initial rotation of the dial

	[DoNotSerialize]
	public Transform settingsPopup;                     //!< Reference to the instantiated settting menu
	[DoNotSerialize]
	public Transform newGameSettings;                   //!< Reference to the instantiated pick a difficulty for new game
	[DoNotSerialize]
	public Transform winGame;                           //!< Reference to the instantiated win game menu
	[DoNotSerialize]
	public Transform loseGame;                          //!< Reference to the instantiated lose game menu
	[DoNotSerialize]
	public Transform winPopup;                          //!< Reference to the instantiated win game trophy
	[DoNotSerialize]
	public Transform losePopup;                         //!< Reference to the instantiated lose game splash

	[DoNotSerialize]
	public GameObject mainMenuNGUI;                     //!< Reference to the uncreated NGUI of the main menu
	[DoNotSerialize]
	public Transform savingScreen;                      //!< Reference to the uncreated NGUI of the saving screen
	private int daysTillEvent;

	public static AudioManager audioManager;            //!< Reference to the audio manager

	[DoNotSerialize]
	private tileDatabase tileData;
	
	private int widthMargin;		// Percentages for scaling rather than coordinates
	private int heightMargin;
	
	public gameState currGameState;
	public gameState prevGameState;

	private float lastAction;                           //!< the last time the user recieved input
	public float timeBetwixtActions = 1.0f;             //!< the buffer time since last input, to receive new input
	public string versionNumber = "2.0";                //!< The version number
	private bool hasSaved = true;                       //!< Flag indicating a saved game in progress
	private bool confirmed;                             //!< Flag indicating a choice to continue or not

	public Camera cam;									// Reference to the main camera
	public Plane backingPlane;							// The plane to raycast
	private cameraSliding camScript;					// lerping to the right screen
	public bool canSlide;								// can the user get dragged back to the building grid

	private static mainInterface mInst;

	public enum platform
	{
		iPad,
		iPod,
	}
	
	public platform currPlatform;
	
	void Awake()
	{
		// Nab the ambiance and whatnot
		GetComponent<AudioSource>().loop = true;

		// Only the first instance to wake becomes Instance(); later ones still run the rest of
		// Awake.
		if(!mInst)
		{
			mInst = this; 
		}

		sunDial.localRotation = Quaternion.identity;

		// This transform marks "not created yet"; CreateNGUI, CreateManage, CreatePause, PlayGame
		// and PopUpCredits compare against it before instantiating.
		cal = transform;								// the calendar instance
		buil = transform;								// the building instance
		popUps = transform;								// the instance of any popup
		
		audioManager = this.gameObject.GetComponent<AudioManager>();	// get the audio manager
		rInterface = GetComponentInChildren<roster>();	// Get the roster interface
		tInterface = GetComponentInChildren<TrashManager>();		// the trash manager interface
		bInterface = GetComponentInChildren<buildingInterface>();		// building interface
		cInterface = GetComponentInChildren<calendarInterface>();		// calendar interface
		eInterface = GetComponentInChildren<EventInterface>();		// event interface
		calendarScript = GetComponentInChildren<Calendar>();		// calendar
		vInterface = GetComponentInChildren<viewInterface>();		// view interface
		// The initialize calls run before the first yield, so they finish here inside Awake; the
		// wait after them delays nothing.
		StartCoroutine(InitializeInterfaces());
		
		tileData = GameObject.FindGameObjectWithTag("tilePlacement").GetComponentInChildren<tileDatabase>();
		tileData.TileSize = bInterface.tileSize;
		tileData.initializeTiles();
		
		nInterface = GetComponentInChildren<nodeInterface>();
		nInterface.initialize(this);
		
		mInterface = GetComponentInChildren<managerInterface>();
		mInterface.initialize(this);
	
		currGameState = gameState.mainMenu;
		
		lastAction = Time.time;
		
		// Five percent in integer math, e.g. 1024 * 5 / 100 = 51.
		widthMargin = Screen.width*MARGIN/100;
		heightMargin = Screen.height*MARGIN/100;

		cam = GetComponent<Camera>();

		canSlide = false;

		camScript = GetComponent<cameraSliding>();

		// Exact float comparison: 960x640 or 480x320 gives 1.5 and selects iPod, while 1024x768
		// gives 1.33 and selects iPad.
		if((float)Screen.width/Screen.height == 1.5f)
			currPlatform = platform.iPod;
		else
			currPlatform = platform.iPad;	

		tInterface.RemoveAllTrash();
	}
	
	IEnumerator InitializeInterfaces()
	{
		eInterface.initialize(this);
		bInterface.initialize(this);
		cInterface.initialize(this);
		tInterface.initialize(this);

		yield return new WaitForSeconds(0.3f);
	}
	
	public void ActivateMainMenuGUI()
	{
		//! Event for the main menu, instantiate & and make OnEvents work for the main menu
		mainMenuNGUI.SetActiveRecursively(true);
		CanvasGroup cg = mainMenuNGUI.GetComponent<CanvasGroup>();
		if(cg != null)
		{
			cg.blocksRaycasts = true;
			cg.alpha = 1f;
		}
	}
	
	public void DeactivateMainMenuGUI()
	{
		//! Event for teh main menu, deactivate & prevent OnEvents from firing
		mainMenuNGUI.SetActive(false);
		CanvasGroup cg = mainMenuNGUI.GetComponent<CanvasGroup>();
		if(cg != null)
		{
			cg.blocksRaycasts = false;
			cg.alpha = 0f;
		}
	}
	
	public void PlayGame(bool newGame)
	{		
		//! Button event, load or new game
		if((popUps == transform && !newGame) || (newGame && !hasSaved))
		{
			confirmed = true;
		}

		if(!confirmed)
		{
			// A saved game would be lost, warn the player first
			if(newGame && hasSaved && popUps == transform)
			{
				Debug.Log(popUps);
				mInterface.CreateNGUI(ref popUps, newGameWarning, Vector3.back * 20f);
			}
			return;
		}

		if(!newGame)
		{
			SaveAndLoadManager.LoadCurrentGame();
			PlayerPrefs.DeleteKey("Tutorial");
			PlayerPrefs.DeleteKey("Help");
			
			calendarScript.Unpause(this);
			
			StartCoroutine(StatStoring.SaveMetrics("Game Resume", managerInterface.Instance().GetDifficulty(),1));
		}
		else 
		{
			PlayerPrefs.SetInt("Tutorial", 0);
			PlayerPrefs.DeleteKey("Help");						
			
			setState(gameState.gameNone);
			canSlide = true;			
			KillNGUI();

		   // Create the settings
			Transform settings = transform;
			mInterface.CreateNGUI(ref settings, newGameSettings, Vector3.zero);

			DeactivateMainMenuGUI();
		}
	}
	
	public void setState(gameState newState)
	{
		//! Change the current state
		prevGameState = currGameState;				
		currGameState = newState;
		
		lastAction = Time.time;		
		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();

		switch(prevGameState)
		{
		case gameState.gameCalendar:
			cInterface.Active = false;
			CreateNGUI();
			break;
		case gameState.gameTiles:
			bInterface.Active = false;
			CreateNGUI();
			break;
		case gameState.gameManager:
			mInterface.Active = false;
			CreateNGUI();
			break;
		case gameState.gameTime:
			// Leaving gameTime wipes the state panels before rebuilding the base NGUI.
			KillNGUI();
			CreateNGUI();
			break;
		}
		
		// Clears the previous exemption; each entered state then exempts its own NGUI before
		// KillNGUI, so that panel survives the wipe.
		r.SetIgnore(null);

		switch(currGameState)
		{
		case gameState.gameCalendar:
			r.SetIgnore(cal);
			cInterface.Active = true;						
			KillNGUI();
			break;
		case gameState.gameTiles:
			// The building state sets no exemption and passes true to DeleteChildren, unlike the
			// other states.
			KillNGUI(true);
			bInterface.Active = true;			
			break;
		case gameState.gameManager:
			r.SetIgnore(manage);
			mInterface.Active = true;			
			KillNGUI();
			break;
		case gameState.gameTime:
			r.SetIgnore(pause);
			KillNGUI();
			Transform settings = transform;
			mInterface.CreateNGUI(ref settings, settingsPopup, Vector3.zero);
			break;
		}
	}
	
	public void CreateNGUI()
	{
		//! We have left a state, instantiate the resurrect the base NGUI
		GetComponent<AudioSource>().Stop();
		// Each bar below is created only while its instance is null, then parented under the Panel
		// object with the prefab's local position and scale.
		GameObject root = GameObject.FindGameObjectWithTag("Panel");

		float width = Scaling.Instance().GetWidthRatio();		// The ratio of the current NGUI size to our NGUI size
		float height = Scaling.Instance().GetHeightRatio();		// The ratio of the current NGUI size to our NGUI size

		// If the sundial isn't null, and our instansiated one is null - instansiate and position the dial
		if(sunDial && dial == null)
		{
			// Instantiated with dialRot, so a dial recreated after KillNGUI keeps the angle last
			// set by RotateDial.
			dial = Transform.Instantiate(sunDial, sunDial.position, dialRot) as Transform;
			dial.parent = root.transform;
			dial.localPosition = sunDial.localPosition;
			dial.localScale = sunDial.localScale;
		}

		// If the event countdown bar isn't null, and our instansiated one is null - instansiate and position the bar
		if(nextEventBar && eventBar == null)
		{
			eventBar = Transform.Instantiate(nextEventBar) as Transform;
			eventBar.parent = root.transform;
			eventBar.localPosition = nextEventBar.localPosition;
			eventBar.localScale = nextEventBar.localScale;
		}

		// If the available rooms bar countdown bar isn't null, and our instansiated one is null - instansiate and position the bar
		if(roomsAvailibleBar && roomBar == null)
		{
			roomBar = Transform.Instantiate(roomsAvailibleBar) as Transform;
			roomBar.parent = root.transform;
			roomBar.localPosition = roomsAvailibleBar.localPosition;
			roomBar.localScale = roomsAvailibleBar.localScale;
		}

		// If the money & credit bar countdown bar isn't null, and our instansiated one is null - instansiate and position the bar
		if(salaryMain && salaryBar == null)
		{
			salaryBar = Transform.Instantiate(salaryMain) as Transform;
			salaryBar.parent = root.transform;
			salaryBar.gameObject.layer = 10;
			salaryBar.localPosition = salaryMain.localPosition;
			salaryBar.localScale = salaryMain.localScale;
		}

		if(cal == transform || cal == null)
		{
			// Create the calendar 
			Vector3 temp = new Vector3(Screen.width*width*.92f,Screen.height*height*.91f,CalendarNGUI.position.z);
			// Placed at 92% of width and 91% of height, scaled by the NGUI ratios. For example,
			// 1024x768 at ratio 1 gives (942.08, 698.88).
			mInterface.CreateNGUI(ref cal, CalendarNGUI, temp);
		}
		if(buil == transform || buil == null)
		{
			// Create the building selection menu
			mInterface.CreateNGUI(ref buil, BuildingNGUI, Vector3.zero);
		}

		// Passing true skips activating MainCornerNGUI inside newly created manager and pause
		// menus.
		CreateManage(true);
		CreatePause(true);

		RefreshNGUI();
	}

	public void CreateManage(bool isMain)
	{
		//! Resurrect the manager NGUI
		if(manage == transform || manage == null)
		{
			// Create the manager interface
			mInterface.CreateNGUI(ref manage, ManagerNGUI, ManagerNGUI.localPosition);

			// The main menu actually deactivates all root NGUI, so we want to determine whether or not we are using this activation from the main menu or pause menu
			if(!isMain)
			{
				manage.GetComponentInChildren<MainCornerNGUI>().SetActive(true);
			}
		}

	}
	
	public void CreatePause(bool isMain)
	{
		//! Resurrect the pause menu NGUI
		if(pause == transform || pause == null)
		{
			// Create the pause interface
			mInterface.CreateNGUI(ref pause, PauseNGUI, PauseNGUI.localPosition);

			// The main menu actually deactivates all root NGUI, so we want to determine whether or not we are using this activation from the main menu or pause menu
			if(!isMain)
			{
				pause.GetComponentInChildren<MainCornerNGUI>().SetActive(true);
			}
		}
	}
	
	public void RefreshNGUI()
	{
		//! Update the money/credit, rooms remaining, and days until next event NGUI
		if(salaryBar)
		{
			ChangeLabel[] bg = salaryBar.GetComponentsInChildren<ChangeLabel>();

			// The int cast drops the fraction, e.g. 12.75 shows as "12".
			float money = (int)mInterface.GetCheckingBalance();
			bg[0].ChangeText(money.ToString());

			int credit = (int)(mInterface.GetCreditLimit() - mInterface.GetCredit());

			// Credit past the limit shows as 0, e.g. a limit of 500 with 620 used gives -120,
			// shown as 0.
			if(credit < 0)
			{
				credit = 0;
			}

			bg[1].ChangeText(credit.ToString());
		}

		if(roomBar)
		{
			int roomCount = bInterface.bedroomsOwned.Count;
			int roomsRented = 0;

			foreach(Bedroom b in bInterface.bedroomsOwned)
			{
				if(b.CurrentRoomState == RoomState.Occupied)
				{
					roomsRented += 1;
				}
			}

			// Every owned bedroom not Occupied counts as left, e.g. 5 owned with 2 occupied shows
			// 2 rented and 3 left.
			int roomsLeft = roomCount - roomsRented;

			ChangeLabel[] bg = roomBar.GetComponentsInChildren<ChangeLabel>();

			bg[1].ChangeText(roomsLeft.ToString());
			bg[0].ChangeText(roomsRented.ToString());
		}

		if(eventBar)
		{
			ChangeLabel cl = eventBar.GetComponentInChildren<ChangeLabel>();
			// Reads eventText, the count and " Days", e.g. "Rent in: 3 Days".
			cl.ChangeText(managerInterface.Instance().eventText + daysTillEvent.ToString() + " Days");
		}
	}

	public void RotateDial(float amount)
	{
		//! Update the dial rotation from the Calendar script
		if(dial)
		{
			dial.localEulerAngles = new Vector3(0,0,amount);
			dialRot = dial.localRotation;
		}
	}

	public void FixSunDial(int hour)
	{
		//! Rotate the dial based on time diff
		dial.localEulerAngles = new Vector3(0,0, 15 * hour);
	}
	
	public void KillNGUI()
	{
		//! Destroy all of the state variant NGUI
		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
		r.DeleteChildren(true, false);
	}
	
	public void KillNGUI(bool isBuilding)
	{
		//! Destroy all of the state NGUI, save the ones we don't care about
		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
		r.DeleteChildren(true, isBuilding);
	}
	
	public void DecDays()
	{
		//! Decrement the days until the next event
		daysTillEvent = daysTillEvent - 1;
		
		// The count never stays below 0. On reaching it, button work stops outside the tile view
		// and the label switches to the next event.
		if(daysTillEvent <= 0)
		{
			if(currGameState != gameState.gameTiles)
				NGUIButton.canDoWork = false;

			daysTillEvent = 0;

			ChangePartyText();
		}
	}
	
	public void ChangePartyText()
	{
		//! Display the days until next financial or social obligation
		switch(calendarScript.GetNextEvent())
		{
		case(0): 
			managerInterface.Instance().eventText = "Party in: ";
			break;
		case(1):
			managerInterface.Instance().eventText = "Social Event in: ";
			break;
		case(2):
			managerInterface.Instance().eventText = "Rent in: ";
			break;
		case(3):
			managerInterface.Instance().eventText = "Credit Card Bill in: ";
			break;
		case(4):
			managerInterface.Instance().eventText = "Utilities Due in: ";
			break;
		case(5):
			managerInterface.Instance().eventText = "Loan Payment in: ";
			break;
		}
	}
	
	public void SetDaysTillNextEvent(int days)
	{
		//! Set the flag with the next event
		daysTillEvent = days;			
	}	
	
	[DoNotSerialize]
	public tileDatabase TileData
	{
		get{return tileData;}
	}

	public int WidthMargin 
	{
		get{return widthMargin;}
	}
	
	public int HeightMargin
	{
		get{return heightMargin;}
	}

	public float LastAction
	{
		get{return lastAction;}
	}

	public void StartWinGame()
	{
		//! Terminate the game and the player has succeeded
		StartCoroutine(StatStoring.SaveMetrics("Game Win", calendarScript.dayCount,1));
		
		Transform temp = transform;
		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
		// Nothing is exempted, so KillNGUI removes every state panel before the end screens
		// appear.
		r.SetIgnore(null);

		KillNGUI();

		if(winPopup)
		{
			mInterface.CreateNGUI(ref temp, winPopup, winPopup.localPosition);
		}
		
		// temp is reused, so after this it refers to the end menu, not the popup.
		mInterface.CreateNGUI(ref temp, winGame, winGame.localPosition);
		
		calendarScript.Pause(this);
	}

	public void StartLoseGame()
	{
		//! Terminate the game and the player has failed
		StartCoroutine(StatStoring.SaveMetrics("Game Lose", calendarScript.dayCount,1));
		
		Transform temp = transform;
		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
		r.SetIgnore(null);

		KillNGUI();

		if(losePopup)
		{
			mInterface.CreateNGUI(ref temp, losePopup, losePopup.localPosition);
		}
		
		mInterface.CreateNGUI(ref temp, loseGame, loseGame.localPosition);
		
		calendarScript.Pause(this);

		// Only a loss deletes the saved game; StartWinGame leaves it.
		SaveAndLoadManager.DeleteSavedGame();
	}	

	public void SetConfirmed(bool setting)
	{
		//! Changes based on options
		confirmed = setting;
	}
	
	public void SetHasSaved(bool setting)
	{
		//! Confirmation that a game is saved
		hasSaved = setting;
	}	

	public void PopUpCredits()
	{
		//! Generate credits
		if(!confirmed && popUps == transform)
		{
			mInterface.CreateNGUI(ref popUps, creditPopup, creditPopup.localPosition);
		}

		confirmed = false;
	}

	public void PopupClear()
	{
		//! Erase all popups
		popUps = transform;
	}

	public void BeginSaveGameProcess(bool reloadLevel)
	{
		//! Save the game and make clicking the screen hella frustrating for the player
		calendarScript.Pause(this);
		// Input stays off and the Calendar stays paused until WaitToSaveGame finishes. The saving
		// screen is exempted so KillNGUI does not remove it.
		NGUIButton.canDoWork = false;
		Transform temp = transform;
		mInterface.CreateNGUI(ref temp, savingScreen, savingScreen.localPosition);

		ClearNGUI r = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
		r.SetIgnore(temp);

		StartCoroutine(WaitToSaveGame(reloadLevel, temp));
	}

	IEnumerator WaitToSaveGame(bool reloadLevel, Transform temp)
	{	
		Debug.Log("Wait to save the game");
		// The save runs 0.3 s after the saving screen is created.
		yield return new WaitForSeconds(0.3f);
		
		Debug.Log("Saving the game!!!!!!!!!!!!!!!!!!!!");
		SaveAndLoadManager.SaveCurrentGame();

		if(temp && temp.gameObject != null)
		{
			Destroy(temp.gameObject);
		}

		NGUIButton.canDoWork = true;
		calendarScript.Unpause(this);

		if(reloadLevel) 
		{	
			// Reloading the current scene happens only after the save, the screen's removal and
			// the unpause.
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	public static mainInterface Instance()
	{
		// Null until some mainInterface has run Awake.
		return mInst;
	}
}
