using UnityEngine;
using System;

[SerializeAll]
public class nodeInterface : MonoBehaviour
{
	//Main referance
	mainInterface mainRef;

	GameObject TileNode;
	public GameObject startNode;
	public GameObject endNode;

	public void initialize(mainInterface main)
	{
		mainRef = main;
		updateNodes ();
	}

	public void updateNodes()
	{
		foreach (tile position1 in mainRef.TileData.GetDatabase())
		{
			if(position1.TileObject.name.Contains("Grass"))
				continue;
			
			Vector3 t = position1.TileObject.transform.position;
		
			foreach (tile position2 in mainRef.TileData.GetDatabase())
			{
				if(position2.TileObject.name.Contains("Grass"))
					continue;

				Vector3 u = position2.TileObject.transform.position;

				if (t.z + 50 == u.z && t.x == u.x){
					foreach (Transform child in position1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "N0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in position2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "S0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}
				
				if (t.z - 50 == u.z && t.x == u.x){
					foreach (Transform child in position1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "S0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in position2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "N0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}

				if (t.x + 50 == u.x && t.z == u.z){
					foreach (Transform child in position1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "E0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in position2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "W0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}
				
				if (t.x - 50 == u.x && t.z == u.z){
					foreach (Transform child in position1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "W0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in position2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "E0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}
			}	
		}
	}

	private void findPath(GameObject start, GameObject end)
	{
	}
}
