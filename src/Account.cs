/*
 * Sends ruby and score values to a game server through static calls that run as coroutines on the
 * single scene instance. Each request posts the account and logcode fields from GGoogle along with
 * the value. It waits for the request to complete and disposes it without reading the response.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

public class Account : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so SaveRuby and SaveScore need Start to have run first.
    /// </summary>
    static Account Instance;
    static bool loaded = false;
    public static bool Loaded{
        set { loaded = value; }
        get { return loaded; }
    }

    /// <summary>
    /// Loaded turns true only once Start has assigned Instance, so callers can check it before
    /// using the static save methods.
    /// </summary>
    void Awake() { Loaded = false; }

	void Start () {
        Instance = this;
        Loaded = true;
    }

    public static void SaveRuby(int num)
    {
        Instance.StartCoroutine(Instance.Save_Ruby(num));
    }

    IEnumerator Save_Ruby(int num)
    {
        WWWForm form = new WWWForm();
        form.AddField("account", GGoogle.Email);
        form.AddField("logcode", GGoogle.Logcode);
        form.AddField("ruby", num);

        UnityWebRequest www = UnityWebRequest.Post("https://game-server.example/hyper/changeRuby.php", form);
        yield return www.SendWebRequest();
        www.Dispose();
    }

    public static void SaveScore(int num)
    {
        Instance.StartCoroutine(Instance.Save_Score(num));
    }

    IEnumerator Save_Score(int num)
    {
        WWWForm form = new WWWForm();
        form.AddField("account", GGoogle.Email);
        form.AddField("logcode", GGoogle.Logcode);
        form.AddField("score", num);

        UnityWebRequest www = UnityWebRequest.Post("https://game-server.example/hyper/changeScore.php", form);
        yield return www.SendWebRequest();
        www.Dispose();
    }
}
