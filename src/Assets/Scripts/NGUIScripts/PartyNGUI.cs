/*
 * Timed party screen. Every frame it holds the calendar paused and counts PartyTimer down. When
 * the timer reaches zero it stops the party sound, calls CreateNGUI if there was no party,
 * unpauses the calendar and destroys itself. isParty is read from EventInterface in Start and can
 * be changed through SetParty.
 */
using UnityEngine;

public class PartyNGUI : MonoBehaviour
{
	private Calendar cal;
	private mainInterface main;
	private static PartyNGUI mInst;
	private bool isParty = true;
	public float PartyTimer = 8f;

	public void SetParty(bool setting) {
		isParty = setting;
	}

	public static PartyNGUI Instance() {
		return mInst;
	}

	// Use this for initialization
	void Start()
	{
		//Use the singleton pattern
		if (!mInst)
		{
			mInst = this;
		}

		isParty = EventInterface.Instance().GetParty();
		cal = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<Calendar>();
		main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Pauses again whenever the calendar is running, so the game clock does not advance while
		// this screen exists.
		if(!cal.IsGamePaused) {
			cal.Pause(this);
		}
		PartyTimer -= Time.deltaTime;
		if(PartyTimer <= 0) {
            mainInterface.audioManager.StopPartySound();
			if(!isParty) {
				main.CreateNGUI();
			}
			cal.Unpause(this);
			Destroy(gameObject);
		}
	}
}
