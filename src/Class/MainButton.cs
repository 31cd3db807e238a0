/*
 * Main-menu buttons. MainButton finds mainInterface in Start. When no saved games exist, it tells
 * mainInterface so; a button with isNew false is then greyed out and loses its UIButton. A click
 * calls PlayGame with isNew. Credits reuses that setup, forces white colours, and opens the
 * credits popup instead of playing.
 */
using UnityEngine;

public class Credits : MainButton
{
    protected override void Start()
    {
        base.Start();
        
        // Runs after base.Start, so white overrides any grey that base.Start applied.
        UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
        sprite.color = Color.white;

        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        label.color = Color.white;
    }

   protected override void DoWork()
   {
       // Doesn't call the base DoWork, so PlayGame never runs from this button.
       main.PopUpCredits();
   }

}

public class MainButton : NGUIButton {

    protected mainInterface main;
    public bool isNew = true;

    protected virtual void Start () {
        GameObject go = GameObject.FindGameObjectWithTag("MainInterface");
        this.main = go.GetComponentInChildren<mainInterface>();


        // The flag reaches mainInterface whichever button runs this, so several buttons may report
        // it.
        if (!SaveAndLoadManager.DoSavedGamesExist())
        {
            main.SetHasSaved(false);

            if (!isNew)
            {
                UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
                sprite.color = Color.grey;

                UILabel label = gameObject.GetComponentInChildren<UILabel>();
                label.color = Color.grey;
                Destroy(gameObject.GetComponent<UIButton>());
            }
        }
    }
	

    protected override void DoWork()
    {
        main.PlayGame(isNew);
    }
}
