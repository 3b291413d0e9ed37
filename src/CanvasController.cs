/*
 * Slides a panel horizontally while fading its CanvasGroup, one step per frame. FadeIn moves it
 * right to x = 0 and then makes it clickable. FadeOut disables input at once and moves it left to
 * minus the main canvas width. Start must run before FadeOut, since Start caches the components
 * and the width.
 */
using UnityEngine;

public class CanvasController : MonoBehaviour
{

    public const float slideSpeed = 100.0f;
    public const float fadeSpeed = 0.05f;

    private bool fadingIn = false;
    private bool fadingOut = false;

    private RectTransform rect;
    private CanvasGroup canvas;
    /// <summary>
    /// Width of the object named "Main Canvas", used as the hidden resting x offset.
    /// </summary>
    private float screenSize;

    // Use this for initialization
    void Start()
    {
        canvas = GetComponent<CanvasGroup>();
        rect = GetComponent<RectTransform>();
        screenSize = GameObject.Find("Main Canvas").GetComponent<RectTransform>().sizeDelta.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (fadingIn)
        {
            rect.localPosition = new Vector2(rect.localPosition.x + slideSpeed, rect.localPosition.y);
            canvas.alpha += fadeSpeed;
            // Snap into place and stop once x passes zero; e.g. from x = -950 it takes ten steps
            // of 100, overshooting to 50, then x is reset to 0 and alpha to 1.
            if (rect.localPosition.x >= 0)
            {
                rect.localPosition = new Vector2(0, rect.localPosition.y);
                fadingIn = false;
                canvas.interactable = true;
                canvas.blocksRaycasts = true;
                canvas.alpha = 1;
            }
        }
        if (fadingOut)
        {
            rect.localPosition = new Vector2(rect.localPosition.x - slideSpeed, rect.localPosition.y);
            canvas.alpha -= fadeSpeed;
            if (rect.localPosition.x <= -screenSize)
            {
                rect.localPosition = new Vector2(-screenSize, rect.localPosition.y);
                fadingOut = false;
                canvas.alpha = 0;
            }
        }
    }

    public void FadeIn()
    {
        fadingIn = true;
    }

    public void FadeOut()
    {
        canvas.interactable = false;
        canvas.blocksRaycasts = false;
        fadingOut = true;
    }
}
