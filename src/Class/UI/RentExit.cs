/*
 * Closes its parent popup after unpausing the Calendar and calling mainInterface.CreateNGUI.
 * Unlike ExitButton, it doesn't re-enable info buttons or destroy the Continue object.
 */
using UnityEngine;

public class RentExit : ExitButton {

    Calendar cal;
    mainInterface main;

    /// <summary>
    /// Doesn't call base.Start, so ExitButton's info list is never built; this DoWork doesn't use
    /// it.
    /// </summary>
    protected override void Start()
    {
        cal = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<Calendar>();
        main = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<mainInterface>();
    
    }

    protected override void DoWork()
    {
        cal.Unpause(this);
        main.CreateNGUI();
        Destroy(transform.parent.gameObject);
    }
}
