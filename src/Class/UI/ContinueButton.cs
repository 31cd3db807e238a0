/*
 * Shows tutorialPages one at a time under this button's parent, taking pages from the front of the
 * list. Start spawns the first page, and each click replaces the current page with the next. When
 * the list is emptied by a spawn, the button destroys itself and the last page stays on screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinueButton : NGUIButton {

    public List<GameObject> tutorialPages;
    private GameObject currentPage;

    protected void Start()
    {
        if(tutorialPages.Count > 0)
        {
            SpawnPage();
        }
    }

    protected override void DoWork()
    {
        if(tutorialPages.Count > 0)
        {
            SpawnPage();
        }
        else
        {
            KillAll();
        }
    }

    void SpawnPage()
    {
        Destroy(currentPage);
        currentPage = GameObject.Instantiate(tutorialPages[0]) as GameObject;
        currentPage.transform.parent = transform.parent;
        // Reparenting keeps world placement, so the prefab's local position and scale are copied
        // to place the page as designed.
        currentPage.transform.localPosition = tutorialPages[0].transform.localPosition;
        currentPage.transform.localScale = tutorialPages[0].transform.localScale;
        tutorialPages.RemoveAt(0);

        // Example: with two pages, Start shows page 1, and a click shows page 2 and removes the
        // button. With one page, the button disappears as soon as Start runs.
        if (tutorialPages.Count == 0)
        {
            KillAll();
        }
    }

    public void KillAll()
    {
        Destroy(gameObject);
    }



}
