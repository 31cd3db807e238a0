/*
 * Runs the building mode: touches pick a room slot or a grass tile, the change is previewed with
 * fading materials and a camera move, and then the player is charged and the room or tile is
 * applied. Each frame while Active, Update calls inputUpdate, which moves buildState from browsing
 * to view to finalize. SetCurrentRoom picks the BuildingButton, PayTime lets the finalize step
 * charge, and CancelPlacement always returns to browsing. The class also prices rooms from their
 * code strings, keeps the owned room lists, and reserves bedrooms for generated tenants.
 * initialize must run before Update, because the camera and interface references are set there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class buildingInterface : MonoBehaviour {
	/// <summary>
	/// inputUpdate switches on these values: browsing waits for a tap, view moves the camera to the
	/// target, and finalize waits for PayTime and then charges.
	/// </summary>
	public enum buildingState { browsing = 0, confirm = 1, view = 2, finalize = 3 };

	#region References
	[DoNotSerialize]private mainInterface mainRef;
	[DoNotSerialize]private managerInterface managerRef;
	[DoNotSerialize]private nodeInterface nodeRef;
	/// <summary>
	/// The manager interface, the roster and the camera are all looked up in initialize.
	/// </summary>
	[DoNotSerialize]private roster mRoster;
	[DoNotSerialize]public buildingState buildState;
	/// <summary>
	/// Filled by LoadResources with every texture under the Room Art resource folder.
	/// </summary>
	[DoNotSerialize]private List<Texture> buttons = new List<Texture> ();
	/// <summary>
	/// Icons made by AddButtonToActive. hitTest checks touches against them, and ClearActiveButtons
	/// and ResetButtons destroy them.
	/// </summary>
	[DoNotSerialize]private List<GUITexture> buttonsActive = new List<GUITexture>();
	[DoNotSerialize]public List<List<float>> bedroomValue = new List<List<float>> ();
	[DoNotSerialize]public List<List<float>> utilityValue = new List<List<float>> ();
	[DoNotSerialize]public List<List<float>> socialValue = new List<List<float>> ();
	#endregion

	#region Internals
	private char roomChar;

    private float initTouchY;
	/// <summary>
	/// True only while a BuildingButton is selected; browsing ignores slot taps without it.
	/// </summary>
	private bool canSelect;

	//Variables for the camera preview of the room & making sure
	//that callbacks for certain things are completed before moving onto
	//the next stage!
	private float zoomT;
	/// <summary>
	/// The zoomT value saved on entering view and restored when the camera pan finishes.
	/// </summary>
	private float startingZoomT;
	/// <summary>
	/// The camera's local position when the zoom starts; it is the Lerp origin for the whole zoom.
	/// </summary>
	private Vector3 camLerpPos;
	/// <summary>
	/// Set once PreviewRoom has made its materials and clone; PreviewRoomClear resets it.
	/// </summary>
	private bool previewInit;
	/// <summary>
	/// The direction of the previewT ping-pong: false fades the new room in, true fades it out.
	/// </summary>
	private bool previewTPulse;
	/// <summary>
	/// The cross-fade weight from 0 to 1 between the slot's current look and the new room.
	/// </summary>
	private float previewT;

	//Game objects and such for room management
	private GameObject previewRoom;
	/// <summary>
	/// prevRoomMat is a transparent copy of the slot's texture, newRoomMat shows the chosen room,
	/// and slotRoomMat keeps the slot's own material so it can be restored.
	/// </summary>
	private Material prevRoomMat;
	private Material newRoomMat;
	private Material slotRoomMat;

	//Tile placement
	[SerializeThis] public List<Bedroom> testRooms = new List<Bedroom>();
	/// <summary>
	/// True when the selected code starts with 'T'. Update then runs the tile flow in place of the
	/// room preview.
	/// </summary>
	private bool placingTile;
    private bool placingTileFluxInc = true;
	/// <summary>
	/// A value from 0 to 1 that bounces each second and drives the highlight and tile-swap alpha.
	/// </summary>
	private float placingTileFlux;
	private GameObject highlightTileRedO;
	private GameObject highlightTileGreenO;
	/// <summary>
	/// The screen position where the touch began; a release counts as a tap only within 20 pixels
	/// of it.
	/// </summary>
	private Vector2 firstScreenTouch;
	/// <summary>
	/// The position of the chosen green highlight, which sits 2 units above its tile, so placeTile
	/// and revertTile lower it before looking the tile up.
	/// </summary>
	private Vector3 tileLocation;
	private List<GameObject> highlightedTiles = new List<GameObject>();
	private GameObject previewStraight;
	private GameObject previewCircular;
	private GameObject previewOutdoor;
	private GameObject previewGrass;
	/// <summary>
	/// The grass preview object placed at the chosen location during finalize; it fades in against
	/// currTile.
	/// </summary>
	private GameObject tileToReplace;
	/// <summary>
	/// Set by PayTime. The finalize step only shows the popup until it is true, then charges once.
	/// </summary>
	private bool finalizeInit;
	/// <summary>
	/// True when the tapped slot already holds a lower room of the same kind. The cost is then 2/3
	/// and the tenant moves to the new bedroom.
	/// </summary>
	[DoNotSerialize]public bool isUpgrading;
	private managerInterface.PaymentType currentPaymentType;
	private float prevRoomValue;
	private float newRoomValue;

    /// <summary>
    /// The collider hit when the touch began; the release must hit the same one.
    /// </summary>
    private Transform firstTileLoc;
    private RaycastHit rayHit;
    /// <summary>
    /// Refreshed in Update from the first touch each frame, so on release it points at the release
    /// position.
    /// </summary>
    private Ray tileRay;
    /// <summary>
    /// The room slot picked in browsing; the preview, the camera target and placeRoom all act on
    /// it.
    /// </summary>
    private Transform tileLoc;
	private Camera myCamera;
	private cameraSliding camSliding;
	/// <summary>
	/// The preview tile made by SetTile; its object fades against tileToReplace.
	/// </summary>
	private tile currTile;
	/// <summary>
	/// Screen fractions added on every side of each button's bounds in hitTest.
	/// </summary>
	private float widthMargin;
    private float heightMargin;
    private float identicalTimer;
    private bool identicalActive;
    [DoNotSerialize]private bool isActive;
    
	/// <summary>
	/// The selected button. Its GetRoomCode, GetCost and GetSocial drive the preview, pricing and
	/// upgrade checks.
	/// </summary>
	[DoNotSerialize]private BuildingButton currentBuilding;
	[DoNotSerialize]public Transform buildingPopUp;
	/// <summary>
	/// The popup instance made by the Active setter.
	/// </summary>
	[DoNotSerialize]private Transform buildTrans;
	[DoNotSerialize]public Transform remodelApproval;
	[DoNotSerialize]public Transform remodelDeny;
	/// <summary>
	/// The approval or deny popup instance. While it exists, browsing taps on slots are ignored and
	/// no second popup is made.
	/// </summary>
	private Transform remodelPopUp;
	private static buildingInterface mInst;
	public int tileSize;
	/// <summary>
	/// The Building component under buildTrans; it holds the payment popup state (Toggle, IsPaying,
	/// IsDebit).
	/// </summary>
	private Building builds;
	/// <summary>
	/// Set once SetTile has run for the current tile code, so selecting it again does not make a
	/// second preview tile.
	/// </summary>
	private bool isBuilding;
	#endregion
	[SerializeThis] public List<Bedroom> bedroomsOwned = new List<Bedroom>();
    [SerializeThis] public List<UtilityRoom> utilityRoomsOwned = new List<UtilityRoom>();
    [SerializeThis] public List<SocialRoom> socialRoomsOwned = new List<SocialRoom>();

    #region Purchase Values
    /// <summary>
    /// Room price = base + (value - 1) * increment; for example, a value-2 bedroom costs 200 + 100
    /// = 300.
    /// </summary>
    public int baseBedroomCost = 200;
	public int incrementBedroomCost = 100;
	public int baseUtilityRoomCost = 250;
	public int incrementUtilityRoomCost = 100;
	public int baseSocialRoomCost = 300;
	public int incrementSocialRoomCost = 100;
	
    
    /// <summary>
    /// Star values of free, unreserved bedrooms, taken by GeneratePotentialTenants. reserveBedroom
    /// removes entries from it and giveBackBedroom adds them back.
    /// </summary>
    private List<int> roomValuesAvailable = new List<int>();
	#endregion

	#region Graphics
	/// <summary>
	/// Multiplies the zoomT rate, so the zoom lasts 1 / cameraSpeed seconds.
	/// </summary>
	public float cameraSpeed = 1f;
	#endregion
	#region Accessors and Mutators
	/// <summary>
	/// Turning it on makes the popup once and resets to browsing; turning it off destroys the
	/// popup. Unity reports a destroyed object as null, so a later activation makes it again.
	/// </summary>
	public bool Active{
		get{return isActive;}
		set{ isActive = value;
			if(isActive){
				if(buildTrans == null){
					mainRef.mInterface.CreateNGUI(ref buildTrans, buildingPopUp, Vector3.zero);
					buildState = buildingState.browsing;
                    builds = buildTrans.GetComponentInChildren<Building>();
                }
            }
			else if(buildTrans != null){
				Destroy(buildTrans.gameObject);
			}
        }
    }
	#endregion
	#region Singleton
	/// <summary>
	/// Returns the first instance that ran Awake; later instances never replace it.
	/// </summary>
	public static buildingInterface Instance(){
		return mInst;
	}
	void Awake(){
		if(!mInst)
			mInst = this;
	}
	#endregion
	#region Room Functionality
	/// <summary>
	/// Sets the cost of the room being bought.
	/// Cost is based on how many rooms of that type have been bought already.
	/// </summary>
	/// <param name="roomName">Room name.</param>
	public int GetRoomCost(string roomName){
		int index = 0;
		if(roomName.Length == 4) {
			index = 1;
		}
		else if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		
		int numOfType = 0;
		int cost = 0;
		switch(roomName[index]){
		case 'B':
			numOfType = GetRoomValue(roomName) - 1;
			cost = (numOfType * incrementBedroomCost) + baseBedroomCost;
			break;
		case 'U':
			numOfType = GetRoomValue(roomName) - 1;
			cost = (numOfType * incrementUtilityRoomCost) + baseUtilityRoomCost;
			break;
		case 'S':
			numOfType = GetRoomValue(roomName) - 1;
			cost = (numOfType * incrementSocialRoomCost) + baseSocialRoomCost;
			break;
		case 'T':
			cost = 1000;
			break;
		}
		return cost;
	}
	/// <summary>
	/// Gets the room value where the room name could be for "BX" where x is 1,2,3 or could be
	/// 0BX where X is 1,2,3.
	/// </summary>
	/// <returns>The room value.</returns>
	/// <param name="roomName">Room name.</param>
	public int GetRoomValue(string roomName){
		int index = 0;
		if(roomName.Length == 4) {
			index = 1;
		}
		else if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		
		int value = 0;

		switch(roomName[index]){ 
		case 'B':
			value = roomName[2] - '0' + 1;
			break;
		case 'U':
			//Two driver rooms
			value = roomName[3] - '0';
			value = ((value - 1) % 3) + 1;
			break;
		case 'S':
			value = GetSocialRoomValue(roomName);
			break;
		}
		return value;
	}

	/// <summary>
	/// The third character picks the subtype and the fourth usually sets the value. Cases 0 and 3
	/// use the digit as it is, and cases 2, 5 and 6 add 1. In case 1, digits up to 6 wrap onto 1–3
	/// and digits 7–9 give 4. Cases 4 and 7 are fixed at 4 and case 8 at 5. Any other third
	/// character returns its raw offset from '0'.
	/// </summary>
	public int GetSocialRoomValue(string roomName){
		if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		int value = roomName[2] - '0';
		
		switch(value){
		case 0:
			value = roomName[3] - '0';
			break;
		case 1:
			//Game Rooms
			value = roomName[3] - '0';
			if(value > 6){
				value = 4;
			}
			else{
				value = ((value - 1) % 3) + 1;
			}
			break;
		case 2:
			//Bars
			value = roomName[3] - '0';
			value = value + 1;
			break;
		case 3:
			//Computer Room
			value = roomName[3] - '0';
			break;
		case 4:
			//Exercise Room
			value = 4;
			break;
		case 5:
			//Library Room
			value = roomName[3] - '0';
			value = value + 1;
			break;
		case 6:
			//Littering
			value = roomName[3] - '0';
			value = value + 1;
			break;
		case 7:
			//Theater Room
			value = 4;
			break;
		case 8:
			//Custom Rooms
			value = 5;
			break;
		}
		
		return value;
	}

	/// <summary>
	/// The star value and cost both come from the code string; nothing here adds the room to an
	/// owned list.
	/// </summary>
	public Bedroom CreateNewBedRoom(string roomName){
		if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		
		Bedroom r = new Bedroom();
		r.StarValue = GetRoomValue(roomName);
		r.RoomCost = GetRoomCost(roomName);
		
		return r;
	}
	
	public UtilityRoom CreateNewUtilityRoom(string roomName){
		if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		
		UtilityRoom r = new UtilityRoom();
		r.UtilityValue = GetRoomValue(roomName);
		r.RoomCost = GetRoomCost(roomName);
		
		return r;
	}
	
	public SocialRoom CreateNewSocialRoom(string roomName){
		if(roomName.Length < 2){
			Debug.LogError("Invalid room name!");
		}
		
		SocialRoom r = new SocialRoom();
		r.SocialValue = GetRoomValue(roomName);
		r.RoomCost = GetRoomCost(roomName);
		
		return r;
	}

	/// <summary>
	/// Reloads each owned room's material by its saved name and applies it to its RoomObject, which
	/// SetRooms must already have set. Rooms with an empty material name are skipped.
	/// </summary>
	public void InitializeRoomTextures(){
        foreach(Bedroom room in bedroomsOwned){
            if(room.RoomMaterialName != string.Empty){
				Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/" + room.RoomMaterialName) as Material;
				room.RoomMaterial = m;
				room.RoomObject.GetComponent<Renderer>().material = m;
				room.RoomObject.name = room.RoomMaterialName;
			}
		}

		foreach(UtilityRoom room in utilityRoomsOwned){
			if(room.RoomMaterialName != string.Empty){
				Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/" + room.RoomMaterialName) as Material;
				room.RoomMaterial = m;
				room.RoomObject.GetComponent<Renderer>().material = m;
				room.RoomObject.name = room.RoomMaterialName;
			}
		}

		foreach(SocialRoom room in socialRoomsOwned){
			if(room.RoomMaterialName != string.Empty){
				Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/" + room.RoomMaterialName) as Material;
				room.RoomMaterial = m;
				room.RoomObject.GetComponent<Renderer>().material = m;
				room.RoomObject.name = room.RoomMaterialName;
			}
		}
	}

    /// <summary>
    /// The quadrant comes from the signs of local x and z. A zero x counts as left and a zero z as
    /// bottom.
    /// </summary>
    public RoomPosition DetermineRoomPosition(Transform newRoomTransform){
        Vector3 position = newRoomTransform.localPosition;
        bool isRightSide = true;
        
        if(position.x > 0){
            if(position.z > 0){
                return RoomPosition.topRight;
            }
            else{
                return RoomPosition.botRight;
            }
        }
        else{
            if(position.z > 0){
                return RoomPosition.topLeft;
            }
            else{
                return RoomPosition.botLeft;
            }
        }
    }

	/// <summary>
	/// GetComponentsInChildren also returns the tile's own transform, so it is kept too if its name
	/// starts with "R".
	/// </summary>
	List<Transform> GetRoomSlots(tile Tile){
		List<Transform> Children = new List<Transform>(Tile.TileObject.GetComponentsInChildren<Transform>());
		List<Transform> roomSlots = new List<Transform>();
		foreach(Transform child in Children){
			if(child.name.StartsWith("R")){
				roomSlots.Add(child);
			}
		}

		return roomSlots;
	}

	/// <summary>
	/// Binds each saved room to the slot whose quadrant matches its stored RoomPosition.
	/// DetermineCorrectRoomSlot returns null when no slot matches.
	/// </summary>
	public void SetRooms(tile t){
		List<Transform> roomSlots = GetRoomSlots(t);
		foreach(room r in t.Rooms){
			if(r != null){
				r.RoomObject = DetermineCorrectRoomSlot(roomSlots, r);
				r.RoomObject.name = r.RoomMaterialName;
			}
		}
	}

	GameObject DetermineCorrectRoomSlot(List<Transform> possibleRoomSlots, room r){
		foreach(Transform roomSlot in possibleRoomSlots){
			if(DetermineRoomPosition(roomSlot) == r.RoomPosition){
				return roomSlot.gameObject;
			}
		}
		return null;
	}


    /// <summary>
    /// The type letter is read at index 1. setTileInScript must run while tileLoc is still the
    /// chosen slot: it stores the room in the tile's Rooms array and returns the slot tag. On an
    /// upgrade, the tenant of the old bedroom on this slot is moved to the new bedroom at its star
    /// value and the room is marked occupied. Renaming the slot to the code is what lets
    /// checkRoomPlacement read it later.
    /// </summary>
    public void placeRoom(string materialKey){
        room newRoom = null;
        switch(materialKey[1]){
        case 'B':
            newRoom = CreateNewBedRoom(materialKey);
            break;
        case 'U':
            newRoom = CreateNewUtilityRoom(materialKey);
            break;
        case 'S':
            newRoom = CreateNewSocialRoom(materialKey);
            break;
        default:
            Debug.LogError("Invalid room name!");
            break;
        }
		//Need to set up room parenting.
		Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/" + materialKey) as Material;
		newRoom.RoomMaterial = m;
		newRoom.RoomObject = tileLoc.gameObject;
		newRoom.RoomObject.tag = setTileInScript(newRoom);
		
		if(isUpgrading){
			foreach(Bedroom bedroom in bedroomsOwned){
				if(bedroom.RoomObject == tileLoc.gameObject){
					if(bedroom.currentTen == null){
						break;
					}
					if(bedroom.currentTen.GetName() != string.Empty){
						((Bedroom)newRoom).currentTen = bedroom.currentTen;
						bedroom.currentTen.OwnedBedroom = (Bedroom)newRoom;
                        bedroom.currentTen.roomValueChosen = ((Bedroom)newRoom).StarValue;
                        ((Bedroom)newRoom).CurrentRoomState = RoomState.Occupied;
					}
				}
			}
		}

		tileLoc.name = materialKey;
		tileLoc.gameObject.GetComponent<Renderer>().material = m;
		newRoom.RoomPosition = DetermineRoomPosition(newRoom.RoomObject.transform);

		managerRef.UpdateHouseValues();
    }

	/*
	 * What follows are all of the functions that render the inbetweens of 
	 * the Building Interface. Maybe, at some point, subdivide this so that
	 * it's not all in one page.
	 */
	public string setTileInScript(room newRoom){
		string returnString = string.Empty;
		foreach(tile t in mainRef.TileData.GetDatabase()){
			if(t.tileType != tileTypes.grass){
				Transform[] possibleRoomTransforms = t.TileObject.GetComponentsInChildren<Transform>();
				foreach (Transform r in possibleRoomTransforms)
				{
					if(r.tag == "roomSlot1" || r.tag == "roomSlot2" || r.tag == "roomSlot3" || r.tag == "roomSlot4"){
						
						if (r.transform == tileLoc)
						{
							switch(r.tag){
							case "roomSlot1":
								returnString = "roomSlot1";
								t.Rooms[0] = newRoom;
								break;
							case "roomSlot2":
								returnString = "roomSlot2";
								t.Rooms[1] = newRoom;
								break;
							case "roomSlot3":
								returnString = "roomSlot3";
								t.Rooms[2] = newRoom;
								break;
							case "roomSlot4":
								returnString = "roomSlot4";
								t.Rooms[3] = newRoom;
								break;
							default:
								
								break;
							}
						}
					}
				}
			}
		}
		return returnString;
	}

    /// <summary>
    /// The touch ray is refreshed even while inactive. inputUpdate runs before the preview choice,
    /// so a state change takes effect in the same frame. Leaving view or finalize clears a preview
    /// that was started.
    /// </summary>
    void Update()
    {
		if (Input.touchCount > 0) {
			tileRay = myCamera.ScreenPointToRay(Input.GetTouch(0).position);
		}
        if (isActive) {
            inputUpdate();
            if (!placingTile) {
                if (buildState == buildingState.view || buildState == buildingState.finalize) {
                    PreviewRoom();
                }
                else if (previewInit) {
                    PreviewRoomClear();                
                }
            }
            else {
                placingTileUpdate();
            }
        }
        else {
            ResetButtons();
        }
    }

    /// <summary>
    /// On the first call it saves the slot's material, puts a transparent copy in its place, and
    /// clones the slot 50 times wider in x and z to carry the new room's texture. After that each
    /// frame cross-fades: the slot's alpha is 1 - previewT and the clone's is previewT, so previewT
    /// 0.25 gives 0.75 and 0.25. previewT rises for one second, then falls, and repeats.
    /// </summary>
    private void PreviewRoom()
    {
        if (!previewInit) {
            prevRoomMat = new Material(Shader.Find("Transparent/Diffuse"));
			prevRoomMat.mainTexture = tileLoc.gameObject.GetComponent<Renderer>().material.mainTexture;

			if(prevRoomMat.mainTexture.name == "DefaultTile"){
				// The default texture is scaled to 0.48 horizontally, mirrored to -0.48 unless the
				// parent's name starts with 'S' or 'C'; RevertPlacingTile uses the same rule.
				if(tileLoc.parent.name[0] == 'S' || tileLoc.parent.name[0] == 'C'){
					prevRoomMat.mainTextureScale = new Vector2(0.48f, 1f);
				}
				else{
					prevRoomMat.mainTextureScale = new Vector2(-0.48f, 1f);
				}
			}

            newRoomMat = new Material(Shader.Find("Transparent/Diffuse"));
            string c = currentBuilding.GetRoomCode();
            Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/" + c) as Material;
            newRoomMat.mainTexture = m.mainTexture;

            slotRoomMat = tileLoc.gameObject.GetComponent<Renderer>().material;
            tileLoc.gameObject.GetComponent<Renderer>().material = prevRoomMat;

            previewRoom = Instantiate(tileLoc.gameObject, tileLoc.transform.position, tileLoc.transform.rotation) as GameObject;
						
			previewRoom.transform.localScale = new Vector3(previewRoom.transform.localScale.x * 50, previewRoom.transform.localScale.y, previewRoom.transform.localScale.z * 50);
			previewRoom.GetComponent<Renderer>().material = newRoomMat;
            previewInit = true;
        }
        else {
            //Store the current color of both of the room materials so that we can flux between them
            Color m1c = tileLoc.gameObject.GetComponent<Renderer>().material.color;
            tileLoc.gameObject.GetComponent<Renderer>().material.color = new Color(m1c.r, m1c.g, m1c.b, 1 - previewT);

            Color m2c = previewRoom.GetComponent<Renderer>().material.color;
            previewRoom.GetComponent<Renderer>().material.color = new Color(m2c.r, m2c.g, m2c.b, previewT);
            
			if (!previewTPulse) {
                previewT += Time.deltaTime;
                previewT = Mathf.Clamp01(previewT);
                if (previewT == 1) {
                    previewTPulse = true;
                }
            }
            else {
                previewT -= Time.deltaTime;
                previewT = Mathf.Clamp01(previewT);
                if (previewT == 0) {
                    previewTPulse = false;
                }
            }
        }
    }

    /// <summary>
    /// The slot's saved material is restored only if the slot still shows the preview copy, because
    /// placeRoom may already have given it the new room's material.
    /// </summary>
    public void PreviewRoomClear()
    {
        if (tileLoc && prevRoomMat && tileLoc.gameObject.GetComponent<Renderer>().material == prevRoomMat) {
            tileLoc.gameObject.GetComponent<Renderer>().material = slotRoomMat;
        }
        Destroy(prevRoomMat);
        Destroy(newRoomMat);
        prevRoomMat = newRoomMat = null;

        if (previewRoom) {
            Destroy(previewRoom.gameObject);
        }
        previewRoom = null;

        previewInit = false;
    }

    /// <summary>
    /// The loop reads four characters, so a slot name must have at least four. A slot still named
    /// "Room Slot N" is empty and goes straight to view as a new build. Otherwise its name is a
    /// room code: an upgrade needs the same type letter, the same third character for utility
    /// rooms, and a current value below GetSocial(). A value-2 slot with GetSocial() 3 passes, and
    /// value 3 is refused. A refusal shows the deny popup once.
    /// </summary>
    void checkRoomPlacement(Transform check)
    {
        string checkString = string.Empty;
        
        for(int i=0; i < 4; i++){
            checkString += check.name[i];
        }
        
        if (check.name == "Room Slot 1"
            || check.name == "Room Slot 2"
            || check.name == "Room Slot 3"
            || check.name == "Room Slot 4") {
            buildState = buildingState.view;
            startingZoomT = zoomT;
            mainRef.canSlide = false;
			isUpgrading = false;
            return;
        }
        
        int val = GetRoomValue(check.name);
        
		bool success = false;

		if(currentBuilding.GetRoomCode()[1] == check.name[1]){
			success = true;
			if(check.name[1] == 'U' && check.name[2] != currentBuilding.GetRoomCode()[2]){
				success = false;
			}
		}

        if(val >= currentBuilding.GetSocial()){
            success = false;
        }

		if(success){
			buildState = buildingState.view;
            startingZoomT = zoomT;
            mainRef.canSlide = false;
			isUpgrading = true;
		}

        if (!success && remodelPopUp == null) {
            managerRef.CreateNGUI(ref remodelPopUp, remodelDeny, remodelDeny.localPosition);
        }
    }

    void ClearActiveButtons()
    {
		// The index never advances; each pass removes the first element until the list is empty.
		for(int i = 0; i < buttonsActive.Count; i = i){
			GameObject.Destroy(buttonsActive[i].gameObject);
			buttonsActive.Remove(buttonsActive[i]);
		}
	}

    /// <summary>
    /// Makes an icon from the BaseIcon prefab with an 80x80 pixel inset, named after its texture so
    /// it can be told apart.
    /// </summary>
    void AddButtonToActive(Texture addedTexture)
    {
		GameObject b = Instantiate(Resources.Load("Graphics/Building Interface/Room Stuff/BaseIcon")) as GameObject;
		GUITexture t = b.GetComponent<GUITexture>();
		t.texture = addedTexture;
		t.transform.position = Vector3.up;
		t.pixelInset = new Rect(0,0,80,80);
        b.AddComponent<AdjustGUITextures>();
		b.name = addedTexture.name;
		buttonsActive.Add(t);
    }

    void ResetButtons()
    {
        for (int i = 0; i < buttonsActive.Count; i = i) {
			Destroy(buttonsActive[i].gameObject);
			buttonsActive.Remove(buttonsActive[i]);
		}
    }

    /// <summary>
    /// Reads Input.touches[0], so it is only called while a finger is down. A button covers its
    /// viewport position plus its inset size as a screen fraction, widened by the margins. With a
    /// 1000-pixel width, a button at x 0.1 covers 0.1 to 0.18 plus widthMargin. When buttons
    /// overlap, the one with the largest z wins.
    /// </summary>
    GUITexture hitTest()
    {
		Vector2 mPos = Vector2.zero;
		mPos = Input.touches[0].position;
        GUITexture compare = null;

		foreach (GUITexture button in buttonsActive) {
			if(mPos.x/Screen.width > button.transform.position.x - widthMargin){
				if(mPos.x/Screen.width < button.transform.position.x + button.pixelInset.width/Screen.width + widthMargin){
					if(mPos.y/Screen.height > button.transform.position.y - heightMargin){
						if(mPos.y/Screen.height < button.transform.position.y + button.pixelInset.height/Screen.height + heightMargin){
							if(compare != null ){
								if(compare.transform.position.z < button.transform.position.z){
									compare = button;
								}
							}
							else{
								compare  = button;
							}
						}
					}
				}
			}
		}
        return compare;
    }

    void placingTileUpdate()
    {
        //Flux the highlighted tiles so that the player can see them clearly

        placingTileFlux += placingTileFluxInc ? Time.deltaTime : -Time.deltaTime ;
		placingTileFlux = Mathf.Clamp01(placingTileFlux);

        if (placingTileFlux == 1 || placingTileFlux == 0) {
            placingTileFluxInc = !placingTileFluxInc;
        }

        foreach (GameObject t in highlightedTiles) {
            // Highlight alpha runs from 70/255 to 130/255 as the flux goes from 0 to 1.
            t.GetComponent<Renderer>().material.color = new Color(t.GetComponent<Renderer>().material.color.r, t.GetComponent<Renderer>().material.color.g, t.GetComponent<Renderer>().material.color.b, (70 + 60 * placingTileFlux) / 255);
        }
		// Before PayTime, the grass preview and its children fade with the flux while currTile
		// fades the other way, so the two tiles alternate.
		if(!finalizeInit){
			if (tileToReplace != null) {
				Color c = tileToReplace.GetComponent<Renderer>().material.color;
				tileToReplace.GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, placingTileFlux);
				foreach(Transform t in tileToReplace.transform){
					if(t.GetComponent<Renderer>() == null){
						continue;
					}
					t.GetComponent<Renderer>().material.color = new Color(t.GetComponent<Renderer>().material.color.r, t.GetComponent<Renderer>().material.color.g, t.GetComponent<Renderer>().material.color.b, placingTileFlux);
				}
			}
			if(currTile != null){
				currTile.TileObject.GetComponent<Renderer>().material.color = new Color(currTile.TileObject.GetComponent<Renderer>().material.color.r, currTile.TileObject.GetComponent<Renderer>().material.color.g, currTile.TileObject.GetComponent<Renderer>().material.color.b, 1 - placingTileFlux);
				foreach(Transform t in currTile.TileObject.transform){
					if(t.GetComponent<Renderer>() == null){
						continue;
					}
					t.GetComponent<Renderer>().material.color = new Color(t.GetComponent<Renderer>().material.color.r, t.GetComponent<Renderer>().material.color.g, t.GetComponent<Renderer>().material.color.b, 1 - placingTileFlux);
				
				}
			}
		}

        //Check if the player has pressed on a tile location
        bool fingerDown = false;
        bool fingerJustDown = false;
        bool fingerJustUp = false;
        Vector3 fingerPosition = Vector2.zero;

        fingerDown = Input.touches.Length > 0;

		if (fingerDown) {
			fingerPosition = Input.GetTouch(0).position;
			fingerJustUp = Input.touches[0].phase == TouchPhase.Ended;
			fingerJustDown = Input.touches[0].phase == TouchPhase.Began;
		}
            

		if (fingerDown) {
			if (fingerJustDown) {
				this.firstScreenTouch = fingerPosition;
				tileRay = myCamera.ScreenPointToRay(fingerPosition);
				if(Physics.Raycast(tileRay.origin, tileRay.direction, out rayHit)){
					firstTileLoc = rayHit.transform;
				}
			}
			else if (fingerJustUp && Vector2.Distance(firstScreenTouch, fingerPosition) < 20) {
				if (Physics.Raycast(tileRay.origin, tileRay.direction, out rayHit) && rayHit.transform == firstTileLoc) {
					foreach (GameObject t in highlightedTiles) {
						if (rayHit.transform.position == t.transform.position && t.name == "greenTile") {
							tileLocation = t.transform.position;
						
							//Begin moving the camera towards the tile location
							buildState = buildingState.view;
							startingZoomT = zoomT;
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// Characters '0' to '3' pick straight, circular, outdoor or grass, and the preview is made 50
    /// units below the origin. Any other character leaves TileObject unset. Every non-grass tile
    /// then gets a red highlight; grass tiles get a green one 2 units up only when hasAdjacent is
    /// true.
    /// </summary>
    void SetTile(char tileNum)
    {
        currTile = new tile();
        
        switch (tileNum) {
            case '0':
                currTile.Initialize(tileTypes.straight, false);
                currTile.TileObject = Instantiate(previewStraight, Vector3.up*-50, Quaternion.identity) as GameObject;
                break;
            case '1':
                currTile.Initialize(tileTypes.circular, false);
                currTile.TileObject = Instantiate(previewCircular, Vector3.up*-50, Quaternion.identity) as GameObject;
                break;
            case '2':
                currTile.Initialize(tileTypes.outdoor, false);
                currTile.TileObject = Instantiate(previewOutdoor, Vector3.up*-50, Quaternion.identity) as GameObject;
                break;
			case '3':
				currTile.Initialize(tileTypes.grass, false);
				currTile.TileObject = Instantiate(previewGrass, Vector3.up*-50, Quaternion.identity) as GameObject;
                break;
            default:
                break;
        }

        foreach (tile t in mainRef.TileData.GetDatabase()) {
            if (t.tileType == tileTypes.grass) {
                if (mainRef.TileData.hasAdjacent(t.Location)) {
                    GameObject NewTile = Instantiate(highlightTileGreenO, t.Location + Vector3.up*2, t.TileObject.transform.rotation) as GameObject;
					NewTile.name = "greenTile";
                    highlightedTiles.Add(NewTile);
                }
            }
            else {
                GameObject NewTile = Instantiate(highlightTileRedO, t.TileObject.transform.position + Vector3.up*2, t.TileObject.transform.rotation) as GameObject;
				NewTile.name = "redTile";
                highlightedTiles.Add(NewTile);
            }
        }
    }

    /// <summary>
    /// Lowering tileLocation by 2 brings it from the highlight height down to the tile's own
    /// position. Initialize runs before Instantiate, and the TileObject it leaves is the template
    /// for the new object. Trash nodes and the node graph are then rebuilt. zoomT goes back to 0 so
    /// the next view starts a fresh zoom.
    /// </summary>
    public void placeTile()
    {
        tileLocation -= Vector3.up * 2;
        tile t = mainRef.TileData.FindTileAtLocation(tileLocation);
        if (t != null) {
            t.DestroyTileObject();
            currTile.DestroyTileObject();
            t.Initialize(currTile.tileType, true);
            t.TileObject = Instantiate(t.TileObject, tileLocation, Quaternion.identity) as GameObject;
			t.InitializeTrashNodes();

            managerRef.mainRef.nInterface.updateNodes();
        }
        zoomT = 0;
    }

	/// <summary>
	/// Rebuilds a saved tile type at a location. Any world object FindTileInWorld returns there is
	/// destroyed first so no duplicate remains.
	/// </summary>
	public void PlaceTileAfterLoad(tileTypes type, Vector3 location){
        tile t = mainRef.TileData.FindTileAtLocation(location);
        if (t != null) {
            t.DestroyTileObject();
            GameObject replaceMe = mainRef.TileData.FindTileInWorld(t.Location);
            if(replaceMe != null){
                Destroy(replaceMe);
            }
            t.Initialize(type, true);
            t.TileObject = Instantiate(t.TileObject, location, Quaternion.identity) as GameObject;
			t.InitializeTrashNodes();
        }
        zoomT = 0;
    }
    
    /// <summary>
    /// Rebuilds the tile with its own previous type, which drops the grass preview made in
    /// finalize.
    /// </summary>
    public void revertTile()
    {
        tileLocation -= Vector3.up * 2;
        tile t = mainRef.TileData.FindTileAtLocation(tileLocation);
        if (t != null) {
            t.DestroyTileObject();
            currTile.DestroyTileObject();
            t.Initialize(t.tileType, true);
            t.TileObject = Instantiate(t.TileObject, tileLocation, Quaternion.identity) as GameObject;
        }
        zoomT = 0;
    }
    
    /// <summary>
    /// Returns the first match in list order, not the lowest-star one.
    /// </summary>
    public bool IsAvailableRoom(int bedroomReq, ref Bedroom bed){

        foreach (Bedroom b in bedroomsOwned) {
            if (b.CurrentRoomState != RoomState.Occupied && b.StarValue >= bedroomReq) {
                bed = b;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Snapshots free bedrooms that have no reserved tenant id into clonedRooms and
    /// roomValuesAvailable. Amount is capped by how many XML tenants remain beyond the roster, and
    /// the event arrays are resized only then. The first minElegible tenants are rerolled up to 50
    /// times until they fit the lowest remaining room and the total social value; that room is then
    /// removed, even if every roll failed. With rooms 1, 2 and 3, tenant 0 must need at most 1 and
    /// tenant 1 at most 2.
    /// </summary>
    public void GeneratePotentialTenants(int minElegible, int amount) {
        List<Bedroom> clonedRooms = new List<Bedroom>();
        
        roomValuesAvailable.Clear();

        foreach(Bedroom ap in bedroomsOwned){
			bool isUnreserved = true;
			if(ap.currentTen != null){
				if(ap.currentTen.GetId() != string.Empty){
					isUnreserved = false;
				}
			}
            
            if(ap.CurrentRoomState == RoomState.NotOccupied && isUnreserved){
                clonedRooms.Add(ap);
                roomValuesAvailable.Add(ap.StarValue);
            }
        }


		if(mRoster.tenants.Count + amount > XMLReader.Instance().GetCount()){
			amount = XMLReader.Instance().GetCount() - mRoster.tenants.Count;
			EventInterface.Instance().tenantState = new bool[amount];
			EventInterface.Instance().potentialTenants = new tenant[amount];
		}

		for (int i = 0; i < amount; i++) {
			mainRef.eInterface.SetPotentialTenants(i, mRoster.GenerateTenant());
			mainRef.eInterface.SetTenantState(i, false);

			if(i < minElegible){
				for(int j = 0; j < 50; j++){
					tenant t = mainRef.eInterface.GetPotentialTenants(i);
					if(CheckAvailableRooms(t.BedroomReq, clonedRooms) == null || t.SocialReq > mainRef.mInterface.GetTotalSocial){
						mainRef.eInterface.SetPotentialTenants(i, mRoster.GenerateTenant());
					}
					else{
						break;
					}
				}
                int index = 0;
                foreach(Bedroom c in clonedRooms){
                    // The loop stops right after Remove, so the collection is never read again
                    // after it changes.
                    if(c == GetLowestAvailableRoom(clonedRooms)){
                        clonedRooms.Remove(c);
                        break;
                    }
                    index++;
                }
			}
		}
	}

	/// <summary>
	/// Only the lowest free room is checked: with rooms 1 and 3 and a requirement of 2, it returns
	/// null.
	/// </summary>
	public Bedroom CheckAvailableRooms(int bedroomReq, List<Bedroom> availableRooms){
		Bedroom r = GetLowestAvailableRoom(availableRooms);
		if(r != null){
			if(bedroomReq <= r.StarValue){
				return r;
			}
			else{
				return null;
			}
		}
		return null;
	}

    /// <summary>
    /// Strict &lt; keeps the earliest room when star values tie. It returns null for an empty list
    /// or when every room is occupied.
    /// </summary>
    public Bedroom GetLowestAvailableRoom(List<Bedroom> availableRooms){
		Bedroom hold = null;
		int value = int.MaxValue;
		foreach(Bedroom ap in availableRooms){
			if(ap.CurrentRoomState != RoomState.Occupied){
				if(ap.StarValue < value){
					value = ap.StarValue;
					hold = ap;
				}
			}
		}
		return hold;
    }

	/// <summary>
	/// The exact-star pass ignores occupancy. If no exact match exists, the smallest star at or
	/// above the requirement is used, and null if there is none.
	/// </summary>
	public Bedroom GetAvailableBedroom(int starRequirement){
		Bedroom hold = null;
		foreach(Bedroom b in bedroomsOwned){
			if(b.StarValue == starRequirement){
				hold = b;
				break;
			}
		}
		if(hold == null){
			int value = int.MaxValue;
			foreach(Bedroom b in bedroomsOwned){
				if(b.StarValue >= starRequirement && b.StarValue < value){
					value = b.StarValue;
					hold = b;
				}
			}
		}
		return hold;
	}
	
	/// <summary>
	/// Answers from roomValuesAvailable, the snapshot kept by GeneratePotentialTenants,
	/// reserveBedroom and giveBackBedroom.
	/// </summary>
	public bool hasBedroom(int starValue){
		bool hasRoom = false;
		int smallestValue = starValue;
		foreach(int r in roomValuesAvailable){
			if(r >= starValue){
				hasRoom = true;
				break;
			}
		}
		return hasRoom;
	}

	/// <summary>
	/// Picks the smallest available value at or above starValue, bounded by the starting 3, so
	/// values above 3 are never chosen. With &lt;=, the last index among equal values wins: [2,3,2]
	/// with starValue 2 picks index 2. If nothing qualifies, it returns 3 and reserves nothing.
	/// Otherwise one entry is removed and the first free, unreserved bedroom with that star is
	/// linked to the tenant both ways.
	/// </summary>
	public int reserveBedroom(int starValue, tenant t){
		bool hasRoom = false;
		int smallestValue = 3;
		int collectionCount = 0;
        Debug.Log(roomValuesAvailable.Count);
		for(int i = 0; i < roomValuesAvailable.Count; i++){
            Debug.Log(roomValuesAvailable[i]);
			if(roomValuesAvailable[i] >= starValue && roomValuesAvailable[i] <= smallestValue){
				smallestValue = roomValuesAvailable[i]; ;
				collectionCount = i;
				hasRoom = true;
				Debug.Log("Success!" + smallestValue);
			}
		}

		if(hasRoom){
			Debug.Log("Room found! Tier " + smallestValue);
			smallestValue = roomValuesAvailable[collectionCount];
			roomValuesAvailable.Remove(roomValuesAvailable[collectionCount]);
			foreach(Bedroom b in bedroomsOwned){
				bool isUnreserved = true;
				if(b.currentTen != null){
					if(b.currentTen.GetId() != string.Empty){
						Debug.Log(b.currentTen.GetId() + " holds this room");
						isUnreserved = false;
					}
				}

				if(b.StarValue == smallestValue && b.CurrentRoomState == RoomState.NotOccupied && isUnreserved){
					b.CurrentRoomState = RoomState.Occupied;
					t.OwnedBedroom = b;
					b.currentTen = t;
                    t.roomValueChosen = b.StarValue;
					break;
				}
			}
		}

		return smallestValue;
	}

    /// <summary>
    /// The star value goes back into the pool even when no occupied bedroom holds this tenant's id.
    /// </summary>
    public void giveBackBedroom(int starValue, tenant t){
        roomValuesAvailable.Add(starValue);
        foreach(Bedroom b in bedroomsOwned){
            if(b.CurrentRoomState == RoomState.Occupied && b.currentTen.GetId() == t.GetId()){
                t.OwnedBedroom = null;
                t.roomValueChosen = 0;	
                b.CurrentRoomState = RoomState.NotOccupied;
                b.currentTen = null;
                break;
            }
        }
    }
    #endregion
    #region Initialization Functions
    /// <summary>
    /// The manager and roster come from a sibling named "Manager Interface" under this object's
    /// parent. All preview and placement flags start false.
    /// </summary>
    public void initialize(mainInterface main){
		mainRef = main;

		Transform manager = transform.parent.Find("Manager Interface");
        managerRef = manager.GetComponent<managerInterface>();
        mRoster = manager.GetComponent<roster>();
		
		myCamera = Camera.main;
		camSliding = myCamera.GetComponent<cameraSliding>();
		zoomT = 0;
        buildState = buildingState.browsing;
        widthMargin = mainRef.WidthMargin;
        heightMargin = mainRef.HeightMargin;
		finalizeInit = previewInit = previewTPulse = placingTile = false;
		canSelect = false;
        isActive = false;

		StartCoroutine(LoadResources());
	}
    
	/// <summary>
	/// Each 0.3-second wait delays loading, so the button textures and tile prefabs stay unset
	/// until the coroutine finishes.
	/// </summary>
	IEnumerator LoadResources()
	{
		yield return new WaitForSeconds(0.3f);

		foreach (var b in Resources.LoadAll("Graphics/Building Interface/Room Stuff/Room Art")) {
			Texture r = b as Texture;
			buttons.Add(r);
		}
		yield return new WaitForSeconds(0.3f);
		highlightTileGreenO = Resources.Load("Game Objects/Tiles/HighlightTileGreen") as GameObject;
		highlightTileRedO = Resources.Load("Game Objects/Tiles/HighlightTileRed") as GameObject;
        previewStraight = Resources.Load("Game Objects/Tiles/Preview/StraightTile") as GameObject;
        previewCircular = Resources.Load("Game Objects/Tiles/Preview/CircularTile") as GameObject;
        previewOutdoor = Resources.Load("Game Objects/Tiles/Preview/OutdoorTile") as GameObject;
		previewGrass = Resources.Load("Game Objects/Tiles/Preview/GrassTile") as GameObject;
	}


    #endregion
    #region Input Functions


    /// <summary>
    /// Picking a different code clears isBuilding so a new preview tile will be made. The old
    /// preview tile and highlights are always removed first. Tile codes start with 'T', and their
    /// second character goes to SetTile. Passing null clears the selection.
    /// </summary>
    public void SetCurrentRoom(BuildingButton cRoom)
    {
        if (cRoom && currentBuilding && currentBuilding.GetRoomCode() != cRoom.GetRoomCode()) {
            isBuilding = false;
        }

        if (currTile != null && currTile.TileObject) {
            currTile.DestroyTileObject();
        }

        currentBuilding = cRoom;
		
        canSelect = false;
        RemoveHighlightedTiles();
        highlightedTiles.Clear();
        placingTile = false;

        if(!currentBuilding){
            isBuilding = false;
        }

        if (currentBuilding) {
            canSelect = true;
            if (currentBuilding.GetRoomCode()[0] == 'T') {
                placingTile = true;
                if (!isBuilding) {
                    SetTile(currentBuilding.GetRoomCode()[1]);
                    isBuilding = true;
                }
            }
        }
    }

    private void inputUpdate()
    {
        switch (buildState) {
        case buildingState.browsing:
            bool fingerDown = false;
            bool fingerJustDown = false;
            bool fingerJustUp = false;

            fingerDown = Input.touches.Length > 0;
            if (fingerDown) {
                fingerJustUp = Input.touches[0].phase == TouchPhase.Ended;
                fingerJustDown = Input.touches[0].phase == TouchPhase.Began;
            }
		
            // Touches on an active icon are ignored. The ray starts at the camera and follows
            // tileRay's direction.
            if (fingerDown && hitTest() == null) {
                if (Physics.Raycast(myCamera.transform.position, tileRay.direction, out rayHit) && fingerJustDown) {
                    firstTileLoc = rayHit.transform;
                }
                else if (Physics.Raycast(myCamera.transform.position, tileRay.direction, out rayHit) && fingerJustUp && canSelect) {
					bool isOnLeftSide = false;
					// Hits whose screen x is below width / 2.25 are ignored; on a 1080-wide
					// screen, that is x < 480.
					if(myCamera.WorldToScreenPoint(rayHit.point).x < Screen.width/2.25f)
						isOnLeftSide = true;

                    if (rayHit.transform == firstTileLoc && canSelect && !isOnLeftSide) {
                        
                        tileLoc = rayHit.transform;

						//Find if the room is a room slot or not. If it is one, then reset
						//the time of the camera so that we can preview the room properly.
						bool isUpgradable = false;
						
						// Only the four room slot tags are accepted, and only while no remodel
						// popup is open.
						if(tileLoc.tag == "roomSlot1" || tileLoc.tag == "roomSlot2" || tileLoc.tag == "roomSlot3" || tileLoc.tag == "roomSlot4"){
							if(remodelPopUp == null){
								isUpgradable = true;
								previewT = 0;
							}
						}

						if(isUpgradable){
							Debug.Log("2");
							checkRoomPlacement(tileLoc);
						}
					}
                }
            }
            break;
            /*
			 * When a room slot is picked:
			 * -The state changes to view mode
			 * -The new texture is placed at the selected location
             * -The camera slides to the texture to preview it, awaiting confirmation
			 */
        case buildingState.view:
			builds.TurnOff();
			// On the first frame (zoomT 0), sliding is locked, the camera is made to follow, and
			// the start position is recorded. The camera then moves toward initFollowPos over 1 /
			// cameraSpeed seconds.
			if (zoomT == 0) {
                mainRef.canSlide = false;
                camSliding.forcingFollow = true;
                camSliding.follow.localPosition = camSliding.initFollowPos;
                camLerpPos = mainRef.cam.transform.localPosition;

                zoomT += Time.deltaTime * cameraSpeed;

                mainRef.cam.transform.localPosition = Vector3.Lerp(camLerpPos, camSliding.initFollowPos, zoomT);
            }
            else if (zoomT > 0 && zoomT < 1) {
                zoomT += Time.deltaTime * cameraSpeed;
                zoomT = Mathf.Clamp01(zoomT);

                mainRef.cam.transform.localPosition = Vector3.Lerp(camLerpPos, camSliding.initFollowPos, zoomT);
            }
            else {
				//Need to find out where the camera is viewing as plane wise
				//in order to have it maintain it's correct view. This should be
				//fine graph-wise, as we're just moving the lookAt position by a scalar
				Ray cameraRay = new Ray(mainRef.cam.transform.position, mainRef.cam.transform.forward);
				float scalar = 0;
				new Plane(Vector3.up, placingTile ? tileLocation : tileLoc.position).Raycast(cameraRay, out scalar);
				Vector3 posOnPlane = mainRef.cam.transform.position + mainRef.cam.transform.forward * scalar;
				Vector3 deltaVec = posOnPlane - mainRef.cam.transform.position;
				Vector3 finalPos = placingTile ? tileLocation:tileLoc.position;
				Vector3 movePos = new Vector3 (finalPos.x - deltaVec.x, //Height will always be 0, so no need to bother with the y component
				                               mainRef.cam.transform.position.y, finalPos.z - deltaVec.z);
				if (Vector3.Distance (mainRef.cam.transform.position, movePos) > 0.5f) {
					// Each frame covers 2 * deltaTime of the remaining gap: at 0.02 seconds a
					// 10-unit gap shrinks by 0.4.
					mainRef.cam.transform.parent.position -= ((mainRef.cam.transform.parent.position - movePos) * Time.deltaTime * 2);
				}
                else if (Vector3.Distance(mainRef.cam.transform.parent.position, movePos) <= 0.5f) {
                    buildState = buildingState.finalize;
                    zoomT = startingZoomT;
                }
            }
            break;
            case buildingState.finalize:
			if(!placingTile){
				// Until PayTime, this opens the payment popup and, for an upgrade, the approval
				// popup once.
				if (!this.finalizeInit) {
					if (!builds.IsPaying) {
						builds.Toggle(true);

						if (isUpgrading) {
							if(remodelPopUp == null){
								managerRef.CreateNGUI(ref remodelPopUp, remodelApproval, remodelDeny.localPosition);
							}
						}
					}
				}
				else {
					bool didAttemptToPay = false;

                int cost = currentBuilding.GetCost();

                if(isUpgrading){
                    // Integer math: 300 gives 200 and 250 gives 166.
                    cost = cost*2/3;
                }
                
                if (builds.IsDebit()) {
                        didAttemptToPay = mainRef.mInterface.SubtractFunds(managerInterface.PaymentType.Debit, cost);
                    }
                    else {
                        // Credit payments pass the cost negated, while debit passes it as it is.
                        didAttemptToPay = mainRef.mInterface.SubtractFunds(managerInterface.PaymentType.Credit, -cost);
                    }
                    
                    if (didAttemptToPay) {
						mainRef.mInterface.AddHousePaid(cost);
						placeRoom(currentBuilding.GetRoomCode());
						
						foreach(tenant t in roster.Instance().tenants){
							Debug.Log(t.BonusRoom.Remove(4));
							Debug.Log(currentBuilding.GetRoomCode());

							// A tenant gets the dream room when the first four characters of its
							// BonusRoom equal the placed code.
							if(t.BonusRoom.Remove(4) == currentBuilding.GetRoomCode() && !t.HasDreamRoom()){
								t.GotDreamRoom();
							}
						}
                    }

					mainRef.RefreshNGUI();

                    // This runs whether or not the payment worked; the flag decides whether
                    // CancelPlacement reverts the change.
                    CancelPlacement(didAttemptToPay);
                }
			}
			else{
				// Each frame before PayTime, the highlights are cleared and the target tile's
				// object is replaced by a fresh grass preview, with the preview tile moved onto
				// it.
				if(!this.finalizeInit){
					builds.Toggle(true);
					RemoveHighlightedTiles();
					highlightedTiles.Clear();
					tile t = mainRef.TileData.FindTileAtLocation(tileLocation - Vector3.up *2);
					if (t  != null) {
						t.DestroyTileObject();
						t.TileObject = Instantiate(previewGrass, tileLocation - Vector3.up *2, Quaternion.identity) as GameObject;
						tileToReplace = t.TileObject;
						currTile.TileObject.transform.position = tileToReplace.transform.position;
					}
				}
				else{
					// Tiles are charged the full button cost with no upgrade discount.
					bool didBuy = false;
					if(builds.IsDebit()){
						didBuy = mainRef.mInterface.SubtractFunds(managerInterface.PaymentType.Debit, currentBuilding.GetCost());
					}
					else{
						didBuy = mainRef.mInterface.SubtractFunds(managerInterface.PaymentType.Credit, -currentBuilding.GetCost());
					}
					
					if(didBuy){
						mainRef.mInterface.AddHousePaid(currentBuilding.GetCost());
						PreviewRoomClear();
						placeTile();
					}
					
					if(!didBuy){
						revertTile();
					}
					
					isBuilding = false;

					mainRef.RefreshNGUI();

					CancelPlacement(didBuy);
				}
			}
			break;
		default:
			break;
		}
	}

    /// <summary>
    /// Only the objects are destroyed; callers clear highlightedTiles themselves when the entries
    /// must go.
    /// </summary>
    void RemoveHighlightedTiles()
    {
        foreach (GameObject t in highlightedTiles) {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Puts the default floor material on the slot at full alpha, using the same 0.48 scale and
    /// mirroring rule as PreviewRoom.
    /// </summary>
    public void RevertPlacingTile()
    {
        previewT = 0;
        Material m = Resources.Load("Graphics/Building Interface/Room Stuff/Materials/default_tile_floor") as Material;
        tileLoc.gameObject.GetComponent<Renderer>().material = m;
        if (tileLoc.gameObject.GetComponent<Renderer>().material.HasProperty("_Color")) {
            Color c = tileLoc.gameObject.GetComponent<Renderer>().material.color;
            tileLoc.gameObject.GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, 1);
        }

		if(tileLoc.parent.name[0] == 'S' || tileLoc.parent.name[0] == 'C'){
			tileLoc.gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(0.48f, 1f);
		}
		else{
			tileLoc.gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-0.48f, 1f);
		}
    }



    /// <summary>
    /// The next finalize frame charges the player and then resets through CancelPlacement.
    /// </summary>
    public void PayTime()
    {
        finalizeInit = true;
    }

    /// <summary>
    /// SetCurrentRoom(null) runs first to clear the selection, the preview tile and the highlights.
    /// The popup, preview and state flags are then reset and the camera is released.
    /// </summary>
    public void CancelPlacement(bool didBuy)
    {
		if(!didBuy && placingTile){
			revertTile();
			RemoveHighlightedTiles();
		}

        SetCurrentRoom(null);
		builds.Toggle(false);
        PreviewRoomClear();
        buildState = buildingState.browsing;
		isUpgrading = false;
        previewInit = false;

        previewT = 0;
        ClearActiveButtons();

        finalizeInit = false;
        mainRef.canSlide = true;

        if (currTile != null && currTile.TileObject && didBuy) {
            currTile.DestroyTileObject();
        }
        // The slot's alpha goes back to 1 after a failed room purchase, because the preview had
        // faded it.
        if (!didBuy && !placingTile && tileLoc && tileLoc.gameObject.GetComponent<Renderer>().material.HasProperty("_Color")) {
            Color c = tileLoc.gameObject.GetComponent<Renderer>().material.color;
            tileLoc.gameObject.GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, 1);
        }

        camSliding.forcingFollow = false;
        placingTile = false;

		if(remodelPopUp != null){
			Destroy(remodelPopUp.gameObject);
		}
    }

	/// <summary>
	/// Drops tile placement and destroys the preview tile and highlights, so the next selection
	/// starts with nothing placed.
	/// </summary>
	public void SwitchedTabs(){
		isBuilding = false;
		RemoveHighlightedTiles();
		placingTile = false;
		canSelect = false;

		if (currTile != null && currTile.TileObject) {
			currTile.DestroyTileObject();
		}
	}
	#endregion
}
