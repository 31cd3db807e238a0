/*
 * Drives a corner button that opens and closes one main-interface panel, whose gameState is set
 * per instance in `state`. Toggle turns the panel on by setting that state and pausing the
 * calendar. It turns it off by returning to gameNone. While the "Tutorial" PlayerPrefs key exists,
 * DoWork lets the button act only at certain tutorial steps, and Update pulses it green at the
 * step where it should be pressed. In the tutorial, closing also starts a half-second timer that
 * advances the tutorial.
 */
using UnityEngine;

public class MainCornerNGUI : NGUIButton {

    private mainInterface main;
    public gameState state;
    private bool isActive = false;
    private UISprite sprite;
    private bool startTimer = false;
    /// <summary>
    /// Half-second delay that Update counts down after the panel closes during the tutorial; it is
    /// put back to .5 each time it expires.
    /// </summary>
    private float timer = .5f;

    public void SetActive(bool setting) {
        isActive = setting;
    }

    void Start() {
        main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
        if(PlayerPrefs.HasKey("Tutorial")) {
            // The sprite is looked up only here, so outside the tutorial it stays null and the
            // later color changes are skipped.
            sprite = gameObject.GetComponentInChildren<UISprite>();
            sprite.color = Color.grey;
            Destroy(gameObject.GetComponent<UIButton>());
        }
    }

    protected override void DoWork() {
        bool canExe = true;
        if(PlayerPrefs.HasKey("Tutorial")) {
            int step = PlayerPrefs.GetInt("Tutorial");
            // Example: with state gameManager, steps 33 and 35 allow the click and step 34 blocks
            // it; gameTiles allows steps 3 through 20; gameTime is blocked below step 1000.
            if(state == gameState.gameManager &&
                step != 33 && step != 35) {
                canExe = false;
            }
            if(state == gameState.gameTiles) {
                if(step < 3 || step > 20) {
                    canExe = false;
                }
            }
            if(state == gameState.gameTime && step < 1000) {
                canExe = false;
            }
        }
        // Clicks are ignored while the post-close timer is still running.
        if(canExe && !startTimer) {
            Toggle();
        }
    }

    protected override void Update() {
        base.Update();
        if(PlayerPrefs.HasKey("Tutorial")) {
            int step = PlayerPrefs.GetInt("Tutorial");
            // A green ping-pong tween is added only when none exists yet, so it is created once
            // rather than every frame.
            if(step == 3 && state == gameState.gameTiles) {
                TweenColor colors = gameObject.GetComponent<TweenColor>();
                if(!colors) {
                    Tweens(colors);
                }
            }
            if(state == gameState.gameManager) {
                if(step == 33) {
                    TweenColor colors = gameObject.GetComponent<TweenColor>();
                    if(!colors) {
                        Tweens(colors);
                    }
                }
                else if(step == 34 || step == 35) {
                    TweenColor colors = gameObject.GetComponent<TweenColor>();
                    if(colors) {
                        Destroy(colors);
                        if(sprite) {
                            sprite.color = Color.white;
                        }
                    }

                }
                else {
                    if(sprite) {
                        sprite.color = Color.grey;
                    }
                }
            }
            if(startTimer) {
                timer -= Time.deltaTime;
                // When the timer reaches zero it is re-armed and the tutorial advances once for
                // that close.
                if(timer <= 0) {
                    startTimer = false;
                    timer = .5f;
                    Tutorial.Instance().Next();
                }
            }
        }
        else {
            // Outside the tutorial the flag is cleared every frame, so closing never blocks the
            // next click.
            startTimer = false;
        } 
    }

    public void Toggle() {
        if(!isActive) {
						// The calendar pause is keyed by this button, matching the Unpause(this)
						// on close.
						main.setState(state);
                main.calendarScript.Pause(this);
            isActive = true;
            if(PlayerPrefs.HasKey("Tutorial")) {
                Tutorial.Instance().Next();
            }
        }
        else {
            isActive = false;
                mainInterface.Instance().setState(gameState.gameNone);
                // During the tutorial the calendar stays paused after closing, and the timer
                // advances the tutorial instead.
                if(!PlayerPrefs.HasKey("Tutorial")) {
                    mainInterface.Instance().calendarScript.Unpause(this);
                }
                startTimer = true;
        }

    }

    /// <summary>
    /// Has no effect outside the tutorial, because sprite is assigned in Start only when the
    /// tutorial key exists.
    /// </summary>
    public void SetColorOn() {
        if(sprite) {
            sprite.color = Color.white;
        }
    }

    private void Tweens(TweenColor colors) {
        colors = gameObject.AddComponent<TweenColor>();
        colors.style = UITweener.Style.PingPong;
        colors.to = Color.green;
        // The tween is reset before being enabled so the pulse starts from its beginning.
        colors.Reset();
        colors.enabled = true;
    }
}
