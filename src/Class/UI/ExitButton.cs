using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Closes a popup. Start collects the InfoButtons on objects tagged "Info". A click makes them
/// available again, destroys the "Continue"-tagged object found at Start, and destroys this
/// button's parent.
/// </summary>
public class ExitButton : NGUIButton {

    private List<InfoButton> infoList;

    GameObject cont;

    protected virtual void Start()
    {
        infoList = new List<InfoButton>();
        cont = GameObject.FindGameObjectWithTag("Continue");
        GameObject[] go = GameObject.FindGameObjectsWithTag("Info");

        foreach(GameObject g in go)
        {
            InfoButton script = g.GetComponent<InfoButton>();
            if(script)
            {
                infoList.Add(script);
            }
        }
    }

    protected override void DoWork()
    {
        if(infoList.Count > 0)
        {
            foreach(InfoButton i in infoList)
            {
                // Skips buttons destroyed since Start, which compare as null in Unity.
                if(i)
                {
                    i.SetAvailable(true);
                }
            }
        }

        Destroy(cont);
        Destroy(transform.parent.gameObject);
    }
}
