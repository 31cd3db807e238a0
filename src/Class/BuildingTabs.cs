using UnityEngine;

public class BuildingTabs : NGUIButton {

    private Building build;
	
    public Building.State currState = Building.State.Bedroom;

    void Start() {
        build = transform.root.GetComponentInChildren<Building>();
    }

    protected override void DoWork() {
        bool biatch = Evaluate();

        if(biatch)
        {
            base.DoWork();
            build.ChangeState(currState);
        }
    }

    private bool Evaluate()
    {
		if(!PlayerPrefs.HasKey("Tutorial"))
			return true;
		
		int len = PlayerPrefs.GetInt("Tutorial");

		if(len > 19)
			return false;
		
		//Tutorial building lockdown.
		if(len < 1000 && (currState == Building.State.Expand))
			return false;
		
		if(len < 1000 && (currState == Building.State.Bedroom))
			return false;
		
		if(len < 12 || ((len > 16) && (currState == Building.State.Utility)))
			return false;
		
		if(len < 19 && (currState == Building.State.Social))
			return false;
		
		return true;
		
		
    }
}
