/*
 * Fills a payment prompt from a BuildingButton. It hides all three icons and then shows the one
 * matching the room code.
 */
using UnityEngine;

public class PaymentPrompt : MonoBehaviour {

    public GameObject tenants;
    public GameObject socialIcon;
    public GameObject utilityIcon;
    public ChangeLabel label;

    public void Init(BuildingButton roomCode)
    {
        tenants.SetActiveRecursively(false);
        socialIcon.SetActiveRecursively(false);
        utilityIcon.SetActiveRecursively(false);

        label.ChangeText("+" + roomCode.GetSocial().ToString());

        // The room code needs at least two characters; the second picks the icon. 'B' shows
        // tenants and replaces the social text with "+ 1". 'U' and 'S' keep "+N". Any other
        // character hides the label. Example: code "AS" with social 5 shows the social icon and
        // "+5".
        switch(roomCode.GetRoomCode()[1])
        {
            case 'B':
                tenants.SetActiveRecursively(true);
                label.ChangeText("+ 1");
                break;
            case 'U':
                utilityIcon.SetActiveRecursively(true);
                break;
            case 'S':
                socialIcon.SetActiveRecursively(true);
                break;
            default:
                label.gameObject.SetActiveRecursively(false);
                break;
        }
    }
}
