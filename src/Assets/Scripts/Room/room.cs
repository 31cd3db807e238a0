/*
 * Base data for a placed room: its GameObject, grid position, cost and material. The Material is
 * marked DoNotSerialize while its name is marked SerializeThis, so the name is the part kept along
 * with roomObject and roomPosition.
 */
using UnityEngine;

[SerializeAll]
public class room
{
	[SerializeThis]
	private GameObject roomObject;
	[SerializeThis]
	private RoomPosition roomPosition;
	private int roomCost;
	[DoNotSerialize]
	private Material roomMaterial;
	[SerializeThis]
	private string roomMaterialName = string.Empty;
	
	[DoNotSerialize]
	public int RoomCost {
		get {
			return roomCost;
		}
		
		set {
			roomCost = value;
		}
	}
	
	[DoNotSerialize]
	public Material RoomMaterial {
		get {
			return roomMaterial;
		}
		
		// Requires a non-null material, since its name is read at once to keep roomMaterialName in
		// step; setting RoomMaterialName directly does not change the material.
		set {
			roomMaterial = value;
			roomMaterialName = roomMaterial.name;
		}
	}
	
	[DoNotSerialize]
	public string RoomMaterialName {
		get {
			return roomMaterialName;
		}
		
		set {
			roomMaterialName = value;
		}
	}
	
	[DoNotSerialize]
	public GameObject RoomObject {
		get {
			return roomObject;
		}
		
		set {
			roomObject = value;
		}
	}
	
	[DoNotSerialize]
	public RoomPosition RoomPosition {
		get {
			return roomPosition;
		}
		
		set {
			roomPosition = value;
		}
	}
}
