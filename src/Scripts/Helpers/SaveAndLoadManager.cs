using UnityEngine;

/// <summary>
/// The whole level is saved as one PlayerPrefs string under "_PAUSE_GAME_".
/// </summary>
public class SaveAndLoadManager : MonoBehaviour
{
	static mainInterface mainRef;
	void Start () 
	{
		//LevelSerializer will look for the orient prefab
		LevelSerializer.AddPrefabPath("Game Objects/Tiles");

		mainRef = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();

		//for not deserializing
		if(!LevelSerializer.IsDeserializing)
		{
			//display main menu.
			mainRef.ActivateMainMenuGUI();
		}

		//screen will never sleep even after screen is black and inactivity
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	//Use this for final initialization after deserializing
	void OnDeserialized()
	{
		mainRef.calendarScript.Unpause(this);
		mainRef.setState (gameState.gameNone);
		mainRef.canSlide = true;
		
		//Get rid of all temp tenants
		roster.Instance ().RemoveTempTenants ();

		mainInterface.Instance().KillNGUI();
		mainRef.CreateNGUI();
	}

	void Update () 
	{
	
	}

	//Static function to save the current game state
	public static void SaveCurrentGame()
	{
		mainInterface main = mainInterface.Instance ();

		// Nothing is saved while the main menu is active, so quitting from the menu keeps the
		// previous save.
		if ((main.mainMenuNGUI == null || !main.mainMenuNGUI.active))
		{

			System.GC.Collect();

			try
			{
				PlayerPrefs.SetString("_PAUSE_GAME_", LevelSerializer.SerializeLevel());			
				Debug.Log("The game was saved");
			}
			catch(System.Exception e)
			{
				Debug.LogError("Error saving " + e);
			}

		}
	}

	//Static function to load a saved game
	public static void LoadCurrentGame()
	{
		string saveState = PlayerPrefs.GetString("_PAUSE_GAME_", string.Empty);
		
		if (!string.IsNullOrEmpty(saveState))
		{
			LevelSerializer.LoadSavedLevel(saveState);
		}
	}

	public static bool DoSavedGamesExist()
	{
		string saveState = PlayerPrefs.GetString("_PAUSE_GAME_", string.Empty);
		
		if (!string.IsNullOrEmpty(saveState))
		{
			return true;
		}
		return false;
	}

	//used to remove saved game
	public static void DeleteSavedGame()
	{
		string savedDid = string.Empty;

		if (PlayerPrefs.HasKey("did"))
		{
			savedDid = PlayerPrefs.GetString("did");
		}

		//delete all keys
		PlayerPrefs.DeleteAll();

		if (savedDid != string.Empty)
		{
			//re-set did before shutting down
			PlayerPrefs.SetString("did", savedDid);
		}
	}

	/// <summary>
	/// Normal sleep is restored while paused; the screen is kept awake again on resume.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	void OnApplicationQuit()
	{
		SaveCurrentGame();
	}
}
