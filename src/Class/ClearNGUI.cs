/*
 * Destroys child objects of this transform using filters chosen by the caller. In every case it
 * spares the one transform set through SetIgnore; CalendarSlide sets it to the calendar while the
 * calendar is shown and clears it with null.
 */
using UnityEngine;


public class ClearNGUI : MonoBehaviour {

    Transform ignoreTrans;

    public void SetIgnore(Transform newTrans)
    {
        ignoreTrans = newTrans;
    }

    public void DeleteChildren(bool clearMain, bool isbuilding)
    {
        // Unity's Destroy is deferred to the end of the frame, so the child count and indices stay
        // valid while the loop runs.
        int count = transform.GetChildCount();

        for(int i = 0; i < count; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            if(clearMain)
            {
                // Outside building mode, clearMain removes every child except the ignored one. In
                // building mode, children on layer 10 are kept as well.
                if(!isbuilding)
                {
                    if (child.transform != ignoreTrans)
                        Destroy(child);
                }
                else
                {
                    if (child.layer != 10)
                    {
                        if (child.transform != ignoreTrans)
                            Destroy(child);
                    }
                }

               
            }
            else
            {
                // Without clearMain, children tagged "MainNGUI" survive.
                if (child.tag != "MainNGUI")
                {
                    if (child.transform != ignoreTrans)
                        Destroy(child);
                }
            }
        }
    }

    public void ClearManageTab()
    {
        int count = transform.GetChildCount();

        for (int i = 0; i < count; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            // Keeps children tagged "MainManager" and the ignored transform; every other child is
            // destroyed.
            if (child.tag != "MainManager")
			{
                if (child.transform != ignoreTrans)
					{
						Destroy(child);
					}
			}
        }
    }
}
