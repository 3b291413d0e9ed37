using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the game, played through the example's scenes.</summary>
public class JobTests : InGame
{
    [Fact]
    public void OfflineStartLoadsTheLocalAccountBehindTheLockScreen()
    {
        Environment.SetEnvironmentVariable("WEB_STANDIN_URL", null);
        try { Start(); }
        finally { Environment.SetEnvironmentVariable("WEB_STANDIN_URL", WebUrl); }
        Assert.Equal("10", Text(Rubies));
        Assert.Equal("HP: 0", Text(Hype));
        Assert.True(Find(Main + "LockScreen").activeSelf);
        Assert.False(Lands(Main + "Play"));
    }

    [Fact]
    public void RefusedSignInLoadsTheLocalAccountOnline()
    {
        Start(("Ruby", 7), ("Score", 12));
        Assert.Null(Find(Main + "LockScreen"));
        Assert.Equal("7", Text(Rubies));
        Assert.Equal("HP: 12", Text(Hype));
        Assert.Null(Find("Main Canvas/Enter Window(Clone)"));
    }

    [Fact]
    public void RoundScoresTheTwoCardsChosen()
    {
        Start();
        Tap(Main + "Play");
        Engine.Run(1);
        Assert.Equal("4/5", Text(Energy + "/Bar/Text"));
        Assert.All(global::Game.Cards, card => Assert.InRange(card.Score, 5, 30));
        Tap(Board + "Card (2)");
        Tap(Board + "Card (5)");
        int sum = int.Parse(Text(Board + "Card (2)/Text")) + int.Parse(Text(Board + "Card (5)/Text"));
        Assert.False(Lands(Board + "Card (1)"));
        Engine.Run(4);
        Assert.Equal("HP: " + sum, Text(Hype));
        Assert.Equal(sum.ToString(), Text(Board + "FinalScore"));
        Assert.True(Find(Board + "FinalScore").activeSelf);
        Assert.Equal("Blink", Get<Animator>(Hype).state);
        Assert.True(Get<CanvasGroup>("Main Canvas/Main Screen").interactable);
        Assert.Equal(0, Get<CanvasGroup>("Main Canvas/Game Screen").alpha);
    }

    [Fact]
    public void PlayWithNoEnergyBlinksAndStaysOnTheMainScreen()
    {
        Start(("Energy", 0), ("ETimer", 500));
        Tap(Main + "Play");
        Engine.Run(1);
        Assert.Equal("EBlink", Get<Animator>(Energy + "/Bar/Text").state);
        Assert.Equal(0, Get<CanvasGroup>("Main Canvas/Game Screen").alpha);
        Assert.True(Get<CanvasGroup>("Main Canvas/Main Screen").interactable);
    }

    [Fact]
    public void TipHidesAllButTheTwoBestCardsAndRaisesThem()
    {
        Start();
        Tap(Main + "Play");
        Engine.Run(1);
        var best = global::Game.Cards.Select(c => c.Score).OrderByDescending(s => s).Take(2).Select(s => Math.Min(s + 3, 30)).ToList();
        Tap(Board + "Tip");
        Engine.Run(1);
        Assert.Equal("5", Text(Rubies));
        var kept = global::Game.Cards.Where(c => !c.isHided).ToList();
        Assert.Equal(best, kept.Select(c => c.Score).OrderByDescending(s => s));
        Assert.All(global::Game.Cards.Except(kept), c => Assert.Equal(0, c.GetComponent<CanvasGroup>().alpha, 3));
        Assert.False(Lands(Board + "Tip"));
    }

    [Fact]
    public void TipIsDimAndInertWithFewerThanFiveRubies()
    {
        Start(("Ruby", 4));
        Tap(Main + "Play");
        Engine.Run(1);
        Assert.Equal(0.56f, Get<CanvasGroup>(Board + "Tip").alpha);
        Assert.False(Lands(Board + "Tip"));
        Assert.Equal("4", Text(Rubies));
    }

    [Fact]
    public void EnergyComesBackAndCreditsTimeAwayAndTheAdFillsIt()
    {
        Start(("Energy", 2), ("ETimer", 100), ("Score", 0), ("Lastseen", SecondsAgo(40)));
        Tap(Energy);
        Assert.Equal("00:59 (30:59)", Text(Energy + "/Bar/Text"));
        Engine.Run(59);
        Assert.Equal("15:00 (30:00)", Text(Energy + "/Bar/Text"));
        Tap(Energy);
        Assert.Equal("3/5", Text(Energy + "/Bar/Text"));
        Tap(Main + "Energy Panel/Ad");
        Assert.Equal("5/5", Text(Energy + "/Bar/Text"));
    }

    [Fact]
    public void ShopAnswersUnpaidUnlessPaid()
    {
        Start();
        Tap(Main + "Rubies");
        Engine.Run(1);
        Tap("Main Canvas/Shop/Pack (0)");
        Assert.Equal("10", Text(Rubies));
        StandInStore.PayNextPurchase();
        Tap("Main Canvas/Shop/Pack (4)");
        Assert.Equal("135", Text(Rubies));
        Tap("Main Canvas/Shop/Close");
        Engine.Run(1);
        Assert.False(Lands("Main Canvas/Shop/Pack (0)"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // the time server's error page: UTC+3 is used
    public void SeasonTimerCountsDownToTheNextBoundary(bool timeServerDown)
    {
        if (timeServerDown) lock (Web.Accounts) Web.Down.Add("/game-server.example/hyper/getTime.php");
        try { Start(); }
        finally { lock (Web.Accounts) Web.Down.Clear(); }
        var now = DateTime.UtcNow.AddHours(3);
        var end = now.Date.AddHours(Math.Floor(now.TimeOfDay.TotalHours / 6) * 6 + 6);
        var shown = TimeSpan.Parse(Text(Main + "Season"));
        Assert.InRange((end - now - shown).TotalSeconds, -3, 3);
    }

    [Fact]
    public void SixHoursAwayStartsANewSeason()
    {
        Start(("Energy", 1), ("Score", 50), ("Ruby", 10), ("Lastseen", SecondsAgo(6 * 3600)));
        Assert.Equal("HP: 0", Text(Hype));
        Assert.Equal("5/5", Text(Energy + "/Bar/Text"));
    }

    [Fact]
    public void WinnersShowTheirVkNamesAndAvatars()
    {
        lock (Web.Accounts)
        {
            Web.Accounts["a"] = new WebStandIn.Account { Vk = 3, Score = 20 };
            Web.Accounts["b"] = new WebStandIn.Account { Vk = 2, Score = 30 };
            Web.Accounts["c"] = new WebStandIn.Account { Score = 100 };
        }
        try { Start(); }
        finally { lock (Web.Accounts) Web.Accounts.Clear(); }
        Assert.Equal("Иван Петров", Text(Main + "Winners/Winner 1/Name"));
        Assert.Equal("Мария Лисина", Text(Main + "Winners/Winner 2/Name"));
        Assert.Equal(1, Get<Image>(Main + "Winners/Winner 1/Icon").sprite.texture.width);
        Assert.False(Find(Main + "Winners/Winner 3").activeSelf);
    }

    [Fact]
    public void SettingsChangeBackgroundAndCardsAndKeepThem()
    {
        Start();
        Tap(Main + "Settings");
        Assert.False(Lands(Main + "Play"));
        Tap("Main Canvas/Settings Screen/Background/Next");
        Tap("Main Canvas/Settings Screen/Card/Previous");
        Tap("Main Canvas/Settings Screen/Close");
        Assert.Equal("Close", Get<Animator>("Main Canvas/Settings Screen").state);
        Restart();
        Assert.Equal("Background 2", Get<Image>("Main Canvas/Game Screen").sprite.name);
        Assert.Equal("Card back 3", Get<Image>(Board + "Card (1)").sprite.name);
        Assert.Equal("Card back 3", Get<Image>("Main Canvas/Settings Screen/Card").sprite.name);
        Assert.True(Lands(Main + "Settings"));
    }

    [Fact]
    public void TutorialPlaysItsTwelveStagesAndReturnsToTheMainScene()
    {
        Start();
        Tap(Main + "Tutorial");
        Tap("Main Canvas/Tutorial Screen/Yes");
        Engine.Run(0.1);
        for (int stage = 1; stage <= 12; stage++)
        {
            Assert.True(Find("Tutorial/Stage" + stage).activeSelf);
            if (stage == 5)
            {
                Assert.False(Lands("Tutorial"));
                for (int card = 1; card <= 5; card++) Tap("Tutorial/Stage5/Card (" + card + ")");
                Engine.Run(2.1);
                Assert.True(Find("Tutorial/Stage5/FinalScore").activeSelf);
                continue;
            }
            Tap("Tutorial");
            Assert.False(Find("Tip").activeSelf);
            Engine.Run(1.6);
            Assert.True(Find("Tutorial/Stage" + stage).activeSelf);
            Assert.True(Find("Tip").activeSelf);
            Tap("Tutorial");
        }
        Assert.True(Find("Tutorial/Loader").activeSelf);
        Engine.Run(1);
        Assert.Null(Find(Main + "LockScreen"));
        Assert.Equal("10", Text(Rubies));
    }

    [Fact]
    public void TutorialPromptHidesOnNo()
    {
        Start();
        Tap(Main + "Tutorial");
        Tap("Main Canvas/Tutorial Screen/No");
        Assert.Equal(0, Get<CanvasGroup>("Main Canvas/Tutorial Screen").alpha);
        Assert.False(Lands("Main Canvas/Tutorial Screen/Yes"));
    }

    [Fact]
    public void PausingAndQuittingRecordTheTime()
    {
        Start();
        foreach (var leave in new[] { "OnApplicationPause", "OnApplicationQuit" })
        {
            PlayerPrefs.DeleteAll();
            Engine.Send(leave, true);
            var lastseen = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("Lastseen")));
            Assert.InRange((DateTime.Now - lastseen).TotalSeconds, 0, 5);
        }
    }

    [Fact]
    public void FadeTurnsOnePanelOutAndAnotherIn()
    {
        var helper = new GameObject("Helper").AddComponent<CanvasHelper>();
        var from = new GameObject("From").AddComponent<CanvasGroup>();
        var to = new GameObject("To").AddComponent<CanvasGroup>();
        to.alpha = 0;
        to.interactable = to.blocksRaycasts = false;
        helper.From = from;
        helper.To = to;
        helper.Fade();
        Engine.Run(2);
        Assert.True(from.alpha <= 0 && !from.interactable && !from.blocksRaycasts);
        Assert.True(to.alpha >= 1 && to.interactable && to.blocksRaycasts);
    }
}
