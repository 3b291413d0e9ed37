/*
 * A selectable card in the game grid that holds a score clamped to 5..30, shows whether it is
 * chosen, reveals its score when clicked and can fade itself out. Clicks are forwarded to the Game
 * in the scene, which tracks selections and calls Reset, Hide and the Score setter.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class Card : MonoBehaviour {


    public bool isHided = false;

    private bool choosen = false;

    [SerializeField]
    private int score = 0;
    public int Score
    {
        // Values outside 5..30 are clamped before they are stored and shown, e.g. 3 becomes 5 and
        // 33 becomes 30.
        set {
            if (value < 5)
                value = 5;

            if (value > 30)
                value = 30;

            score = value;
            transform.Find("Text").GetComponent<Text>().text = value.ToString();
        }
        get { return score; }
    }

    public bool Choosen
    {
        set {
            
            if (value)
                transform.Find("Selected").gameObject.SetActive(true);
            else
                transform.Find("Selected").gameObject.SetActive(false);

            choosen = value;
        }
        get { return choosen; }
    }

    /// <summary>
    /// Returns the card to its face-down state: fully visible, clickable, score text and border
    /// hidden, not chosen.
    /// </summary>
    public void Reset()
    {
        isHided = false;
        
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().alpha = 1f;
        GetComponent<Image>().color = new Color(1, 1, 1, 1);
        transform.Find("UnderBorder").gameObject.SetActive(false);

        transform.Find("Text").gameObject.SetActive(false);
        Choosen = false;
    }

    /// <summary>
    /// Game.On_Choose runs first and marks this card chosen; the card then turns its image
    /// transparent and shows its score and border.
    /// </summary>
    public void On_Click() {
        FindObjectOfType<Game>().On_Choose(this);
        
        GetComponent<Image>().color = new Color(1, 1, 1, 0);
        transform.Find("Text").gameObject.SetActive(true);
        transform.Find("UnderBorder").gameObject.SetActive(true);
    }

    public IEnumerator Hide()
    {
        // A chosen card stays visible. Any other card stops taking input and loses 0.04 alpha per
        // frame, which empties it in about 25 frames.
        if (!Choosen)
        {
            isHided = true;

            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts =  false;

            while (GetComponent<CanvasGroup>().alpha > 0)
            {
                GetComponent<CanvasGroup>().alpha -= 0.04f;
                yield return null;
            }
        }

    }
}
