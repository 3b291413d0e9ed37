/*
 * Tracks up to five energy points that regenerate one every REG_TIME seconds, saving both the
 * amount and the remaining countdown in PlayerPrefs. A repeating one-second invoke counts the
 * timer down and adds a point when it runs out. SkipTime applies an elapsed span in one step, and
 * a fully watched rewarded ad refills energy. Clicking the bar toggles its text between the amount
 * and the time left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;


public class Energy : MonoBehaviour {
    const int REG_TIME = 900; //15 минут 
    private int amount = 5;
    private bool showsTime;
    private int timer;

    public static Energy Instance;

    public int Amount
    {
        // Caps at 5 but has no lower bound, then saves, updates slider and text, and asks for a
        // countdown while below full.
        set
        {
            if (value > 5)
                value = 5;

            PlayerPrefs.SetInt("Energy" ,value);
            transform.Find("Bar").GetComponent<Slider>().value = value;
            amount = value;
            UpdateTip();

            if (value < 5)
                StartTimer();
        }
        get { return amount; }
    }

    public int Timer
    {
        set {
            PlayerPrefs.SetInt("ETimer", value);
            timer = value;
            UpdateTip();
        }
        get { return timer; }
    }


    #region Timer
    /// <summary>
    /// Arms a new countdown only when none is running, so spending energy does not reset a
    /// countdown already in progress.
    /// </summary>
    void StartTimer()
    {
        if (Timer <= 0 && Amount < 5)
            Timer = REG_TIME;
    }
    
    
    public void Refresh()
    {
        Amount = 5;
    }

    public void Blink()
    {
        transform.Find("Bar").Find("Text").GetComponent<Animator>().Play("EBlink");
    }

    void Start () {
        // Timer is restored before Amount, so the StartTimer call inside the Amount setter sees
        // the saved countdown and keeps it instead of restarting at 900.
        Timer = PlayerPrefs.GetInt("ETimer", 0);

        Instance = this;

        transform.Find("Bar").GetComponent<Slider>().interactable = false;

        // On first run only the key is written, and amount keeps its field default of 5.
        if (!PlayerPrefs.HasKey("Energy"))
            PlayerPrefs.SetInt("Energy", 5);
       else
            Amount = PlayerPrefs.GetInt("Energy", 5);

        CancelInvoke();
       InvokeRepeating("UpdateEnergy", 1f, 1f);
    }


    #region Skip Time
    /// <summary>
    /// Example: Timer 300, Amount 2, skipping 2000 s. Since 2000 &gt; 300, 1700 s remain and Amount
    /// becomes 3. One loop pass leaves 800 s and Amount 4. The countdown is then set to 900 - 800 =
    /// 100.
    /// </summary>
    public static void SkipTime(TimeSpan time)
    {
        double skipTime = time.TotalSeconds;

        
        if (skipTime <= Instance.Timer)
        {
            Instance.Timer -= (int)skipTime;

            if (Instance.Timer <= 0)
            {
                Instance.Timer = 0;
                Instance.Amount += 1;
            }

        }
        else
        {
            skipTime -= Instance.Timer;
            Instance.Timer = 0;
            Instance.Amount += 1;


            while (skipTime >= REG_TIME && Instance.Amount < 5)
            {
                skipTime -= REG_TIME;
                Instance.Amount += 1;
            }

            if (skipTime > 0 && Instance.Amount < 5)
                Instance.Timer = REG_TIME - (int)skipTime;
        }

        
    }
    #endregion

    void UpdateEnergy()
    {

        // Called once a second by InvokeRepeating. At zero a point is added, and StartTimer begins
        // the next countdown while below five.
        if (Timer > 0)
        {
            Timer--;

            if (Timer <= 0)
            {
                Amount++;
                StartTimer();
            }

        }
    }
    #endregion
    #region Tip

    public void On_Click()
    {
        showsTime = !showsTime;
        UpdateTip();
    }

    #region Video
    void ShowRewardedVideo()
    { 
        var options = new ShowOptions{ resultCallback = HandleShowResult};

        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        // Only a finished ad refills energy; skipped or failed results change nothing.
        if (result == ShowResult.Finished)
            Amount = 5;
    }
    #endregion

    public void Plus_Click()
    {
        ShowRewardedVideo();
    }


    void UpdateTip()
    {
        if (showsTime)
        {
            string text = "0";

            if (Timer != 0)
            {
                // Example: Timer 125 and Amount 2 give min 2, sec 5 and missedEnergies 2, so the
                // text reads 02:05 (32:05). The second figure adds 15 minutes for each further
                // missing point.
                int min = (Timer - Timer % 60) / 60;
                int sec = Timer % 60;
                int missedEnergies = 4 - Amount;

                text = min.ToString("D2") + ":" + sec.ToString("D2") + " (" + (min + (15 * missedEnergies)).ToString("D2") + ":" + sec.ToString("D2") + ")";
            }

            transform.Find("Bar").Find("Text").GetComponent<Text>().text = text;
        }
        else
        {
            transform.Find("Bar").Find("Text").GetComponent<Text>().text = Amount + "/5";
        }

    }
    #endregion

    void Update()
    {
        // Keeps the sibling Ad button clickable only while a rewarded video is ready.
        if (transform.parent.Find("Ad").GetComponent<Button>())
            transform.parent.Find("Ad").GetComponent<Button>().interactable = Advertisement.IsReady("rewardedVideo");
    }
}
