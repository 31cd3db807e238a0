/*
 * Writes text into the UILabel on the same object, which RequireComponent guarantees is present.
 * "Off" turns it red, "On" turns it black, and other text leaves the colour alone. Calculator,
 * PaymentPrompt and IncomeDetails drive their labels through it.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ChangeLabel : MonoBehaviour {

    protected UILabel label;

	// Use this for initialization
	void Start () {
        
    }

    public void ChangeText(string newText)
    {
        UILabel uiLabel = this.gameObject.GetComponent<UILabel>();
        uiLabel.text = newText;

        if (newText == "Off")
            ChangeColor(Color.red);
        if (newText == "On")
            ChangeColor(Color.black);
    }

    public void ChangeColor(Color color)
    {
        UILabel uiLabel = this.gameObject.GetComponent<UILabel>();
        uiLabel.color = color;
    }
}
