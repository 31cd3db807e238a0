/*
 * Slides the calendar panel in and out with a TweenPosition. While shown, it pauses the game
 * calendar and has ClearNGUI spare the panel. Awake gathers the tween, mainInterface and the
 * Panel's ClearNGUI. Start records the parent's home position and the tween's target, and in
 * tutorial mode greys the button and removes its UIButton. Each allowed click flips the direction
 * and sets the game state. Update pulses the button at one tutorial step and refreshes the date
 * label.
 */
using UnityEngine;

public class CalendarSlide : NGUIButton {

    Vector3 homePos;
    Vector3 toPosition;

    TweenPosition tweenScript;
    bool isDisplaying;

    mainInterface main;

    ClearNGUI clear;

    Transform parent;

    public CalendarDisplay label;

    protected override void Awake()
    {
        base.Awake();
        tweenScript = transform.parent.GetComponentInChildren<TweenPosition>();
        main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();

        clear = GameObject.FindGameObjectWithTag("Panel").GetComponent<ClearNGUI>();
    }

    void Start()
    {
        parent = transform.parent;
        // The home position is the parent's starting local position. The open position is the
        // tween's configured target.
        homePos = transform.parent.localPosition;
        tweenScript.from = homePos;
        toPosition = tweenScript.to;
  
        // Disabled so the tween doesn't play on load; Slide enables it.
        tweenScript.enabled = false;

        if (PlayerPrefs.HasKey("Tutorial"))
        {
            UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
            sprite.color = Color.grey;
            Destroy(gameObject.GetComponent<UIButton>());
        }
    }

    protected override void DoWork()
    {
        bool can = true;

        // While the tutorial key exists, clicks are ignored until step 35.
        if(PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") < 35)
        {
            can = false;
        }

        if(can)
            Slide();
    }

    public void Slide()
    {
        // A slide starts only when no tween is running, so a motion can't be reversed halfway. The
        // tween is expected to disable itself when it finishes.
        if (!tweenScript.enabled)
        {
            if (isDisplaying)
            {
                // Closing swaps the ends back and lets ClearNGUI delete the panel again. It
                // returns to gameNone, unpauses the calendar and removes any open calendar popup.
                tweenScript.from = toPosition;
                tweenScript.to = homePos;
                clear.SetIgnore(null);
                main.setState(gameState.gameNone);
                main.calendarScript.Unpause(this);
                if(CalPopUp.Instance)
                {
                    Destroy(CalPopUp.Instance.gameObject);
                }
            }
            else
            {
                tweenScript.from = homePos;
                tweenScript.to = toPosition;
                // Opening makes ClearNGUI spare the panel, pauses the calendar, registers the
                // panel with cInterface and shows the "Cal" help.
                clear.SetIgnore(parent);
                main.setState(gameState.gameCalendar);
                main.calendarScript.Pause(this);
                main.cInterface.SetCal(parent);

                HelpPopupDatabase.Instance().Create("Cal");
            }
            isDisplaying = !isDisplaying;
            tweenScript.enabled = true;
            // Reset restarts the tween from its new from position.
            tweenScript.Reset();

            // During the tutorial, every slide advances a step.
            if(PlayerPrefs.HasKey("Tutorial"))
            {
                Tutorial.Instance().Next();
            }
        }
    }

    public void SetColorOn()
    {
        UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
        sprite.color = Color.white;
    }

    protected override void Update()
    {
        base.Update();

        if(PlayerPrefs.HasKey("Tutorial"))
        {
            int step = PlayerPrefs.GetInt("Tutorial");
            
            // At step 36 a green ping-pong TweenColor is added once; later frames find it and
            // skip. The null col is passed only to be replaced inside Tweens.
            if(step == 36)
            {
                TweenColor col = gameObject.GetComponent<TweenColor>();

                if (!col)
                {
                    Tweens(col);
                }
            }
        }
        else 
        {
            // Outside the tutorial, any leftover pulse is removed.
            TweenColor col = gameObject.GetComponent<TweenColor>();

            if(col)
            {
                Destroy(col);
            }
        }
        
        if (label)
        {
            // The calendar indices are zero-based. Month 0 and day 4 show "1/5". The label is
            // rewritten every frame.
            string set = (Calendar.Instance().CurrentMonthInt + 1).ToString() + "/" + (Calendar.Instance().CurrentDayInt + 1);
            
            label.ChangeText(set);

                
        }
    }

    void Tweens(TweenColor colors)
    {
        colors = gameObject.AddComponent<TweenColor>();

        colors.style = UITweener.Style.PingPong;
        colors.to = Color.green;
        colors.Reset();
        colors.enabled = true;
    }
}
