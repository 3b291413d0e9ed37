using System;
using System.Reflection;
using Xunit;

/// <summary>The rules that the jobs rest on, in the scripts that the example's main scene holds.</summary>
public class RuleTests : InGame
{
    static readonly DateTime Day = new DateTime(2026, 12, 13);

    public RuleTests() => Start();

    [Theory]
    [InlineData(2, 100, 40, 2, 60)]           // within the timer
    [InlineData(2, 100, 100, 3, 900)]         // the timer runs out: one back, the next 15 minutes start
    [InlineData(1, 100, 100 + 900 + 50, 3, 850)] // past the timer: one back each 15 minutes, 50 s into the next
    [InlineData(1, 100, 100 + 900 + 900, 4, 900)] // a whole number of 15 minutes past the timer
    [InlineData(1, 100, 36000, 5, 0)]         // long away: full
    public void SkipTimeCreditsEnergyForTimeAway(int amount, int timer, int seconds, int expectedAmount, int expectedTimer)
    {
        global::Energy.Instance.Timer = 0;
        global::Energy.Instance.Amount = amount;
        global::Energy.Instance.Timer = timer;
        global::Energy.SkipTime(TimeSpan.FromSeconds(seconds));
        Assert.Equal(expectedAmount, global::Energy.Instance.Amount);
        if (expectedAmount < 5) Assert.Equal(expectedTimer, global::Energy.Instance.Timer);
    }

    [Theory]
    [InlineData(0, 11.5 + 1 / 3.0, 12 + 1 / 6.0, true)]
    [InlineData(0, 11 + 59 / 60.0, 12, true)]   // arriving on a boundary crosses it
    [InlineData(0, 12, 12.5, false)]            // leaving on one does not
    [InlineData(0, 12 + 1 / 6.0, 17 + 59 / 60.0, false)]
    [InlineData(-1, 23 + 5 / 6.0, 24 + 1 / 6.0, true)] // midnight
    [InlineData(0, 18.5, 23.99, false)]
    public void OverlapSeasonFindsABoundaryBetweenTwoTimes(int oldDay, double oldHours, double nowHours, bool expected)
    {
        var overlap = typeof(Saver).GetMethod("OverlapSeason", BindingFlags.Instance | BindingFlags.NonPublic);
        var old = Day.AddDays(oldDay).AddSeconds(Math.Round(oldHours * 3600));
        var now = Day.AddSeconds(Math.Round(nowHours * 3600));
        Assert.Equal(expected, overlap.Invoke(Saver.Instance, new object[] { old, now }));
    }

    [Theory]
    [InlineData("13:20:00", "4:40:00")]
    [InlineData("18:00:00", "0:00:00")]
    [InlineData("00:00:00", "6:00:00")]
    [InlineData("23:59:30", "0:00:30")]
    public void SetTimeCountsToTheNextOfTheFourBoundaries(string now, string shown)
    {
        var timer = Get<Timer>(Main + "Season");
        typeof(Timer).GetMethod("SetTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timer, new object[] { Day + TimeSpan.Parse(now) });
        Assert.Equal(shown, Text(Main + "Season"));
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(17, 17)]
    [InlineData(31, 30)]
    public void CardScoresStayWithinFiveToThirty(int score, int kept)
    {
        var card = global::Game.Cards[0];
        card.Score = score;
        Assert.Equal(kept, card.Score);
        Assert.Equal(kept.ToString(), Text(Board + "Card (1)/Text"));
    }
}
