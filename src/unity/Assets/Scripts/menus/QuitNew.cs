/*
 * Quits the application on DoWork, and on enable hides itself unless running as a macOS or Windows
 * standalone player.
 */
using UnityEngine;

public class QuitNew : MonoBehaviour {
	
	public void DoWork(){
		Application.Quit();
	}
	
	void OnEnable(){
		if(Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.WindowsPlayer){
			gameObject.SetActive(false);
		}
	}
}
