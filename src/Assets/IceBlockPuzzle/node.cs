/*
 * Builds a small fixed graph of waypoint GameObjects and picks random moves along it. In Awake
 * each node looks at every Transform under its parent (GetComponentsInChildren includes the parent
 * itself and all deeper descendants) and adds the ones whose names are its neighbours. The centre
 * CE links to N1, E1, S1 and W1. Each arm's 1 node links back to CE and out to its 0 and 2 nodes,
 * and E1 and W1 also link to E3 and W3. Every outer node links only to its arm's 1 node. Callers
 * then step from node to node with GetRandomNextNode.
 */
using UnityEngine;
using System;  
using System.Collections.Generic;
using System.Linq;

[DoNotSerialize]
public class node : MonoBehaviour {
	[DoNotSerialize]
	private List<GameObject> nodes = new List<GameObject>(); // All nodes that this node can go to
	[DoNotSerialize]
	public List<GameObject> Nodes {
		get{ return nodes; }
	}
	[DoNotSerialize]
	public Vector3 GetPosition {
		get{ return this.transform.position; }
	}

	
	/// <summary>
	/// Picks evenly among the neighbours; if the pick has the same name as prevNode and another
	/// neighbour exists, it redraws among the others. Names are compared, not object references.
	/// For example, with neighbours N0, N2, CE and prevNode N2 drawn at index 1, the redraw returns
	/// index 0 or 2.
	/// </summary>
	public GameObject GetRandomNextNode(node prevNode) {

		if (nodes.Count == 0) { 
			Debug.Log ("No reachable nodes from this node"); 
		}
		
		// Integer Random.Range excludes its upper bound, so this yields 0 to Count - 1.
		int index = UnityEngine.Random.Range(0, nodes.Count);
				
		if (nodes[index].name == prevNode.gameObject.name && nodes.Count > 1) {
			index = GetRandomWithExclusion(0, nodes.Count, index);
		}
		
		return nodes[index];
	}
	
	public GameObject GetRandomNextNode() {
		
		if (nodes.Count == 0) { 
			Debug.Log ("No reachable nodes from this node"); 
		}
		
		int index = UnityEngine.Random.Range(0, nodes.Count);
		
		return nodes[index];
	}

	
	/// <summary>
	/// Draws from start to end - 1 until the value differs from exclude; the caller's Count &gt; 1
	/// check keeps at least two values in range so the loop can end.
	/// </summary>
	private int GetRandomWithExclusion(int start, int end, int exclude) {
		bool contin = true;
		int value = 0;
		
		while (contin) {
			value = start + UnityEngine.Random.Range(0, end - start);
			if (value != exclude) {
				contin = false;
			}
		}
		
		return value;
	}

	/// <summary>
	/// A name outside the cases below leaves the list empty and only logs.
	/// </summary>
	private void Awake() {
		switch (gameObject.name) {
		case "CE":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "N1" || child.name == "E1" || child.name == "S1" || child.name == "W1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		
		case "N0":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "N1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "N1":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "N0" || child.name == "N2"
				    || child.name == "CE") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "N2":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "N1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "E0":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "E1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "E1":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "E0" || child.name == "E2"
				    || child.name == "CE" || child.name == "E3") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "E2":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "E1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "E3":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "E1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "S0":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "S1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "S1":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "S0" || child.name == "S2"
				    || child.name == "CE") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "S2":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "S1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "W0":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "W1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "W1":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "W0" || child.name == "W2"
				    || child.name == "CE" || child.name == "W3") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "W2":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "W1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		case "W3":
			foreach (Transform child in gameObject.transform.parent.GetComponentsInChildren<Transform>()) {
				if (child.name == "W1") {
					nodes.Add(child.gameObject);
				}
			}
			break;
		default:
			Debug.Log("Node " + this.gameObject.name + " has illegal name");
			break;
		}
	}
}
