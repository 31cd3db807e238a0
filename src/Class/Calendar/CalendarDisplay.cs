/*
 * Sets the text of the UILabel on the same object. "Off" turns it red, "On" turns it black, and
 * any other text keeps the current colour. The label is fetched again on every call.
 */
using UnityEngine;

public class CalendarDisplay : MonoBehaviour {

    protected UILabel label;

    void Start()
    {
        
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
