using UnityEngine;

public class CalendarDisplay : MonoBehaviour {

    protected UILabel label;

    void Start()
    {
        
    }

    public void ChangeText(string newText)
    {
        UILabel lel = this.gameObject.GetComponent<UILabel>();
        lel.text = newText;

        if (newText == "Off")
            ChangeColor(Color.red);
        if (newText == "On")
            ChangeColor(Color.black);
    }

    public void ChangeColor(Color color)
    {
        UILabel lel = this.gameObject.GetComponent<UILabel>();
        lel.color = color;
    }
}
