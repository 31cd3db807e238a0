using UnityEngine;

/// <summary>
/// Pause-menu button. With backToMenu set, it starts saving, or reloads the current level when Lose
/// is set or saving is off. Otherwise it closes the pause menu and toggles the corner button.
/// </summary>
public class PauseButton : NGUIButton {
    public bool backToMenu = false;

    public Transform savingScreen;

    public bool doSaveGame = false;

    public bool Lose = false;
	
    protected override void DoWork() {
        base.DoWork();
        if (backToMenu)
        {
            Debug.Log("Back To Main Menu Called");
            if(!Lose && doSaveGame) {
                mainInterface.Instance().BeginSaveGameProcess(true);
            }
            else {
                Application.LoadLevel(Application.loadedLevelName);
            }
            
            
        }
        else
        {
            
            mainInterface.Instance().CreatePause(false);
            // Finds the first MainCornerNGUI under the same root; its Toggle closes that panel if
            // it is open.
            transform.root.GetComponentInChildren<MainCornerNGUI>().Toggle();
        }
    }
}
