/*
 * Shows a numeral texture for days 1 to 10 in one of the GUITexture slots, day d taking
 * Textures[d-1].
 */
using UnityEngine;

public class CalendarGUI : MonoBehaviour {
	
	public GUITexture[] DayTextures;
	public Texture[] Textures;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetTexture(int index, int day)
	{
		Debug.Log(index);
		// Days outside 1 to 10 keep this newly created texture.
		Texture someTexture = new Texture();
		if(day == 10)
		{
			someTexture = Textures[9];
		}
		if(day == 1)
		{
			someTexture = Textures[0];
		}
		if(day == 2)
		{
			someTexture = Textures[1];
		}
		if(day == 3)
		{
			someTexture = Textures[2];
		}
		if(day == 4)
		{
			someTexture = Textures[3];
		}
		if(day == 5)
		{
			someTexture = Textures[4];
		}
		if(day == 6)
		{
			someTexture = Textures[5];
		}
		if(day == 7)
		{
			someTexture = Textures[6];
		}
		if(day == 8)
		{
			someTexture = Textures[7];
		}
		if(day == 9)
		{
			someTexture = Textures[8];
		}
		
		// index must fall within DayTextures, and Textures needs at least day entries.
		DayTextures[index].texture = someTexture;
	}
	
	public void DisplayGUI()
	{
	}
}
