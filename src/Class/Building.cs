/*
 * Tracks which build tab is shown and runs the payment prompt for the room a BuildingButton last
 * passed to SetRoom. ChangeState shows one tab. Toggle(true) spawns the prompt once and hands it
 * that room. Toggle(false) destroys the prompt, reshows the children TurnOff hid, and restores the
 * tab.
 */
using UnityEngine;

/// <summary>
/// The build menu: its tabs, and the payment prompt for the room being bought.
/// </summary>
public class Building : MonoBehaviour {

    public enum State { Bedroom, Utility, Social, Expand }

    public GameObject[] tabs;               // the buttons of each tab, in State order
    public Transform paymentPrompt;         // prefab of the payment prompt

    private State currState = State.Bedroom;
    private Transform prompt;
    private BuildingButton room;
    private bool isPaying;
    private bool isDebit = true;

    void Start() {
        ChangeState(currState);
    }

    public void ChangeState(State newState) {
        currState = newState;

        // Only tabs[(int)currState] stays active, so tabs must follow State order: Utility (1)
        // shows tabs[1] and hides the rest.
        for (int i = 0; i < tabs.Length; i++) {
            tabs[i].SetActive(i == (int)currState);
        }

        buildingInterface.Instance().SwitchedTabs();
    }

    public void SetRoom(BuildingButton newRoom) {
        room = newRoom;
    }

    public void TurnOff() {
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
    }

    public bool IsPaying {
        get { return isPaying; }
    }

    public void Toggle(bool setting) {
        if (setting) {
            // A repeat Toggle(true) returns here, so a second prompt is never spawned over the
            // first.
            if (isPaying) {
                return;
            }

            isPaying = true;
            managerInterface.Instance().CreateNGUI(ref prompt, paymentPrompt, paymentPrompt.localPosition);
            prompt.GetComponentInChildren<PaymentPrompt>().Init(room);
        }
        else {
            isPaying = false;

            if (prompt) {
                Destroy(prompt.gameObject);
            }

            foreach (Transform child in transform) {
                child.gameObject.SetActive(true);
            }

            // Reactivating every child may also turn on hidden tabs, so the one-tab rule is
            // applied again.
            ChangeState(currState);
        }
    }

    public void SetDebit(bool setting) {
        isDebit = setting;
    }

    public bool IsDebit() {
        return isDebit;
    }
}
