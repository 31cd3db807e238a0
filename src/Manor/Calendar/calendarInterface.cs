using UnityEngine;
using System;
using System.Collections.Generic;

[DoNotSerialize]
public class calendarInterface : MonoBehaviour
{
	private mainInterface mainRef;                  //!< A reference to the main controller
	private bool isActive;                          //!< Is this gui the focus
	
	private GUITexture leftArrowT;                  //!< Textures for said buttons	
	private GUITexture rightArrowT; 
	private GUITexture monT, tuesT, wedT, thursT, friT, satT, sunT; //!< Textures for the days of week	
	private GUITexture genericDayT, genericDayBGT;  //!< Textures for the days of week
	
	private GUITexture eventExitT;                  //!< Texture for the exit popup button	
	private GUITexture eventPopupT;                 //!< Texture for the popup window
	private GUIText eventDateTex;                   //!< Text for the event date field
	private GUIText eventDisplayTex;                //!< Text for the event data field
	private List<GUIText> eventsDisplayed = new List<GUIText>();    //!< The text object we are currently displaying

	private bool mTimerComplete;                    //!< Has the time event expired
	private float mTimer;                           //!< Current time into an expiration event
	private bool mTimerActive;                      //!< Are expiration events allowed to count
	public float TimeToSlide;                       //!< time event requirement, for certain events

	public float timeBetwixtActions = 0.2f;         //!< How much time between receiving input
	private BillType[] billButtons;                 //!< Buttons of a pop-up
	private GUITexture[] payButtons = null;         //!< Array of references to buttons
	
	private Calendar mCalScript;                    //!< Reference to the controlling script
	private List<GUITexture> touchables = new List<GUITexture>();   //!< Are objects able to receive input
	private float lastAction;                       //!< Time since last input registered

	private int widthMargin;                        //!< Percentages rather than screen coordinates
	private int heightMargin;
	private static int MARGIN = 5;                  //!< Percentages rather than screen coordinates

	private string displayedMonth;                  //!< For event displaying, which month are we displaying
	private string displayedYear;

	private float swipeThreshold = 10f;             //!< How sensitive is the swipe gesture?
	private bool texturesLoaded;                    //!< Have the textures been loaded

	[DoNotSerialize]
	public List<ChangeLabel> labels = new List<ChangeLabel>();      //!< Reference to the labels in the day cells
	[DoNotSerialize]
	private List<GameObject> popUpList = new List<GameObject>();    //!< Reference to the poop-up cells
	[DoNotSerialize]
	private Transform highlightNGUI;                //!< Reference to the highlight object
	[DoNotSerialize]
	public GameObject calendarPopup;                //!< Prefab of a giant exclamation point
	private int index;                              //!< Index of highlight object
	
	public bool Active {
		//! Is the calendar interface active?
		/*Is the calendar the focus of the view*/
		get {
			return isActive;
		}
		set {
			isActive = value;
		}
	}
	
	void Start ()
	{
		texturesLoaded = false;
		displayedMonth = string.Empty;
		// Integer math, e.g. 1024 * 5 / 100 = 51 pixels.
		widthMargin = Screen.width*MARGIN/100;
		heightMargin = Screen.height*MARGIN/100;
		lastAction = 0.0f;
		
		TimeToSlide = 1f;
		mTimer = 0f;
		mTimerComplete = false;
		mTimerActive = false;
		
		mCalScript = gameObject.GetComponent<Calendar>();
	}

	public void initialize(mainInterface main)
	{
		//! A GameObject start function, begin the construction of the calendar gui
		mainRef = main;
		isActive = false;				
	}
	
	public void StartSlideTimer() 
	{
		//! Begin the time event of flipping the calendar
		mainInterface.audioManager.PlayEnterMenuSound();
		mCalScript.Pause(this);
		mTimerActive = true;
		mTimerComplete = false;
		texturesLoaded = false;
		mTimer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isActive == true && mTimerComplete)				// The timer is over and we need to bring the GUI up
		{
			// Builds the grid once per slide; StartSlideTimer clears the flag for the next one.
			if(texturesLoaded == false)
			{	
				texturesLoaded = true;
				mCalScript.InitGUI();				
				mCalScript.UpdateCalendarGUI();
			}
		}
		else if(mTimerActive)              					// Calendar turning GUI is active, accumulate time
		{
			// Completion is checked before time is added, so it fires on the first frame after
			// mTimer has reached TimeToSlide.
			if(mTimer >= TimeToSlide)
			{
				mTimerComplete = true;
				mTimerActive = false;
				lastAction = Time.time;
			}
			else
			mTimer += Time.deltaTime;
		}
	}
	
	void OpenPopup(int displayDay) 
	{		
		//! Begin a popup on the calendar
		billButtons = new BillType[5];
		eventExitT.enabled = true;
		eventPopupT.enabled = true;
		eventDateTex.text = displayedMonth + " " + displayDay.ToString() + ", " + displayedYear;
		// Enum.Parse needs displayedMonth to be a Month name, so SetMonthName must run before a
		// popup opens.
		eventDisplayTex.text = mCalScript.GetEventData((Month)Enum.Parse(typeof(Month), displayedMonth), displayDay, this);					// pass the date		
	}
	
	void ClosePopup() 
	{
		//! Exit a popup
		eventExitT.enabled = false;
		eventPopupT.enabled = false;
		eventDateTex.text = " ";
		eventDisplayTex.text = string.Empty;
		for(int i = 0; i < 5; i++)
		{
			touchables.Remove(payButtons[i]);
			payButtons[i].enabled = false;
		}
	}

	public void SetPayButton(int r, BillType t)
	{
		//! Set the states of buttons
		billButtons[r] = t;

		payButtons[r].enabled = true;
		touchables.Add(payButtons[r]);
	}
	
	public void SetDayTexture(int index, int day, int texType) 
	{	
		//! Change the appearance of a cell
		labels[index+1].ChangeText(day.ToString());
		Transform t = transform;
		// Only types 2 to 7 create an icon, kept in popUpList so ClearGUI destroys it. For type 1,
		// t stays this transform and only the highlight moves.
		if(texType > 1)
		{			
			mainRef.mInterface.CreateNGUI(ref t, labels[0].transform.parent, calendarPopup.transform, labels[1+index].transform.localPosition);
			popUpList.Add(t.gameObject);
		}
		ChangeSprite c = t.GetComponentInChildren<ChangeSprite>();
		switch(texType)
		{
		case 1:
			highlightNGUI.gameObject.SetActiveRecursively(true);
			highlightNGUI.localPosition = labels[1+index].transform.localPosition;
			this.index = index;
			break;
		case 2:
			c.Change("PartyCalendarIcon-20");
			break;
		case 3:
			c.Change("SocialEventIcon-17");
			break;
		case 4:
			c.Change("MortgageBillIcon-07");
			break;
		case 5:
			c.Change("CreditCardBillIcon-22");
			break;
		case 6:
			c.Change("UtilitiesBuildMenuButton-47");
			break;
		case 7:
			c.Change("RentIcon-25");
			break;
		}
	}
	
	public void SetMonthName(string name, string year) 
	{
		//! Set the month at the top of the calendar
		labels[0].ChangeText(name);
		displayedMonth = name;
		displayedYear = year;
		// Hidden for a new month; SetDayTexture type 1 shows it again.
		highlightNGUI.gameObject.SetActiveRecursively(false);
	}
	
	public void ClearGUI()
	{
		//! Clear the calendar grid
		foreach(ChangeLabel l in labels)
		{
			l.ChangeText(string.Empty);
		}

		foreach(GameObject g in popUpList)
		{
			Destroy(g);
		}
		popUpList.Clear();
	}
	
	public void SetCal(Transform cal)
	{		
		//! Populate the GUI
		labels.Clear();
		highlightNGUI = cal.Find("Sprite(highlight)");
		ChangeLabel[] arr = cal.GetComponentsInChildren<ChangeLabel>();
		// Reorders the child labels so labels[0] is the month title and labels[1+index] is the
		// cell for day slot index. Expects 43 ChangeLabel children; with exactly 43, each child is
		// added once, e.g. i=38 takes arr[7], i=40 takes arr[12] and i=41 takes arr[9].
		for(int i = 0; i < arr.Length; i++)
		{
			if(i <= 6)
			{
				labels.Add(arr[i]);
			}
			else if(i > 6 && i <= 35)
			{
				labels.Add(arr[i+7]);
			}
			else if(i == 36)
			{
				labels.Add(arr[13]);
			}
			else if(i == 37)
			{
				labels.Add(arr[11]);
			}
			else if(i > 37 && i < 40)
			{
				labels.Add(arr[i-31]);
			}
			else if(i == 40)
			{
				labels.Add(arr[12]);
			}
			else
			{
				labels.Add(arr[i-32]);
			}
		}
		
		// Clearing first blanks every label and destroys the old event icons before the Calendar
		// script fills the grid again.
		ClearGUI();
		
		mCalScript.InitGUI();
		mCalScript.UpdateCalendarGUI();
	}
	
	public void IncHighlight()
	{
		//! Update and position the highlight box
		index++;
		// index still advances past the last cell; the highlight simply stays on the last valid
		// one.
		if(labels.Count > 1+index && highlightNGUI != null && labels[1+index] != null)
		{
			highlightNGUI.localPosition = labels[1+index].transform.localPosition;
		}
	}
}
