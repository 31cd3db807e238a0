/*
 * Scales this object's transform so content laid out for 1024x768 fills the current screen, and
 * exposes the inverse ratios through a first-come singleton.
 */
using UnityEngine;

public class Scaling : MonoBehaviour {

    private static Scaling mInst;
    private float width = 1024f;
    private float height = 768f;

    public static Scaling Instance() {
        return mInst;
    }

    public float GetWidthRatio() {
        // Example: a screen 2048 pixels wide gives 0.5 here and an x scale of 2 in Scale.
        return width / Screen.width;
    }

    public float GetHeightRatio() {
        return height / Screen.height;
    }

    void Start() {
        //Use the singleton pattern
        if(!mInst) {
            mInst = this;
        }
        Scale();
    }

    private void Scale() {
        transform.localScale = new Vector3(Screen.width / width, Screen.height / height, 1f);
    }
}
