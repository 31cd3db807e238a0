using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ChangeLabel : MonoBehaviour {

    protected UILabel label;

	// Use this for initialization
	void Start () {
        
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
