/*
 * Shows or hides its own game object whenever the tutorial reports that skipping is allowed.
 */
using UnityEngine;

public class ClickTip : MonoBehaviour
{

    public void On_Skip_Change(bool canSkip)
    {
        if(canSkip){Enable();}else{Disable();}
    }
    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
