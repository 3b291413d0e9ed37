using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>
/// Starts of the example program signed in to Play Games, each in a process of its own as a player starts it,
/// against a web stand-in of the test's own.
/// </summary>
public class SignedInTests
{
    const string Player = "player@example.com", Main = "Main Canvas/Main Screen/";
    const string Window = "Main Canvas/Enter Window(Clone)/Background/Informer/";
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly WebStandIn web;
    readonly string url;

    public SignedInTests() => (web, url) = InGame.StartWeb();

    WebStandIn.Account Account => web.Accounts.GetValueOrDefault(Player);

    /// <summary>Runs the program on these commands, then shows the screen; the output.</summary>
    string Play(string commands, Dictionary<string, string> saved = null)
    {
        if (saved != null) File.WriteAllText(prefs, JsonSerializer.Serialize(saved));
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PLAYER_PREFS"] = prefs;
        start.Environment["WEB_STANDIN_URL"] = url;
        start.Environment["PLAY_GAMES_USER"] = Player + " 7";
        using var game = Process.Start(start);
        game.StandardInput.Write(commands + "\nshow\n");
        game.StandardInput.Close();
        return game.StandardOutput.ReadToEnd();
    }

    /// <summary>What the last show printed for the object at this path; null when it wasn't shown.</summary>
    static string Shown(string output, string path) => output.Substring(output.LastIndexOf("> show"))
        .Split('\n').FirstOrDefault(l => l.StartsWith(path + ":"))?.Substring(path.Length + 1).Trim();

    void Register(int score, int ruby, int vk) => web.Accounts[Player] = new WebStandIn.Account { Logcode = Player + "7", Score = score, Ruby = ruby, Vk = vk };

    [Fact]
    public void OnlineStartLoadsTheServerAccountAndWinners()
    {
        Register(12, 30, 1);
        var output = Play("");
        Assert.Null(Shown(output, Main + "LockScreen"));
        Assert.Equal("text=\"HP: 12\"", Shown(output, Main + "Hype"));
        Assert.Equal("text=\"30\"", Shown(output, Main + "Rubies/Text"));
        Assert.Equal("text=\"Анна Котова\"", Shown(output, Main + "Winners/Winner 1/Name"));
    }

    [Fact]
    public void SyncKeepsTheHigherValuesAndSendsChanges()
    {
        Register(20, 50, 2);
        var output = Play("show\nclick Main Canvas/Main Screen/Play\nwait 1\nclick Main Canvas/Game Screen/Card (1)\nclick Main Canvas/Game Screen/Card (6)\nwait 4",
            new() { ["Score"] = "40", ["Ruby"] = "3" });
        var atStart = output.Substring(0, output.IndexOf("> click"));
        Assert.Equal("text=\"HP: 40\"", Shown(atStart, Main + "Hype"));
        Assert.Equal("text=\"50\"", Shown(atStart, Main + "Rubies/Text"));
        Assert.StartsWith("text=\"HP: " + Account.Score + "\"", Shown(output, Main + "Hype"));
        Assert.Equal("text=\"" + Account.Ruby + "\"", Shown(output, Main + "Rubies/Text"));
        Assert.Equal("2", JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(prefs))["VK"]);
    }

    [Fact]
    public void AnAccountServerErrorLoadsTheLocalAccount()
    {
        Register(12, 30, 1);
        web.Down.Add("/accounts.example/hyper/getAccount.php");
        var output = Play("", new() { ["Score"] = "40", ["Ruby"] = "3" });
        Assert.Equal("text=\"HP: 40\"", Shown(output, Main + "Hype"));
        Assert.Equal("text=\"3\"", Shown(output, Main + "Rubies/Text"));
        Assert.Equal(30, Account.Ruby);
    }

    [Fact]
    public void VkWindowGivesTipsForAnEmptyOrUnknownId()
    {
        var output = Play($"click {Window}OK\nwait 0.1\nshow\ntype {Window}Field/Text 77\nclick {Window}OK\nwait 0.1");
        var empty = output.Substring(0, output.IndexOf("> type"));
        Assert.StartsWith("text=\"Введите номер либо имя аккаунта!", Shown(empty, Window + "Info"));
        Assert.StartsWith("text=\"Не верный ID!!!", Shown(output, Window + "Info"));
        Assert.Null(Account);
    }

    [Fact]
    public void VkWindowAsksAgainWhenVkAnswersAnError()
    {
        web.Down.Add("/api.vk.com/method/users.get");
        var output = Play($"type {Window}Field/Text ivan_petrov\nclick {Window}OK\nwait 0.1");
        Assert.StartsWith("text=\"Не верный ID!!!", Shown(output, Window + "Info"));
        Assert.Null(Account);
    }

    [Fact]
    public void VkWindowRegistersAValidIdAndLoadsTheAccount()
    {
        var output = Play($"type {Window}Field/Text pavel.t\nclick {Window}OK\nwait 0.1\nshow\ntype {Window}Field/Text ivan_petrov\nclick {Window}OK\nwait 1");
        var deactivated = output.Substring(0, output.IndexOf("> type", 10));
        Assert.StartsWith("text=\"Не верный ID!!!", Shown(deactivated, Window + "Info"));
        Assert.Null(Shown(output, "Main Canvas/Enter Window(Clone)"));
        Assert.Equal(2, Account.Vk);
        Assert.Equal("text=\"HP: 0\"", Shown(output, Main + "Hype"));
        Assert.Equal("text=\"10\"", Shown(output, Main + "Rubies/Text"));
    }
}
