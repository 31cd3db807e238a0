using UnityEngine;

public class VersionNum : ChangeLabel {
    // Use this for initialization
    void Start()
    {
        // mainInterface.Instance() must already be set when this Start runs.
        ChangeText("Version: " + mainInterface.Instance().versionNumber);
	}
	
}
