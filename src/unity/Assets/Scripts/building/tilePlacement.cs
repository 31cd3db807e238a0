/*
 * Inspector-set component field naming the tile type to build, grass by default.
 */
using UnityEngine;

public class tilePlacement : MonoBehaviour {
	
	public tileTypes TypeOfTileToBuild = tileTypes.grass;
}
