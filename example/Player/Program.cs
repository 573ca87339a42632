// The start: plays the Unity player and the Android app around the scripts, one input line a step
// (README, "The start"). The Android side prints every call and answers each purchase unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Set by the pause and resume steps; while it is true, a wait sleeps the thread instead of
    /// running frames.
    /// </summary>
    static bool paused;

    static void Main(string[] args)
    {
        // The data folder is the first argument, or else an idle-player folder under the user's
        // local application data.
        string data = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-player");
        // Exceptions that reach the engine from script callbacks are printed the same way as those
        // from a step, so the input loop keeps running.
        EngineHost.OnException = e => Console.WriteLine("exception: " + Describe(e));
        EngineHost.Android = Android;
        Host.Start(data, "Donald");
        string line;
        // Input ends at end of file or at a line reading quit; either way EngineHost.Quit still
        // runs after the loop.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Step(line.Trim());
            }
            catch (Exception e)
            {
                // A failing step, such as a send with too few words or an unknown command, only
                // prints its exception, and the next line is read.
                Console.WriteLine("exception: " + Describe(e));
            }
        }
        EngineHost.Quit();
    }

    static string Describe(Exception e)
    {
        // The first line of the stack trace is the innermost frame; a missing trace adds nothing
        // after the message.
        string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
        return e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " " + at);
    }

    /// <summary>The billing stand-in always answers unpaid.</summary>
    static object Android(string className, string method, object[] args)
    {
        Console.WriteLine("android: " + method + "(" + string.Join(", ", args.Select(Text)) + ")");
        // For purchase, the third argument is taken as the product id, and the unpaid answer
        // reaches AppUnityBridge at once, inside the call.
        if (method == "purchase")
            GameObject.Find("AppUnityBridge").SendMessage("_OnPurchaseCallback",
                "{\"product_id\":\"" + args[2] + "\",\"result\":false}");
        return null;
    }

    static string Text(object o)
    {
        // Strings are quoted and other values use invariant culture, so 1.5f prints as 1.5 on any
        // locale.
        return o is string s ? "\"" + s + "\"" : Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    static void Step(string line)
    {
        string rest;
        // Example: send Shop/Buy OnBuy big pack gives the words send, Shop/Buy and OnBuy, with
        // rest big pack.
        List<string> words = Words(line, 2, out rest);
        if (words.Count == 0) return;
        switch (words[0])
        {
            case "send":
                // An empty rest becomes a null argument.
                Host.Send(words[1], words[2], rest.Length > 0 ? rest : null);
                break;
            case "tap":
                Host.Tap(words[1]);
                break;
            case "wait":
                float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                // While paused the app is in the background: no frames, only the clock goes on.
                if (paused) Thread.Sleep(TimeSpan.FromSeconds(seconds));
                else Host.Wait(seconds);
                break;
            case "pause":
                paused = true;
                EngineHost.Pause(true);
                break;
            case "resume":
                paused = false;
                EngineHost.Pause(false);
                break;
            // The key goes up first, then one frame runs, in which the scripts can see it.
            case "back":
                EngineHost.KeyUp(KeyCode.Escape);
                Host.Frame();
                break;
            case "show":
                Console.Write(Host.Show(words.Count > 1 ? words[1] : null));
                break;
            default:
                throw new ArgumentException("Unknown step " + words[0]);
        }
    }

    /// <summary>The command and up to count more words (in double quotes when they hold spaces); rest is what follows.</summary>
    static List<string> Words(string line, int count, out string rest)
    {
        var words = new List<string>();
        int i = 0;
        // The loop stops after count + 1 words, so the command plus count more; what follows is
        // left for rest.
        while (i < line.Length && words.Count <= count)
        {
            while (i < line.Length && line[i] == ' ') i++;
            if (i >= line.Length) break;
            var word = new StringBuilder();
            if (line[i] == '"')
            {
                // A quoted word runs to the closing quote, which the next line skips; an unclosed
                // quote takes the rest of the line.
                for (i++; i < line.Length && line[i] != '"'; i++) word.Append(line[i]);
                i++;
            }
            else
            {
                for (; i < line.Length && line[i] != ' '; i++) word.Append(line[i]);
            }
            words.Add(word.ToString());
        }
        rest = i < line.Length ? line.Substring(i).Trim() : "";
        return words;
    }
}
