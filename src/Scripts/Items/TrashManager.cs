using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Spawns trash on free tile trash nodes over time, collects it by touch, pays its value, and shows
/// a fading money icon.
/// </summary>
public class TrashManager : MonoBehaviour
{
	#region [ Variables ]

	public GameObject trashPrefab; //The prefab of the trash object which will be placed all over the board

	private AudioSource audioSource; //audio source component of camera to play trash sound
	public AudioClip trashSound; //Audio clip to play when picking up trash

	private mainInterface mainRef; //Referance to the main interface - The main instance of the game
	private Calendar calendarRef; //Referance to the calendar interface - The calendar script in the game

	private roster rosterRef;  //Referance to the roster interface - The roster script in the game

	private Texture2D moneyTexture1;
	private Texture2D moneyTexture5;
	private Texture2D moneyTexture10;

	private List<TrashEntity> trashEntities = new List<TrashEntity>(); //The list of all trash entites
	private List<TrashEntity> availableTrash = new List<TrashEntity>(); //The list of all trash availabe to be placed from the trash XML file

	private string trashXmlLocation = "Graphics/PickupTrash/TrashInfo1"; //The location of the trash XML file
	private string baseTrashFolder = "Graphics/PickUpTrash/"; //The base trash folder

	private float timeSinceTrashSpawn; //How much time since the last trash spawn
	/// <summary>
	/// Compared against squared screen distance, so 1000 means a radius of about 31.6 pixels.
	/// </summary>
	private float trashTouchDistance = 1000; //The distance from the touch to the trash for which the trash should be picked up

	private static TrashManager mInst;

	private List<GameObject> moneyIcons = new List<GameObject>();
	#endregion

	#region [ ACCESSIBLE VARIABLES ]

	//sets how often we spawn a piece of trash (x, y, z) seconds
	private float timeBetweenTrashSpawns = 7f;

	//How much affect trash accumulation has on happiness
	private int trashHappinessLoss = -2;

	//Multiplier to calculate trash bins
	private int numberOfTrashNodesPerTile = 5;

	#endregion

	#region [ Methods ]

	public static TrashManager Instance()
	{
		return mInst; 
	}

	//initializes the variables in this script
	public void initialize(mainInterface main)
	{
		// The first initialized instance becomes the singleton; later ones do not replace it.
		if(!mInst)
		{
			mInst = this;
		}

		mainRef = main; //The instance of the main reference
		calendarRef = mainRef.calendarScript; //Referance to the Calendar itself
		rosterRef = mainRef.rInterface; //Referance to the roster interface - The roster script in the game

		LoadTrashEntities(trashXmlLocation); //Reads the TrashInfo XML file and fills in the trashEntities list

		audioSource = Camera.main.GetComponent<AudioSource>();
	}

	//reads the trash info XML file and creates the specified trash objects
	private void LoadTrashEntities(string xmlLocation)
	{
		TextAsset textFile = (TextAsset)Resources.Load(xmlLocation, typeof(TextAsset)); //The text file

		XmlDocument doc = new XmlDocument();	//Creating an XML document
		// With no resolver, external entities and DTDs in the XML are not fetched.
		doc.XmlResolver = null;
		
		doc.Load(new StringReader(textFile.text));	//Loading the loaded XML file
		
		XmlElement xmlElement = doc.DocumentElement;

		XmlNodeList nodeList = xmlElement.GetElementsByTagName("TrashData");  //List of all trash data
		
		// Each TrashData element must have the texture name as child 0 and an integer value as
		// child 1. int.Parse throws on anything else.
		foreach (XmlNode node in nodeList)
		{
			TrashEntity tE = new TrashEntity();

			string trashTextureString = node.ChildNodes[0].InnerText;  //The trash texture name

			// A missing texture is only logged; the entry is still added with a null texture.
			if((tE.TrashTexture = Resources.Load(baseTrashFolder + trashTextureString) as Texture2D) == null)
			{
				Debug.Log("FAILED TO LOAD TEXTURE: " + trashTextureString);
			}

			int trashMoney = int.Parse(node.ChildNodes[1].InnerText); //The trash sale value

			tE.TrashValue = trashMoney;

			availableTrash.Add(tE);
		}

		string moneyIconFolder = "Graphics/PickUpTrash/Scores/";
		moneyTexture1 = Resources.Load(moneyIconFolder + "score_1_bled") as Texture2D;
		moneyTexture5 =  Resources.Load(moneyIconFolder + "score_5_bled") as Texture2D;
		moneyTexture10 =  Resources.Load(moneyIconFolder + "score_10_bled") as Texture2D;
	}

	void Update()
	{
		bool greaterThanThreshold = true;
		if(PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") < 22){ 
			greaterThanThreshold = false;
		}

		// Trash spawns only when no Tutorial key exists at all and the game is not paused.
		if (!PlayerPrefs.HasKey("Tutorial") && !calendarRef.IsGamePaused)
		{
			//Handle trash accumulation over time
			HandleTrashAccumulation();
		}

		//if game is not paused && player actually has trash on the property also if and if there exists an additional party 
		if (!calendarRef.IsGamePaused || (PlayerPrefs.HasKey("Tutorial") && greaterThanThreshold
			|| PartyNGUI.Instance() != null ))
		{
			//Handle removing trash when picked up
			if (trashEntities.Count > 0)
			{
				bool isTouched =false;

				//Finding the screen touch position
				Vector2 touchPos = Vector2.zero;
				// Only the first touch is used.
				isTouched = Input.touches.Length != 0;
				if(isTouched)
					//Converting raw pixel touch position to screen touch location
					touchPos = Input.touches[0].position;
				
				//If the screen is touched this frame
				if(isTouched)
				{
					//List of all trash entites to be removed
					List<TrashEntity> removeList = new List<TrashEntity>();
					
					//Looping through all available trash entities
					foreach(TrashEntity trash in trashEntities)
					{
						Vector2 trashPos = (Vector2)Camera.main.WorldToScreenPoint(trash.TrashNode.GetPosition);
						
						float magnitude = (touchPos - trashPos).sqrMagnitude;
						
						if(magnitude < trashTouchDistance)
						{
							removeList.Add(trash);
						}
					}
					
					//Removing all picked up trash
					foreach(TrashEntity picked in removeList)
					{					
						CreateMoneyIcon(picked);

						//freeing up the node which was allocated to this trash
						picked.TrashNode.IsNodeInUse = false;
						
						mainRef.mInterface.GetPaid(picked.TrashValue);
						
						//Properly increasing/decreasing total trash money collected
						managerInterface.Instance().IncTrashMoney(picked.TrashValue);
						
						trashEntities.Remove(picked);
						
						Destroy(picked.TrashObject);
					}

					// At tutorial step 22, clearing the last piece advances the tutorial.
					if(PlayerPrefs.HasKey("Tutorial") && trashEntities.Count == 0 && PlayerPrefs.GetInt("Tutorial") == 22){
						Tutorial.Instance().Next();
					}
				}
			}
		}

		List<GameObject> fadedIcons = new List<GameObject>();
		// Icons move -5 units per second on x and z. Alpha drops 1 per second, so an opaque icon
		// is gone after about one second.
		float speed = -5.0f * Time.deltaTime;
		foreach(GameObject money in moneyIcons)
		{
			//Move the object
			money.transform.Translate(speed, 0, speed);
			//Slowly fade out the object
			Color color = money.GetComponent<Renderer>().material.color;
			color.a -= Time.deltaTime;
			money.GetComponent<Renderer>().material.color = color;

			if(color.a <= 0)
			{
				fadedIcons.Add (money);
			}
		}

		foreach(GameObject done in fadedIcons)
		{
			moneyIcons.Remove(done);
			// The material made in CreateMoneyIcon is destroyed explicitly, since destroying the
			// GameObject does not free it.
			Destroy(done.GetComponent<Renderer>().material);
			Destroy(done);
		}
	}

	//This function removes all trash on the board
	public void RemoveAllTrash()
	{
		GameObject[] removeAll = GameObject.FindGameObjectsWithTag("Trash");

		for(int i = removeAll.Length - 1; i >= 0; --i)
		{
			Destroy(removeAll[i]);
		}

		trashEntities.Clear();
	}
	
	//Handles trash accumulation over time
	private void HandleTrashAccumulation()
	{
		timeSinceTrashSpawn += Time.deltaTime;

		if (timeSinceTrashSpawn > timeBetweenTrashSpawns)
		{

			// Happiness is lowered once per spawn interval while trash outnumbers tenants. This is
			// checked before new trash is placed.
			if (trashEntities.Count>rosterRef.GetNumberOfTenants)
			{
				rosterRef.UpdateTenantHappiness(trashHappinessLoss);
			}

			// The int overload excludes the upper bound, so 1 or 2 pieces spawn.
			int randomVal = UnityEngine.Random.Range(1, 3);
			PlaceRandomTrashObject(randomVal);

			timeSinceTrashSpawn = 0f;
		}
	}

	//Places a random trash object at a random node
	public void PlaceRandomTrashObject()
	{
		PlaceRandomTrashObject(1);
	}

	public void PlaceRandomTrashObject(int numberOfTrash)
	{
		//List of all the availale trash nodes for trash placement
		List<TrashNode> availableNodes = new List<TrashNode>();

		//Adding all current trash nodes to the available list
		foreach (tile tileDatabase in mainRef.TileData.GetDatabase())
		{
			foreach(TrashNode currNode in tileDatabase.trashNodes)
			{
				//if the node is not currently in use, it is available
				if(!currNode.IsNodeInUse)
					availableNodes.Add(currNode);
			}
		}

		//if the number of tras is more than the available
		//number of nodes, thena adjust the number to be equal
		int adjustedNumberOfTrash = numberOfTrash; //Adjusted number of trash placements

		// Clamped to the number of free nodes. With none free, nothing is placed.
		if (adjustedNumberOfTrash > availableNodes.Count)
		{
			adjustedNumberOfTrash = availableNodes.Count;
		}
		
		//Placing random trash at random nodes
		for(int i = 0; i < adjustedNumberOfTrash; ++i)
		{
			int randomNodeIndex = UnityEngine.Random.Range(0, availableNodes.Count);
			TrashNode pickedNode = availableNodes[randomNodeIndex];

			//Randomizing the trash index
			int randomTrashIndex = UnityEngine.Random.Range(0, availableTrash.Count);

			//placing the trash at the node location
			GameObject trashHolder =  (GameObject)Instantiate(trashPrefab, pickedNode.GetPosition, availableTrash[randomTrashIndex].TrashRotation);
			TrashEntity addToTrash = new TrashEntity(availableTrash[randomTrashIndex], trashHolder);
			addToTrash.TrashNode = pickedNode;

			//This node is now in use
			addToTrash.TrashNode.IsNodeInUse = true;

			//Adding the node to the list of trash entities
			trashEntities.Add(addToTrash);

			//Removing node from available nodes
			availableNodes.Remove(pickedNode);

		}
	}

	//Shows the money picked up from a piece of trash
	private void CreateMoneyIcon(TrashEntity t)
	{
		//Play the picked up trash sound
		audioSource.PlayOneShot(trashSound);

		Texture2D moneyToDisplay = null;

		// Only values 1, 5 and 10 have an icon. Other values get a null texture.
		switch (t.TrashValue)
		{
			case 1:
				moneyToDisplay = moneyTexture1;
				break;
			case 5:
				moneyToDisplay = moneyTexture5;
				break;
			case 10:
				moneyToDisplay = moneyTexture10;
				break;
		}

		//Creating a new copy of a trash game object to use as a money icon
		GameObject temp = (GameObject) Instantiate(trashPrefab, t.TrashNode.GetPosition, Quaternion.identity);
		temp.transform.localScale *= 2.0f;

		Material m = new Material(Shader.Find("Transparent/Diffuse"));
		m.mainTexture = moneyToDisplay;
		temp.GetComponent<Renderer>().material = m;

		moneyIcons.Add (temp);
	}

	/// <summary>
	/// Trash is bad when pieces reach non-grass tiles × 5; for example, 4 tiles gives 20 pieces.
	/// With no TileData it returns false.
	/// </summary>
	public bool IsTrashInABadState()
	{
		if(mainRef.TileData == null)
		{
			return false;
		}

		int numberOfTiles = mainRef.TileData.GetNumberOfNonGrassTiles();// Current number of tiles
		
		//When the trash is greater than # of total trash piles multiplier.
		if(trashEntities.Count >= (numberOfTiles * numberOfTrashNodesPerTile))
			return true;

		return false;
	}
	#endregion
}
