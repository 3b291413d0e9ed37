/*
 * Signs the player in through Google Play Games and syncs the account with a web backend. Connect
 * authenticates and stores Email and Logcode. Setting HasConnection then either fetches the remote
 * account or falls back to Saver.LoadLocal. The fetch merges remote score, rubies and a VK ID into
 * the game, and an unknown account is registered once a VK ID exists. Instance is set in Start, so
 * HasConnection must not be assigned before that.
 */
using System;
using System.Collections;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Networking;

public class GGoogle : MonoBehaviour
{
    public static bool Loaded;
    public static GGoogle Instance;

    public static string Email;
    public static string Logcode;

    static bool hasConnection;
    /// <summary>
    /// Assigning this has side effects even if the value does not change: true starts the account
    /// fetch, and false loads local saves.
    /// </summary>
    public static bool HasConnection
    {
        set
        {
            hasConnection = value;
            if (value) Instance.On_Get_Google();
            else Instance.On_Lose_Google();
        }
        get { return hasConnection; }
    }

    void Awake()
    {
        Loaded = false;
        Email = null;
        Logcode = null;
    }

    void Start()
    {
        Instance = this;
        Loaded = true;
    }

    public static void Connect()
    {
        if (Social.localUser.authenticated)
        {
            var user = (PlayGamesLocalUser)Social.localUser;
            Email = user.Email;
            Logcode = user.Email + user.id;
            HasConnection = true;
        }
        else
        {

            var config = new PlayGamesClientConfiguration
                .Builder()
                .RequestEmail()
                .Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            // Authentication completes asynchronously, and the callback resolves HasConnection.
            Social.localUser.Authenticate(success => On_Google_Signin(success));
        }
    }

    static void On_Google_Signin(bool success)
    {
        if (success)
        {
            if (Social.localUser.authenticated)
            {
                var user = (PlayGamesLocalUser)Social.localUser;
                Email = user.Email;
                Logcode = user.Email + user.id;
                HasConnection = true;
            }
            else
                HasConnection = false;
        }
        else
            HasConnection = false;
    }

    void On_Get_Google()
    {
        StartCoroutine(Get_Account());
    }

    IEnumerator Get_Account()
    {
        WWWForm form = new WWWForm();
        form.AddField("account", Email);
        form.AddField("logcode", Logcode);
        UnityWebRequest www = UnityWebRequest.Post("https://accounts.example/hyper/getAccount.php", form);
        yield return www.SendWebRequest();
        // The reply is read before the error check; on a network or HTTP error the text is ignored
        // and the game switches to local data.
        string answer = www.downloadHandler.text;
        if (www.isNetworkError || www.isHttpError)
        {
            HasConnection = false;
        }
        else if (answer == "noacc")
        {
            Account.Loaded = false;
            Create_Account();
        }
        else if (answer != "lul")
        {
            // Expects "score|ruby|vkId". Each stat keeps the larger of the saved and remote
            // values; e.g. a saved Score of 50 with a remote 40 gives 50, and a remote 60 gives
            // 60.
            string[] args = answer.Split('|');
            int score = Int32.Parse(args[0]);
            if (PlayerPrefs.GetInt("Score", 0) <= score)
                Score.Amount = score;
            else
                Score.Amount = PlayerPrefs.GetInt("Score");
            int ruby = Int32.Parse(args[1]);
            if (PlayerPrefs.GetInt("Ruby", 0) <= ruby)
                Ruby.Amount = ruby;
            else
                Ruby.Amount = PlayerPrefs.GetInt("Ruby");
            VK.ID = Int32.Parse(args[2]);
            Account.Loaded = true;
        }
    }

    void Create_Account()
    {
        // An ID of 0 means none is known yet, so VK.Connect is called instead of registering.
        if (VK.ID == 0)
        {
            VK.Connect();
        }
        else
        {
            Register_Account();
        }
    }

    public static void Register_Account()
    {
        if (VK.ID == 0)
            return;
        if (Email == string.Empty || Logcode == string.Empty)
            return;
        Instance.StartCoroutine(Instance.Add_Account());
    }

    IEnumerator Add_Account()
    {
        WWWForm form = new WWWForm();
        form.AddField("account", Email);
        form.AddField("logcode", Logcode);
        form.AddField("vk", VK.ID);
        UnityWebRequest www = UnityWebRequest.Post("https://accounts.example/hyper/addAccount.php", form);
        yield return www.SendWebRequest();
        // Only "well" continues by reloading the account; "already" or any other reply quits the
        // application.
        if (www.downloadHandler.text == "already")
        {
            Application.Quit();
        }
        else if(www.downloadHandler.text == "well")
            StartCoroutine(Get_Account());
        else
        {
            Application.Quit();
        }
    }

    void On_Lose_Google()
    {
        // Losing the connection falls back to the saves loaded by Saver.
        Saver.LoadLocal();
    }
}
