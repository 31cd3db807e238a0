using UnityEngine;

/// <summary>
/// After InfoButton spawns the popup, fills its first three ChangeLabels with salary, trash money
/// and their sum, each cast to int. Example: 1200.7 and 300.2 show 1200, 300 and 1500.
/// </summary>
public class IncomeDetails : InfoButton {

    protected override void DoWork()
    {
        base.DoWork();
        // Stops when info holds no live popup.
        if (!info)
            return;

        ChangeLabel[] labels = info.GetComponentsInChildren<ChangeLabel>();

        int salary = (int)managerInterface.Instance().salary;
        int trash = (int)managerInterface.Instance().GetTrashMoney();

        labels[0].ChangeText(salary.ToString());
        labels[1].ChangeText(trash.ToString());
        labels[2].ChangeText((trash + salary).ToString());
    }



}
