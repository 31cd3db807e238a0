/*
 * Links the path nodes of neighbouring tiles. initialize stores the main reference and calls
 * updateNodes, so TileData must already hold the tiles by then. updateNodes compares every pair of
 * non-grass tiles from the tile database. When two tiles sit exactly one TileSize apart on a
 * single axis, it adds the facing child node of the second tile to the node list of the facing
 * child of the first. Each pair is visited in both orders, so a link is made in each direction.
 */
using UnityEngine;
using System;

[SerializeAll]
public class nodeInterface : MonoBehaviour
{
	//Main referance
	mainInterface mainRef;

	/// <summary>
	/// Scratch holder for the child node found on the first tile of the current pair; it is
	/// overwritten for every matching pair.
	/// </summary>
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
		foreach (tile tile1 in mainRef.TileData.GetDatabase())
		{
			if(tile1.TileObject.name.Contains("Grass"))
				continue;
			
			Vector3 position1 = tile1.TileObject.transform.position;
		
			foreach (tile tile2 in mainRef.TileData.GetDatabase())
			{
				if(tile2.TileObject.name.Contains("Grass"))
					continue;

				Vector3 position2 = tile2.TileObject.transform.position;

				// Exact float comparison. With TileSize 10, tiles at (0,0,0) and (0,0,10) match
				// here, so N0 of the first tile receives S0 of the second.
				if (position1.z + mainRef.TileData.TileSize == position2.z && position1.x == position2.x){
					foreach (Transform child in tile1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "N0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in tile2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "S0")
						{
							// Only N0 is linked to S0 going north; the three branches below do the
							// same for south, east and west with their facing names.
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}
				
				if (position1.z - mainRef.TileData.TileSize == position2.z && position1.x == position2.x){
					foreach (Transform child in tile1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "S0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in tile2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "N0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}

				if (position1.x + mainRef.TileData.TileSize == position2.x && position1.z == position2.z){
					foreach (Transform child in tile1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "E0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in tile2.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "W0")
						{
							TileNode.GetComponent<node>().Nodes.Add(child.gameObject);
						}
					}
				}
				
				if (position1.x - mainRef.TileData.TileSize == position2.x && position1.z == position2.z){
					foreach (Transform child in tile1.TileObject.GetComponentsInChildren<Transform>())
					{
						if(child.name == "W0")
						{
							TileNode = child.gameObject;
						}
					}
					
					foreach (Transform child in tile2.TileObject.GetComponentsInChildren<Transform>())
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
