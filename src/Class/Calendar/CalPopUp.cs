/*
 * Exposes the most recently awakened popup statically, so CalendarSlide can find and destroy it.
 */
using UnityEngine;

public class CalPopUp : MonoBehaviour {

    private static CalPopUp instance;

    public static CalPopUp Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }
}
