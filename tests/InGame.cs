using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the example host joins it, run in this process: online, against a web stand-in of the tests' own,
/// with Play Games refusing sign-in, so that each start loads the local account.
/// </summary>
public abstract class InGame
{
    protected const string Main = "Main Canvas/Main Screen/", Board = "Main Canvas/Game Screen/";
    protected const string Hype = Main + "Hype", Rubies = Main + "Rubies/Text", Energy = Main + "Energy Panel/Energy";
    protected static readonly WebStandIn Web;
    protected static readonly string WebUrl;

    static InGame()
    {
        (Web, WebUrl) = StartWeb();
        Environment.SetEnvironmentVariable("WEB_STANDIN_URL", WebUrl);
        Environment.SetEnvironmentVariable("PLAY_GAMES_USER", null);
        Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Scenes.Register();
    }

    /// <summary>A web stand-in on a free port of this machine.</summary>
    public static (WebStandIn, string) StartWeb()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return (new WebStandIn(port), "http://127.0.0.1:" + port);
    }

    /// <summary>Starts the game with these saved values, as on a phone with nothing else saved.</summary>
    protected static void Start(params (string key, object value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved)
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
        Restart();
    }

    /// <summary>Builds the main scene anew, as a new start of the app finds it.</summary>
    protected static void Restart()
    {
        SceneManager.LoadScene(0);
        Engine.Run(1);
    }

    /// <summary>The time of leaving, saved as Saver saves it, this many seconds ago.</summary>
    protected static string SecondsAgo(double seconds) => DateTime.Now.AddSeconds(-seconds).ToBinary().ToString();

    protected static GameObject Find(string path) => Program.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static string Text(string path) => Get<Text>(path).text;
    protected static void Tap(string path) => Assert.True(EventSystem.Tap(Find(path)), "The tap did not land: " + path);
    protected static bool Lands(string path) => EventSystem.Tap(Find(path));
}
