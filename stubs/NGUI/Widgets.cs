// Stand-in for NGUI's widgets (labels, sprites, textures, progress bar, atlas, grid, scroll view)
// and its helpers NGUITools and NGUIMath: nothing is drawn, a sprite is just its name. Written from
// the calls that the scripts in src/ make; not NGUI's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
    public int fontSize = 20;
    public FontStyle fontStyle;
    public Color effectColor = Color.black;
}

public class UITexture : UIWidget
{
    public delegate void OnRenderCallback(Material mat);

    public Texture mainTexture;
    /// <summary>Called with the widget's material each frame it is drawn.</summary>
    public OnRenderCallback onRender;
    readonly Material material = new Material();

    void Update()
    {
        if (onRender != null) onRender(material);
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

[Serializable]
public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

/// <summary>Lays its active children out in cells, row by row (or column by column).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Lays the children out at the next Update.</summary>
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(place * cellWidth, -line * cellHeight, 0)
                : new Vector3(line * cellWidth, -place * cellHeight, 0);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return UnityEngine.Object.Instantiate(prefab, parent.transform, false);
    }

    /// <summary>Detached from its parent at once, destroyed at the end of the frame.</summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj is GameObject go) go.transform.parent = null;
        UnityEngine.Object.Destroy(obj);
    }
}

public static class NGUIMath
{
    /// <summary>0xRRGGBBAA to a colour.</summary>
    public static Color HexToColor(uint value)
    {
        return new Color((value >> 24 & 0xff) / 255f, (value >> 16 & 0xff) / 255f, (value >> 8 & 0xff) / 255f, (value & 0xff) / 255f);
    }
}
