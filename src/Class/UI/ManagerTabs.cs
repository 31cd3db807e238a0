using UnityEngine;

/// <summary>
/// A tab button that asks managerInterface to switch to its tab's index: Summary 0, Utilities 1,
/// Finance 2, Tenants 3, Budget 4.
/// </summary>
public class ManagerTabs : NGUIButton {

    public enum Tab { Summary, Utilities, Finance, Tenants, Budget}
    public Tab currentTab = Tab.Summary;
    private managerInterface mInterface;

    private bool isEnabled = true;

    void Start()
    {
        mInterface = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<managerInterface>();
    }

    protected override void DoWork()
    {
        mInterface.ChangeTab((int)currentTab);
    }
}
