/*
 * Lets the player cycle through background and card skins, wrapping at both ends of the sprite
 * arrays. Each setter applies the sprite to the screen, or to every card below it, and to a
 * preview image. It also saves the index in PlayerPrefs, from which Start restores both choices.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : MonoBehaviour {
    public static CanvasController Controller;

    public Image BackgroundChanger;
    public Sprite[] Backgrounds;
    private int background;
    public int Background
    {
        set {
            background = value;
            // value must be a valid index into Backgrounds.
            this.GetComponent<Image>().sprite = Backgrounds[value];
            BackgroundChanger.sprite = Backgrounds[value];
            PlayerPrefs.SetInt("Background", value);
        }
        get { return background; }
    }

    public Image CardChanger;
    public Sprite[] Cards;
    private int card;
    public int Card
    {
        set {
            card = value;
            // Only active Card objects under this screen are found, since GetComponentsInChildren
            // skips inactive ones by default.
            Card[] cards = GetComponentsInChildren<Card>();
            foreach(Card cur in cards)
            {
                cur.gameObject.GetComponent<Image>().sprite = Cards[value];
            }
            CardChanger.sprite = Cards[value];
            PlayerPrefs.SetInt("Card", value);
        }
        get { return card; }
    }

    void Start()
    {
        Controller = GetComponent<CanvasController>();
        Background = PlayerPrefs.GetInt("Background", 0);
        Card = PlayerPrefs.GetInt("Card", 0);
    }

    public void NextBG()
    {
        // Example with 4 backgrounds: NextBG at index 3 wraps to 0, and PrevBG at 0 goes to 3.
        if (Background == Backgrounds.Length-1)
            Background = 0;
        else
            Background += 1;
    }
    public void PrevBG()
    {
        if (Background == 0)
            Background = Backgrounds.Length - 1;
        else
            Background -= 1;
    }

    public void NextCard()
    {
        if (Card == Cards.Length - 1)
            Card = 0;
        else
            Card += 1;
    }
    public void PrevCard()
    {
        if (Card == 0)
            Card = Cards.Length - 1;
        else
            Card -= 1;
    }

}
