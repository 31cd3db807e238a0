/*
 * A building-mode tab button. A click switches the scene's Building to this tab's state, unless
 * the tutorial step stored under the "Tutorial" PlayerPrefs key locks that tab.
 */
using UnityEngine;

public class BuildingTabs : NGUIButton {

    private Building build;
	
    public Building.State currState = Building.State.Bedroom;

    void Start() {
        build = transform.root.GetComponentInChildren<Building>();
    }

    protected override void DoWork() {
        bool canChange = Evaluate();

        if(canChange)
        {
            base.DoWork();
            build.ChangeState(currState);
        }
    }

    private bool Evaluate()
    {
		if(!PlayerPrefs.HasKey("Tutorial"))
			return true;
		
		int step = PlayerPrefs.GetInt("Tutorial");

		// With no tutorial key every tab is allowed. Past step 19 every tab is refused. At step 19
		// or below, the checks under 1000 always hold, so Expand and Bedroom stay locked for the
		// whole tutorial.
		if(step > 19)
			return false;
		
		//Tutorial building lockdown.
		if(step < 1000 && (currState == Building.State.Expand))
			return false;
		
		if(step < 1000 && (currState == Building.State.Bedroom))
			return false;
		
		// Example: at step 15, Utility passes, but Social is refused because 15 < 19. At step 17,
		// Utility is refused and Social is still locked.
		if(step < 12 || ((step > 16) && (currState == Building.State.Utility)))
			return false;
		
		if(step < 19 && (currState == Building.State.Social))
			return false;
		
		return true;
		
		
    }
}
