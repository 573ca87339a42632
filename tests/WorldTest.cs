using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: no objects, an empty data folder, the test's own Android side
/// (which records every call and answers a purchase only when the test says so).
/// </summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "idle-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Android = new List<string>();
    protected readonly List<object[]> AndroidArgs = new List<object[]>();
    protected readonly List<string> Sounds = new List<string>();
    protected readonly List<string> Logs = new List<string>();
    protected readonly List<Exception> Exceptions = new List<Exception>();
    /// <summary>When set, each purchase is answered at once with this result.</summary>
    protected bool? PurchaseAnswer;

    protected WorldTest()
    {
        EngineHost.Quit();
        EngineHost.OnLog = Logs.Add;
        EngineHost.OnSound = Sounds.Add;
        EngineHost.OnException = Exceptions.Add;
        EngineHost.Android = (className, method, args) =>
        {
            Android.Add(method);
            AndroidArgs.Add(args);
            if (method == "purchase" && PurchaseAnswer.HasValue) Answer((string)args[2], PurchaseAnswer.Value);
            return null;
        };
        Host.Start(DataFolder, "Donald");
    }

    /// <summary>The Android side's answer to a purchase.</summary>
    protected static void Answer(string productId, bool paid)
    {
        Host.Send("AppUnityBridge", "_OnPurchaseCallback", "{\"product_id\":\"" + productId + "\",\"result\":" + (paid ? "true" : "false") + "}");
    }

    /// <summary>Makes the last saved time lie that many seconds back, as if the app had been away.</summary>
    protected void SetTimeAway(double seconds)
    {
        string dir = Path.Combine(DataFolder, "TimeState");
        Directory.CreateDirectory(dir);
        using (var w = new BinaryWriter(File.Create(Path.Combine(dir, "LastTime.state"))))
            w.Write("{\"Ticks\":" + DateTime.UtcNow.AddSeconds(-seconds).Ticks + "}");
    }

    /// <summary>Quits (which saves), lets the time go by, and starts again on the same data folder.</summary>
    protected void Restart(double secondsAway = 0)
    {
        EngineHost.Quit();
        SetTimeAway(secondsAway);
        Host.Start(DataFolder, "Donald");
    }

    /// <summary>The host's message that puts the game of a user type under DonaldPanel.</summary>
    protected static void StartGame(string userType = "GOOD")
    {
        Host.Send("DonaldPanel", "_CallChangeUserType", userType);
        Host.Frame();
    }

    /// <summary>The Android back key.</summary>
    protected static void Back()
    {
        EngineHost.KeyUp(KeyCode.Escape);
        Host.Frame();
    }

    protected static string Text(string path) => Host.Find(path).GetComponent<UILabel>().text;

    protected static string Sprite(string path) => Host.Find(path).GetComponent<UISprite>().spriteName;

    public void Dispose()
    {
        EngineHost.Quit();
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        Assert.Empty(Exceptions);
    }
}
