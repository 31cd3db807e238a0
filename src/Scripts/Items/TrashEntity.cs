/*
 * Describes a kind of trash as loaded from data: its texture, money value and rotation. Once
 * copied for placement, it also holds the scene object and trash node it occupies.
 */
using UnityEngine;

public class TrashEntity 
{
	#region [ Variables ]

	private Texture2D trashTexture;

	private int trashValue;

	private GameObject trashObject;

	private TrashNode trashNode;

	private Quaternion trashRotation = Quaternion.identity;

	#endregion

	#region [ Constructors ]

	// Default Constructor
	public TrashEntity()
	{
		
	}
	
	//Copy Constructor
	public TrashEntity(TrashEntity trash, GameObject trashObj)
	{
		trashTexture = trash.TrashTexture;
		trashValue = trash.TrashValue;
		trashRotation = trash.TrashRotation;

		trashObject = trashObj;
		// The copy leaves TrashNode unset, so the caller must assign it; the texture is applied to
		// the new object's material here.
		trashObject.GetComponent<Renderer>().material.mainTexture = trashTexture;
	}

	#endregion

	#region [ My Properties ]

	public Texture2D TrashTexture
	{
		get { return this.trashTexture; }
		set { trashTexture = value; }
	}
	
	public int TrashValue
	{
		get { return this.trashValue; }
		set { this.trashValue = value; }
	}

	public Quaternion TrashRotation
	{
		get { return this.trashRotation; }
		set { this.trashRotation = value; }
	}

	public GameObject TrashObject
	{
		get { return this.trashObject; }
		set { this.trashObject = value; }
	}

	public TrashNode TrashNode
	{
		get { return this.trashNode; }
		set { this.trashNode = value; }
	}

	#endregion
}
