using UnityEngine;

public class EventPrompt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Takes the event type plus the text and cost for a left and a right choice.
	/// </summary>
	public void StartDisplay(eType type, string leftText, string rightText, float leftCost, float rightCost)
	{
	}
}
