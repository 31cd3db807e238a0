/*
 * On Awake, scales the GUIText font size with screen width against a 480-pixel base, using fixed
 * sizes for widths 480, 960 and 1024.
 */
using UnityEngine;

public class AdjustGUIText : MonoBehaviour {

	public int ScreenFontOriginal = 16;

	int ScreenFont4G;
	int ScreenFontPad;
	
		
	// Use this for initialization
	void Awake()
	{
		
		ScreenFont4G = ScreenFontOriginal * 2;
		ScreenFontPad = (int)(ScreenFontOriginal * 2.13f);
		
		// E.g. base 16 at width 720 gives 24.
		int TempScreenFont = (int)(ScreenFontOriginal * Screen.width / 480f);
		
		if (Screen.width == 480)
		{
			TempScreenFont = ScreenFontOriginal;
		} else if (Screen.width == 960)
		{
			TempScreenFont = ScreenFont4G;
		} else if (Screen.width == 1024)
		{
			TempScreenFont = ScreenFontPad;
		}
		
		GetComponent<GUIText>().fontSize = TempScreenFont;
	}
}
