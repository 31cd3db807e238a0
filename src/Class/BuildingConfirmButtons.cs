/*
 * Turn(true) on a payment-prompt button either cancels placement or tells the root's Building
 * whether Debit was chosen (Credit stores false), while Turn(false) is ignored. Turn uses build,
 * which Start fills.
 */
using UnityEngine;

/// <summary>
/// A button of the payment prompt: debit, credit or cancel.
/// </summary>
public class BuildingConfirmButtons : NGUIButton {

    public enum PayingState { Debit, Credit, Cancel }

    public PayingState currState = PayingState.Debit;

    protected buildingInterface build;

    protected virtual void Start() {
        build = buildingInterface.Instance();
    }

    protected void Turn(bool setting) {
        if (!setting) {
            return;
        }

        if (currState == PayingState.Cancel) {
            build.CancelPlacement(false);
        }
        else {
            transform.root.GetComponentInChildren<Building>().SetDebit(currState == PayingState.Debit);
        }
    }
}
