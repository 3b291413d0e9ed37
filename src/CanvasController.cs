using UnityEngine;

public class CanvasController : MonoBehaviour
{

    public const float slideSpeed = 100.0f;
    public const float fadeSpeed = 0.05f;

    private bool fadingIn = false;
    private bool fadingOut = false;

    private RectTransform t;
    private CanvasGroup c;
    private float screenSize;

    // Use this for initialization
    void Start()
    {
        c = GetComponent<CanvasGroup>();
        t = GetComponent<RectTransform>();
        screenSize = GameObject.Find("Main Canvas").GetComponent<RectTransform>().sizeDelta.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (fadingIn)
        {
            t.localPosition = new Vector2(t.localPosition.x + slideSpeed, t.localPosition.y);
            c.alpha += fadeSpeed;
            if (t.localPosition.x >= 0)
            {
                t.localPosition = new Vector2(0, t.localPosition.y);
                fadingIn = false;
                c.interactable = true;
                c.blocksRaycasts = true;
                c.alpha = 1;
            }
        }
        if (fadingOut)
        {
            t.localPosition = new Vector2(t.localPosition.x - slideSpeed, t.localPosition.y);
            c.alpha -= fadeSpeed;
            if (t.localPosition.x <= -screenSize)
            {
                t.localPosition = new Vector2(-screenSize, t.localPosition.y);
                fadingOut = false;
                c.alpha = 0;
            }
        }
    }

    public void FadeIn()
    {
        fadingIn = true;
    }

    public void FadeOut()
    {
        c.interactable = false;
        c.blocksRaycasts = false;
        fadingOut = true;
    }
}
