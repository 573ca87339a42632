// The host's part, a stand-in for the Unity player and the Android app that embed the scripts:
// it points the engine stand-in at the resources, a data folder and the scenes under example/,
// runs frames of 1/30 s, and touches objects the way NGUI's camera would.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float FrameTime = 1f / 30;

    /// <summary>Points the engine at the resources, the data folder and the scenes, and loads the first scene.</summary>
    public static void Start(string dataFolder, string firstScene)
    {
        EngineHost.SetPaths(AppContext.BaseDirectory, dataFolder);
        EngineHost.SceneFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        SceneManager.LoadScene(firstScene);
        Frame();
    }

    public static void Frame()
    {
        EngineHost.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
    }

    /// <summary>
    /// The object at a path, as UnitySendMessage and a touch find it. A number picks a child by
    /// index, as a finger reaches any entry of a list whose entries share a name: "Items/Grid/2/Button".
    /// </summary>
    public static GameObject Find(string path)
    {
        Match m = Regex.Match(path, @"^(.+?)/(\d+)(?:/(.+))?$");
        if (!m.Success) return GameObject.Find(path) ?? throw new ArgumentException("No active object " + path);
        Transform t = Find(m.Groups[1].Value).transform;
        int index = int.Parse(m.Groups[2].Value);
        t = index < t.childCount ? t.GetChild(index) : null;
        if (t != null && m.Groups[3].Success) t = t.Find(m.Groups[3].Value);
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : throw new ArgumentException("No active object " + path);
    }

    public static void Send(string path, string method, string argument)
    {
        Find(path).SendMessage(method, argument);
    }

    /// <summary>A touch: down, a frame, up and click.</summary>
    public static void Tap(string path)
    {
        GameObject go = Find(path);
        UICamera.Notify(go, "OnPress", true);
        Frame();
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
    }

    /// <summary>The stand-in for a screen: the active objects under a path, with their texts and sprites.</summary>
    public static string Show(string path)
    {
        var text = new StringBuilder();
        void Walk(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf) return;
            text.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
            foreach (UILabel l in t.gameObject.GetComponents<UILabel>()) text.Append(" \"").Append(l.text).Append('"');
            foreach (UISprite s in t.gameObject.GetComponents<UISprite>()) text.Append(" [").Append(s.spriteName).Append(']');
            text.AppendLine();
            foreach (Transform c in t) Walk(c, depth + 1);
        }
        if (string.IsNullOrEmpty(path))
        {
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (root.parent == null) Walk(root, 0);
        }
        else
        {
            Walk(Find(path).transform, 0);
        }
        return text.ToString();
    }
}
