/*
 * Exposes the main menu's CanvasGroup and CanvasController statically, so other screens can toggle
 * its interactivity and fade it in or out.
 */
using UnityEngine;

public class MainScreen : MonoBehaviour {
    static MainScreen Instance;

    CanvasGroup Canvas;
    public static CanvasController Controller;

    
    public static void Disable()
    {
        Instance.Canvas.interactable = false;
    }

    public static void Enable()
    {
        Instance.Canvas.interactable = true;
     }


    void Start () {
        Instance = this;
        Canvas = GetComponent<CanvasGroup>();

        Controller = GetComponent<CanvasController>();
    }
	
	void Update () {
	
	}
}
