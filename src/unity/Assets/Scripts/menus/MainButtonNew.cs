/*
 * Starts either a new or a saved game through mainInterface. On Start, when no saved games exist,
 * it reports this to main; a continue button (isNew false) is greyed out and loses its Button
 * component so it can no longer be clicked.
 */
using UnityEngine;

public class MainButtonNew : MonoBehaviour {
	
	public bool isNew = true;
	protected mainInterface main;
	
	// Use this for initialization
	void Start () {
		main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
		if(!SaveAndLoadManager.DoSavedGamesExist()){
			main.SetHasSaved(false);
			if(!isNew){
				UnityEngine.UI.Image graySquare = gameObject.GetComponentInChildren<UnityEngine.UI.Image>();
				graySquare.color = Color.grey;
				UnityEngine.UI.Text grayText = gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
				grayText.color = Color.grey;
				Destroy(gameObject.GetComponent<UnityEngine.UI.Button>());
			}
		}
	}
	
	public void DoWork(){
		// isNew picks a new game or a continued one.
		main.PlayGame(isNew);
	}
}
