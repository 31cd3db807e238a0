/*
 * Base class for the game's NGUI buttons. Subclasses put their action in DoWork, and NGUI's
 * OnPress and OnClick messages decide when it runs. Pressing stops the camera from sliding and
 * releasing allows it again. A click runs DoWork only when all gates pass, and then starts a
 * 0.25-second cooldown that Update counts down.
 */
using UnityEngine;

public class NGUIButton : MonoBehaviour {
    cameraSliding cam;
    protected bool disable;
    protected bool coolDown;

    protected float Timer = 0.25f;
    /// <summary>
    /// Static, so clearing it blocks every NGUIButton at once.
    /// </summary>
    public static bool canDoWork = true;

    // Use this for initialization
    protected virtual void Awake () {
        cam = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<cameraSliding>();
    }

    private void OnPress(bool isDown)
    {
        // Looked up again in case Awake found no camera.
        if (!cam)
            cam = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<cameraSliding>();

        if (isDown)
            cam.SetCanSlide(false);
        else
            cam.SetCanSlide(true);
    }

	private void OnClick () {

        disable = false;

        // Help mode blocks every button except those tagged "Help", but it has no effect while the
        // tutorial key exists.
        if (HelpPopupDatabase.Instance().GetOn() && (transform.tag != "Help") && !PlayerPrefs.HasKey("Tutorial"))
        {
            disable = true;
        }

        // Clicks made with two or more touches are ignored entirely.
        if (Input.touchCount <= 1)
        {
            cam.SetCanSlide(true);
            if (!disable && !coolDown && canDoWork)
            {
                DoWork();
                coolDown = true;
            }
        }
	}

    protected virtual void Update()
    {
        if(coolDown)
        {
            Timer -= Time.deltaTime;

            // Subclasses that override Update must call base.Update, or the cooldown never ends.
            // At 60 frames per second it lasts about 15 frames.
            if(Timer <= 0)
            {
                Timer = 0.25f;
                coolDown = false;
            }
        }
    }

    protected virtual void DoWork()
    {

    }

    public void SetDisable(bool setting)
    {
        disable = setting;
    }
}
