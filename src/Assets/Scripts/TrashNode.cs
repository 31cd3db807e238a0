/*
 * Pairs a GameObject with an in-use flag that starts false; GetPosition reads the object's world
 * position, so NodeObject must be set.
 */
using UnityEngine;

public class TrashNode {

	private bool isNodeInUse;
	private GameObject nodeObject;

	public TrashNode(GameObject nodeGameObject) {
		nodeObject = nodeGameObject;
	}

	public bool IsNodeInUse {
		get {
			return isNodeInUse;
		}
		set {
			isNodeInUse = value;
		}
	}

	public GameObject NodeObject {
		get {
			return nodeObject;
		}
		set {
			nodeObject = value;
		}
	}

	public Vector3 GetPosition {
		get{ return this.nodeObject.transform.position; }
	}
}
