/*
 * Pairs a placed world GameObject with its tile type, saved position, rotation, a four-slot room
 * list and the trash nodes found under that object. The two-argument constructor reads the
 * position from the object, fills the room list with four nulls and scans the object's children
 * for trash. Initialize later chooses the prefab, icon and display name for a type. Objects are
 * removed through DestroyTileObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class tile {
	
	public tileTypes tileType;
	private GameObject tileObject;
	
	[SerializeThis]
	private Vector3 location;
	
	private enum tileRotations {none, one, two, three};
	[SerializeThis]
	private tileRotations tileRotation;
	
	/// <summary>
	/// The two-argument constructor fills this with four null slots; the parameterless constructor
	/// leaves it empty.
	/// </summary>
	[SerializeThis]
	private List<room> rooms = new List<room>();

	// Room Type: 0 1 2 3 
	// index    : 0 1 2 3
	
	[DoNotSerialize]
	public Texture icon;
	public string tileName;
	
	// Each tile also contains a reference to its trash
	[DoNotSerialize]
	public List<TrashNode> trashNodes = new List<TrashNode>();
	
	/// <summary>
	/// Leaves tileObject null and rooms empty, so TileObject must be assigned before
	/// InitializeTrashNodes is called.
	/// </summary>
	public tile(){
		
	}
	
	public tile(tileTypes type, GameObject tileObj) {
		tileType = type;
		TileObject = tileObj;
		// The position is copied once here, so Location does not follow the object if it moves
		// later.
		location = tileObject.transform.position;
		rooms.Add(null);
		rooms.Add(null);
		rooms.Add(null);
		rooms.Add(null);
		InitializeTrashNodes();
	}
	
	public GameObject TileObject { 
		get {return tileObject;}
		set {tileObject = value;}
	}
	
	public Vector3 Location {
		get {return location;}
	}
	
	public List<room> Rooms {
		get {return rooms;}
		set {rooms = value;}
	}
	
	/// <summary>
	/// The prefab is loaded only when there is no object yet or forceChange is true, so an already
	/// placed object is kept, while the icon, name and type are set on every call. The boundary
	/// case sets no icon or name.
	/// </summary>
	public void Initialize(tileTypes tileChoice, bool forceChange) {
		switch(tileChoice) {
		case tileTypes.straight:
			if(tileObject == null || forceChange) {
				tileObject = Resources.Load("Game Objects/Tiles/StraightTile") as GameObject;
			}
			icon = Resources.Load("Graphics/Building Interface/Room Stuff/Room Art/Tile/0 - Straight/T0") as Texture;
			tileName = "Straight";
			tileType = tileTypes.straight;
			break;
		case tileTypes.circular:
			if(tileObject == null || forceChange) {
				tileObject = Resources.Load("Game Objects/Tiles/CircularTile") as GameObject;
			}
			icon = Resources.Load("Graphics/Building Interface/Room Stuff/Room Art/Tile/1 - Circular/T1") as Texture;
			tileName = "Circular";
			tileType = tileTypes.circular;
			break;
		case tileTypes.outdoor:
			if(tileObject == null || forceChange) {
				tileObject = Resources.Load("Game Objects/Tiles/OutdoorTile") as GameObject;
			}
			icon = Resources.Load("Graphics/Building Interface/Room Stuff/Room Art/Tile/2 - Outdoor/T2")  as Texture;
			tileName = "Outdoor";
			tileType = tileTypes.outdoor;
			break;
		case tileTypes.grass:
			if(tileObject == null || forceChange) {
				tileObject = Resources.Load("Game Objects/Tiles/Grass") as GameObject;
			}
			icon = Resources.Load("Graphics/Building Interface/Room Stuff/Room Art/Tile/3 - Grass/T3")  as Texture;
			tileName = "Grass";
			tileType = tileTypes.grass;
			break;
		case tileTypes.boundary:
			if(tileObject == null || forceChange) {
				tileObject = Resources.Load("Game Objects/Tiles/Boundary") as GameObject;
			}
			tileType = tileTypes.boundary;
			break;
		}
	}
	
	// Use this instead of Destroy()
	public void DestroyTileObject() {
		if(tileObject != null) {
			Object.Destroy(tileObject);
		} else {
			Debug.LogWarning("Destroying a tileobject that is null");
		}
	}
	
	public void InitializeTrashNodes() {
		trashNodes = new List<TrashNode>();
		
		// The search also returns the object's own transform. Matching is a case-sensitive
		// substring test on "Trash", and the list is rebuilt on each call, so repeated calls do
		// not add duplicates.
		Transform[] trashes = tileObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform transform in trashes) {
			if(transform.name.Contains("Trash")){
				TrashNode tn = new TrashNode(transform.gameObject);
				trashNodes.Add(tn);
			}
		}
	}
}
