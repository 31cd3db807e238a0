/*
 * Button on a spark popup. It keeps the calendar paused, keyed by this button, from Start until
 * clicked, then unpauses it and destroys the parent popup.
 */
using UnityEngine;

public class SparkButton : NGUIButton
{
	private Calendar cal;

	protected override void Awake()
	{
		cal = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<Calendar>();
	}
	void Start() {
		cal.Pause(this);
	}

	protected override void DoWork() {
		cal.Unpause(this);
		base.DoWork();
		Destroy(transform.parent.gameObject);
	}
}
