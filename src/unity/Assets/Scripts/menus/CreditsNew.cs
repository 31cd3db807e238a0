/*
 * Finds mainInterface on Start and, when DoWork is called, asks it to show the credits popup.
 */
using UnityEngine;

public class CreditsNew : MonoBehaviour {
	
	protected mainInterface main;
	
	// Use this for initialization
	void Start () {
		main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
	}
	
	public void DoWork(){
		main.PopUpCredits();
	}
}
