using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns an info popup from infoPrefab under the Panel. It then marks every collected info button
/// unavailable so that only one popup opens at a time; ExitButton makes them available again. The
/// spawned popup stays in info for subclasses such as IncomeDetails.
/// </summary>
public class InfoButton : NGUIButton {

    public GameObject infoPrefab;

    private TriggerSecondaryLabel secondEffect;

    protected GameObject info;
    protected List<InfoButton> infoList;

    private Transform panel;

    protected bool isAvailable = true;

    public void SetAvailable(bool setting)
    {
        isAvailable = setting;
    }

    protected virtual void Start()
    {
        secondEffect = gameObject.GetComponent<TriggerSecondaryLabel>();
        // Tagging before the search puts this button in its own list. Buttons and ExitButtons that
        // start later will find it too.
        transform.tag = "Info";

        panel = GameObject.FindGameObjectWithTag("Panel").transform;
      
        infoList = new List<InfoButton>();
        GameObject[] go = GameObject.FindGameObjectsWithTag("Info");

        foreach (GameObject g in go)
        {
            InfoButton script = g.GetComponent<InfoButton>();
            if (script)
            {
                infoList.Add(script);
            }
        }
    }

    protected override void DoWork()
    {
        if (infoPrefab && isAvailable)
        {
            info = GameObject.Instantiate(infoPrefab) as GameObject;
            info.transform.parent = panel;
            info.transform.localScale = infoPrefab.transform.localScale;
            // Placed 20 units lower on local z than the prefab's position.
            info.transform.localPosition = infoPrefab.transform.localPosition + Vector3.back * 20;

            if (infoList.Count > 0)
            {
                foreach (InfoButton i in infoList)
                {
                    i.SetAvailable(false);
                }
            }

            // Only buttons that carry TriggerSecondaryLabel have managerInterface update the
            // popup's secondary label.
            if (secondEffect)
            {
                managerInterface manage = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();

                Debug.Log(manage);

                manage.ChangeSecondaryLabel(info);
            }
        }
    }


}
