/*
 * Checks money formatting, series sums and the saving and loading of business states, game status
 * and the last-seen time, with no scene objects involved. The internal static types are reached by
 * reflection on the assembly that holds MoneyNumber. Each test runs on the fresh, empty data
 * folder from WorldTest, so every file starts out missing.
 */
using System;
using System.IO;
using Libs.MoneyNumber;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on that need no game objects.</summary>
public class RulesTests : WorldTest
{
    /// <summary>States, MoneyTools and TimeTools are internal to the scripts' assembly: reached by name.</summary>
    static object Call(string type, string method, params object[] args)
    {
        // GetType returns null for a name it cannot find, so a misspelt type fails here with a
        // NullReferenceException. Invoke with a null target calls a static method and returns null
        // for a void one.
        return typeof(MoneyNumber).Assembly.GetType(type).GetMethod(method).Invoke(null, args);
    }

    /// <summary>
    /// The tier rises only from 10000: 999 and 9999.6 stay at per 0, although 9999.6 prints as
    /// 10000. At 23456 (per 1) the text keeps two decimals ("23.46k"), round0 drops them ("23k"),
    /// and convert prints the whole number one tier lower with separators ("23,456"). At 1.5e12,
    /// round0 rounds 1.5T up to "2T".
    /// </summary>
    [Theory]
    [InlineData(999, 0, "999", "999", "999")]
    [InlineData(9999.6, 0, "10000", "10000", "10000")]
    [InlineData(10000, 1, "10k", "10k", "10,000")]
    [InlineData(23456, 1, "23.46k", "23k", "23,456")]
    [InlineData(1000000, 2, "1M", "1M", "1,000k")]
    [InlineData(12345678, 2, "12.35M", "12M", "12,346k")]
    [InlineData(1.5e12, 4, "1.5T", "2T", "1,500B")]
    public void MoneyNumberTiersAndTexts(double value, int per, string text, string round0, string convert)
    {
        var money = new MoneyNumber(value);
        Assert.Equal(per, money.per);
        Assert.Equal(text, money.ToString());
        Assert.Equal(round0, money.ToStringRound0());
        Assert.Equal(convert, money.ToStringConvert());
    }

    [Fact]
    public void MoneyCalculateSeriesAndTermCount()
    {
        // 10 + 12 + 14 + 16
        Assert.Equal(52, MoneyCalculate.SumOfArithmeticSeries(10, 4, 2).ToDouble());
        // 1 + 2 + 4, and 100 * (1.5^10 - 1) / 0.5
        Assert.Equal(7, MoneyCalculate.SumOfGeometricSeries(1, 3, 2).ToDouble());
        // 1.5^10 = 57.6650390625, so 100 * 56.6650390625 / 0.5 = 11333.0078125. The ratio is
        // passed as a float, so the check is to 6 decimals.
        Assert.Equal(11333.0078125, MoneyCalculate.SumOfGeometricSeries(100, 10, 1.5f).ToDouble(), 6);
        // The whole terms whose sum does not pass the given sum.
        Assert.Equal(2, MoneyCalculate.CountMaxTermsOfGeometricSeries(1, 6.9, 2));
        Assert.Equal(3, MoneyCalculate.CountMaxTermsOfGeometricSeries(1, 7, 2));
        Assert.Equal(3, MoneyCalculate.CountMaxTermsOfGeometricSeries(1, 14, 2));
        // Ten terms sum to 11333.0078. An eleventh adds 100 * 1.5^10 ≈ 5766.5, which would pass
        // 11400.
        Assert.Equal(10, MoneyCalculate.CountMaxTermsOfGeometricSeries(100, 11400, 1.5f));
    }

    [Fact]
    public void StateSavesAndLoads()
    {
        // Loading a name that was never saved gives null. The second save to "Mine" replaces the
        // first, so the load reads level 7 and time 42.
        Assert.Null(Call("IdleTools.States", "LoadBusinessState", "Mine"));
        Call("IdleTools.States", "SaveBusinessState", new IdleState { active = true, level = 3, lastTime = 5 }, "Mine");
        Call("IdleTools.States", "SaveBusinessState", new IdleState { active = true, level = 7, lastTime = 42 }, "Mine");
        Assert.True(File.Exists(Path.Combine(DataFolder, "BusinessStates", "Mine.state")));
        var state = (IdleState)Call("IdleTools.States", "LoadBusinessState", "Mine");
        Assert.Equal((true, 7, 42L), (state.active, state.level, state.lastTime));
        Assert.Null(Call("IdleTools.States", "LoadBusinessState", "Other"));
    }

    [Fact]
    public void GameStatusSavesAndLoads()
    {
        // With no saved file, the load gives a default status: production speed 1, no money and no
        // diamonds.
        var fresh = (Entity.Game.MinerGameStatus)Call("IdleTools.MoneyTools", "LoadGameStatu");
        Assert.Equal((1d, 0d, 0), (fresh.production_speed.ToDouble(), fresh.CurrentMoney.ToDouble(), fresh.diamondNumber));

        // The MoneyNumber fields are set straight from numbers. CurrentMoney prints as "12.35M"
        // but reloads as exactly 12345678, so the full value is stored, not the short text.
        Call("IdleTools.MoneyTools", "SaveGameStatu", new Entity.Game.MinerGameStatus
        {
            diamondNumber = 9, CurrentMoney = 12345678, box_capacity = 500, OfflineProductionSpeed = 2.5,
        });
        var status = (Entity.Game.MinerGameStatus)Call("IdleTools.MoneyTools", "LoadGameStatu");
        Assert.Equal(9, status.diamondNumber);
        Assert.Equal("12.35M", status.CurrentMoney.ToString());
        Assert.Equal(12345678, status.CurrentMoney.ToDouble());
        Assert.Equal((500d, 2.5d), (status.box_capacity.ToDouble(), status.OfflineProductionSpeed.ToDouble()));
    }

    [Fact]
    public void TimeSpentOfflineSinceLastSave()
    {
        string file = Path.Combine(DataFolder, "TimeState", "LastTime.state");
        // When the LastTime file is missing, the time away is zero.
        Assert.Equal(TimeSpan.Zero, Call("IdleTools.TimeTools", "TimeSpentOffline"));

        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // The file holds a BinaryWriter string: JSON with the UTC ticks of a moment two hours ago.
        // The range allows for the time the test itself takes.
        using (var writer = new BinaryWriter(File.Create(file)))
            writer.Write("{\"Ticks\":" + DateTime.UtcNow.AddHours(-2).Ticks + "}");
        var away = (TimeSpan)Call("IdleTools.TimeTools", "TimeSpentOffline");
        Assert.InRange(away.TotalMinutes, 119.9, 121);

        // SaveTime rewrites the file with the current time, so the next reading is close to zero.
        Call("IdleTools.TimeTools", "SaveTime");
        Assert.InRange(((TimeSpan)Call("IdleTools.TimeTools", "TimeSpentOffline")).TotalSeconds, 0, 5);
    }
}
