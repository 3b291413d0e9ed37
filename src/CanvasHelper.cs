/*
 * Cross-fades two CanvasGroups: set From and To, then call Fade. Fade disables input on From,
 * lowers its alpha by 0.07 per frame until it reaches zero, then raises To the same way, and only
 * then enables To's input.
 */
using System.Collections;
using UnityEngine;

public class CanvasHelper : MonoBehaviour
{
    const float FADESPEED = 0.07f;

    public CanvasGroup From
    {
        private get; set;
    }
    public CanvasGroup To
    {
        private get; set;
    }

    static CanvasHelper Instance;

    public void Fade()
    {
        StartCoroutine(fade(From, To));
    }

    void Start()
    {
        Instance = this;
    }

    IEnumerator fade(CanvasGroup from, CanvasGroup to)
    {

        from.blocksRaycasts = false;
        from.interactable = false;

        while (from.alpha > 0)
        {
            from.alpha -= FADESPEED;
            yield return null;
        }
        while (to.alpha < 1)
        {
            to.alpha += FADESPEED;
            yield return null;
        }

        to.blocksRaycasts = true;
        to.interactable = true;

    }

}
