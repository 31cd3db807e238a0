/*
 * Singleton that holds every tile in the building. On Awake it builds the list from tile-tagged
 * scene objects and classifies each one by its clone name. After a save is loaded, OnDeserialized
 * re-places the non-grass tiles through buildingInterface, reconnects each tile to the world
 * object at its saved position, restores rooms, refreshes house values, room textures and nodes,
 * and then rebuilds the trash nodes. The remaining methods query, add and remove tiles by index or
 * by position. hasAdjacent tests the four grid neighbours that lie tileSize away.
 */
using UnityEngine;
using System.Collections.Generic;

public class tileDatabase : MonoBehaviour {

	[SerializeThis]
	private List<tile> database = new List<tile>();
	
	private int tileSize;
	
	[DoNotSerialize]
	private static tileDatabase mInst = null; // static instance property
	/// <summary>
	/// Returns null until the first Awake has run.
	/// </summary>
	public static tileDatabase Instance() { return mInst; } //accessor
	
	
	// Properties
	public int TileSize{
		get {return tileSize;}
		set {tileSize = value;}
	}
	
	[DoNotSerialize]
	public int DatabaseSize{
		get {return database.Count;}
	}
	
	void Awake () {
		// Only the first instance becomes the singleton; any later instance still fills its own
		// list.
		if(!mInst) mInst = this;
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("tile");
		
		foreach(GameObject go in gos) {
			// Names carry Unity's "(Clone)" suffix for instantiated prefabs. Any other tagged
			// object is logged and left out, so boundary objects never enter the list here.
			switch(go.name) {
			case "CircularTile(Clone)":
				database.Add (new tile(tileTypes.circular, go));
				break;
			case "OutdoorTile(Clone)":
				database.Add (new tile(tileTypes.outdoor, go));
				break;
			case "StraightTile(Clone)":
				database.Add (new tile(tileTypes.straight, go));
				break;
			case "Grass(Clone)":
				database.Add (new tile(tileTypes.grass, go));
				break;
			default:
				Debug.LogWarning("Invalid name for tile: " + go.name);
				break;
			}
		}
		

		foreach(tile t in database) {
			if(t.TileObject.name == "Grass(Clone)") {
				t.tileType = tileTypes.grass;
			}
		}
	}
	
	// Will be called imediatly after the game is loaded.
	private void OnDeserialized() {
		
		// First, Repopulate the world with the proper tiles.
		foreach(tile t in database){
			// Placement has to run first so that world objects exist at the saved positions before
			// the next loop looks them up.
			if(t.tileType != tileTypes.grass){
				buildingInterface.Instance().PlaceTileAfterLoad(t.tileType, t.Location);
			}
		}
		
		foreach(tile t in database){
			// Only tiles whose object reference is still empty are reconnected, by matching the
			// saved Location against live positions.
			if(t.TileObject == null){
				GameObject returnTileObject = FindTileInWorld(t.Location);
				t.TileObject = returnTileObject;
			}
		}
		
		foreach(tile t in database){
			// Rooms are restored only for buildable tiles, so grass and boundary tiles are
			// skipped.
			if(t.tileType != tileTypes.grass && t.tileType != tileTypes.boundary){
				buildingInterface.Instance().SetRooms(t);
			}
		}


		// Update System values
		managerInterface.Instance().UpdateHouseValues();
		buildingInterface.Instance().InitializeRoomTextures();
		mainInterface.Instance().nInterface.updateNodes();

		// This runs last because it needs each tile's reconnected TileObject; a tile left without
		// a match would have a null object here.
		foreach(tile t in database){
			t.InitializeTrashNodes();
		}
	}
	
	public int GetNumberOfNonGrassTiles() {
		int nonGrass = 0;
		foreach(tile t in database) {
			if(t.tileType != tileTypes.grass) {
				nonGrass++;
			}
		}
		return nonGrass;
	}
	
	/// <summary>
	/// Uses Unity's Vector3 equality, which allows a tiny tolerance, and returns the first tagged
	/// object found at that position, or null.
	/// </summary>
	public GameObject FindTileInWorld(Vector3 location) {
		List<GameObject> tiles = new List<GameObject>(GameObject.FindGameObjectsWithTag("tile"));
		foreach(GameObject go in tiles) {
			if(go.transform.position == location) return go;
		}
		return null;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void initializeTiles() {
		foreach(tile t in database){
			t.Initialize (t.tileType, false);
		}
	}
	
	public List<tile> GetDatabase() {
		return database;
	}
	
	public void addTile(tile newTile) {
		database.Add(newTile);
	}
	
	/// <summary>
	/// Destroys the object immediately and then drops the entry; num must be a valid index.
	/// </summary>
	public void removeTile(int num) {
		Object.DestroyImmediate(database[num].TileObject);
		database.Remove(database[num]);
	}
	
	public Vector3 getActualLocation(int num){
		return database[num].TileObject.transform.position;
	}
	
	public bool hasNull(){
		for(int i = 0; i < database.Count; i++){ if(database[i] == null) return true; }
		return false;
	}
	
	/// <summary>
	/// Rebuilds the list without null entries and keeps the original order.
	/// </summary>
	public void resetDatabase() {
		List<tile> temp = new List<tile>();
		for(int i = 0; i < database.Count; i++) {
			if(database[i] != null) {
				temp.Add(database[i]);
			}
		}
		database = temp;
	}
	
	public void clearDatabase(){
		// i stays at 0, so each pass removes the current head until the list is empty.
		for(int i = 0; i < database.Count; i = i){
			Object.DestroyImmediate(database[0].TileObject);
			database.Remove(database[0]);
		}						
	}
	
	/// <summary>
	/// Returns true when the position is free. It compares against live object positions, not saved
	/// Locations.
	/// </summary>
	public bool checkLocation(Vector3 location){
		for(int i = 0; i < database.Count; i++){
			if(location == database[i].TileObject.transform.position) return false;
		} return true;
	}
	
	public tile FindTileAtLocation(Vector3 location) {
		foreach(tile t in database){
			if(t.Location == location) return t;
		}
		return null;
	}
	
	//---------------------------------
	// Determines weather a tile is adjected or not, so that the
	// new position can be successfully placed on the board
	public bool hasAdjacent(Vector3 location){
		int ind = 0;
		Vector3 check;
		foreach(tile t in database){
			if(t.tileType != tileTypes.grass) {
				Vector3 obj_loc = t.Location;
				
				check = new Vector3(location.x + tileSize, obj_loc.y, location.z);
				if(check == t.Location) return true;
				
				check = new Vector3(location.x - tileSize, obj_loc.y, location.z);
				if(check == t.Location) return true;
				
				check = new Vector3(location.x, obj_loc.y, location.z + tileSize);
				if(check == t.Location) return true;
				
				check = new Vector3(location.x, obj_loc.y, location.z - tileSize);
				if(check == t.Location) return true;
			}
			ind ++;
		}
		return false;
	}
}
