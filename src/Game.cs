/*
 * Runs one round of a card-picking game. Play spends one energy, deals random scores to every card
 * and switches from the main screen to the game screen. Each click goes through On_Choose, which
 * may award a ruby and marks the card chosen. Once two cards are chosen, their scores are summed
 * into Score and a chain of Invoke calls shows the result and returns to the main screen. Tip
 * spends five rubies to fade out lower-scored cards and raise the kept ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;

public class Game : MonoBehaviour {

    public CanvasGroup TipCanv;
    public static Card[] Cards;
    public static bool firstSelected;


    void Start () {
        Cards = GetComponentsInChildren<Card>();
	}
	
	public void Play()
    {
        // The tip panel is usable only when its five-ruby cost can be paid; otherwise it is dimmed
        // and ignores input.
        if (Ruby.Amount >= 5)
        {
            TipCanv.blocksRaycasts = true;
            TipCanv.interactable = true;
            TipCanv.alpha = 1f;
        }
        else
        {
            TipCanv.blocksRaycasts = false;
            TipCanv.interactable = false;
            TipCanv.alpha = 0.56f;
        }


        transform.Find("FinalScore").gameObject.SetActive(false);
        if (Energy.Instance.Amount > 0)
        {
            Energy.Instance.Amount -= 1;

            // Every card is dealt and reset 100 times, and only the scores from the last pass
            // remain.
            for (int p = 0; p < 100; p++)
            {
                foreach (Card card in Cards)
                {
                    // Band a (0..25) covers a+5 consecutive Rand values starting at cur and gives
                    // score 30 - a, so higher scores are rarer. For example, 0..4 gives 30, 5..10
                    // gives 29 and 425..454 gives 5. Rand 455 lies past every band and gives 30.
                    int Rand = Random.Range(0, 456);
                    int cur = 0;
                    int ScoreNow = 0;


                    for (int a = 0; a < 26; a++)
                    {

                        if (Rand == 455) ScoreNow = 30;
                        if (Rand >= cur && Rand < cur + a + 5) ScoreNow = 30 - a;

                        cur += a + 5;
                    }


                    card.Score = ScoreNow;
                    card.Reset();
                }
            }

            MainScreen.Controller.FadeOut();
            GameScreen.Controller.FadeIn();
        }
        else
            FindObjectOfType<Energy>().Blink();
    }
    public void On_Choose(Card card)
    {
        // Each click has a 25% chance to award one ruby and play the ruby animation.
        if (Random.Range(0f, 1f) < 0.25f)
        {
            Ruby.Amount += 1;
            
            PlusRuby();
        }

        foreach (Card cur in Cards)
            if (cur == card)
            {
                cur.Choosen = true;
                break;
            }

        Check_Choosen();

    }

    void PlusRuby()
    {
        transform.Find("Num").GetComponent<Animator>().Play(0);
        transform.Find("Icon").GetComponent<Animator>().Play(0);

        transform.Find("Num").GetComponent<Animator>().Play("RubyPlus");
        transform.Find("Icon").GetComponent<Animator>().Play("RubyPlus");
    }
    void Check_Choosen()
    {
        int num = 0;
        foreach (Card cur in Cards)
        {
            if (cur.Choosen)
                num++;

            // The round ends as soon as the second chosen card is counted.
            if(num == 2)
            {
                End_Game();
                break;
            }
        }
    }

    void End_Game()
    {
        // Blocks further card clicks while the end sequence plays.
        GetComponent<CanvasGroup>().interactable = false;
        
        Score.Amount = Count_Choosen();
        transform.Find("FinalScore").GetComponent<Text>().text = Score.Amount.ToString();
        // The final score appears after 1.5 s, the screens swap 1 s later, and Score blinks 0.5 s
        // after that.
        Invoke("CountAnim", 1.5f);
    }


    void CountAnim()
    {
        

        transform.Find("FinalScore").gameObject.SetActive(true);
        Invoke("SwapScreens", 1);
    }

    void SwapScreens()
    {
        MainScreen.Controller.FadeIn();
        GameScreen.Controller.FadeOut();
        Invoke("AfterBlink", 0.5f);
    }

    void AfterBlink()
    {
        Score.Blink();
    }

    
    int Count_Choosen()
    {
        int num = 0;
        
        foreach (Card cur in Cards)

            if (cur.Choosen)
                num += cur.Score;

        return num;

    }
     

    /// <summary>
    /// Example with scores 5, 8, 12, 20, 30: the cards scoring 5, 8 and 12 are taken out, each the
    /// first matching card still in stayCards. Hide leaves a chosen one visible. The 20 and 30
    /// cards gain 3 unless chosen, and 33 clamps back to 30.
    /// </summary>
    public void Tip()
    {
        if(Ruby.Amount >= 5)
        {
            Ruby.Amount -= 5;


            int[] cards = new int[Cards.Length];
            int m;
            for (m = 0; m < Cards.Length; m++)
            {
                cards[m] = Cards[m].Score;
            }

            System.Array.Sort(cards);

            List<Card> stayCards = new List<Card>(Cards);
            for (int i = 0; i < cards.Length-2; i++)
            {

                foreach (Card cur in stayCards)
                {
                    if(cur.Score == cards[i])
                    {
                        
                        cur.StartCoroutine(cur.Hide());
                        // Breaking right after Remove is required, because continuing a foreach
                        // over a list that was just modified throws.
                        stayCards.Remove(cur);
                       
                        break;
                    }
                }
            }

            
            foreach (Card cur in stayCards)
            {
                if (!cur.isHided && !cur.Choosen)
                    cur.Score += 3;
            }
            StartCoroutine(HideTip());
                      
            
        }
        
    }

    IEnumerator HideTip()
    {
        TipCanv.interactable = false;
        TipCanv.blocksRaycasts = false;

        while(TipCanv.alpha > 0)
        {
            TipCanv.alpha -= 0.04f;
            yield return null;
        }
    }

}
