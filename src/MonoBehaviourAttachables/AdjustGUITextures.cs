/*
 * Scales the GUITexture pixel inset by screen height over 320, on Awake from the inset set in the
 * scene, or later from a given rectangle.
 */
using UnityEngine;

public class AdjustGUITextures : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
		
		GUITexture TempGUItexture = GetComponent<GUITexture>();
		
		// At height 640 every value doubles; at 320 it is unchanged.
		TempGUItexture.pixelInset = new Rect(TempGUItexture.pixelInset.x * Screen.height/320, TempGUItexture.pixelInset.y * Screen.height/320, TempGUItexture.pixelInset.width * Screen.height/320, TempGUItexture.pixelInset.height * Screen.height/320);
	}
	
	public void AdjustOnTheFly(Rect newPixelInset)
	{
		GUITexture TempGUItexture = GetComponent<GUITexture>();
		
		TempGUItexture.pixelInset = new Rect(newPixelInset.x * Screen.height/320, newPixelInset.y * Screen.height/320, newPixelInset.width * Screen.height/320, newPixelInset.height * Screen.height/320);
	}
}
