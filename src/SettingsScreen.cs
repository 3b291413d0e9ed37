/*
 * Opens and closes the settings panel with an animation, taking input only while open and turning
 * off main screen interactivity meanwhile.
 */
using UnityEngine;

public class SettingsScreen : MonoBehaviour {
    Animator Animator;
    CanvasGroup Canvas;


    void Start () {
        Canvas = GetComponent<CanvasGroup>();
        Animator = GetComponent<Animator>();
    }
	
    /// <summary>
    /// Needs Start to have run, since Canvas and Animator are assigned there.
    /// </summary>
    public void Open()
    {
        MainScreen.Disable();
        Canvas.interactable = true;
        Canvas.blocksRaycasts = true;

        Animator.Play("Open");

        CancelInvoke();


    }

    public void Close()
    {
        MainScreen.Enable();
        Canvas.interactable = false;
        Canvas.blocksRaycasts = false;

        Animator.Play("Close");

        CancelInvoke();
    }
}
