using System.Collections;
using UnityEngine;

public class CanvasHelper : MonoBehaviour
{
    const float FADESPEED = 0.07f;

    public CanvasGroup f
    {
        private get; set;
    }
    public CanvasGroup t
    {
        private get; set;
    }

    static CanvasHelper Instance;

    public void Fade()
    {
        StartCoroutine(fade(f, t));
    }

    void Start()
    {
        Instance = this;
    }

    IEnumerator fade(CanvasGroup f, CanvasGroup t)
    {

        f.blocksRaycasts = false;
        f.interactable = false;

        while (f.alpha > 0)
        {
            f.alpha -= FADESPEED;
            yield return null;
        }
        while (t.alpha < 1)
        {
            t.alpha += FADESPEED;
            yield return null;
        }

        t.blocksRaycasts = true;
        t.interactable = true;

    }

}
