/*
 * Confirms or cancels a building payment. Turn(true) runs first. Unless the state is Cancel,
 * tutorial steps 9, 16 and 19 advance the tutorial and PayTime is called. In every case the
 * button's clip plays through managerInterface's AudioSource and the parent prompt is destroyed.
 */
using UnityEngine;

public class Pay : BuildingConfirmButtons {

    UIButtonSound sounds;

    protected override void Start()
    {
        base.Start();
        sounds = gameObject.GetComponent<UIButtonSound>();
    }
    
    protected override void DoWork()
    {
        Turn(true);
        
        if(currState != PayingState.Cancel)
        {
			if(PlayerPrefs.HasKey("Tutorial"))
			{
				int step = PlayerPrefs.GetInt("Tutorial");
				
				if(step == 9 || step == 16 || step == 19)
					Tutorial.Instance().Next();
			}
			
			build.PayTime();
		}

        managerInterface.Instance().GetComponent<AudioSource>().PlayOneShot(sounds.audioClip);
        
        Destroy(this.transform.parent.gameObject);
    }
}
