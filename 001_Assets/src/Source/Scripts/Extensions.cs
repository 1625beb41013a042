using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    #region Transform
    public static void SetX(this Transform t, float x)
    {
        Vector3 p = t.position;
        p.x = x;
        t.position = p;
    }

    public static void SetY(this Transform t, float y)
    {
        Vector3 p = t.position;
        p.y = y;
        t.position = p;
    }

    public static void SetZ(this Transform t, float z)
    {
        Vector3 p = t.position;
        p.z = z;
        t.position = p;
    }

    public static void SetLocalX(this Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    public static void SetLocalY(this Transform t, float y)
    {
        Vector3 p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    public static void SetLocalScaleX(this Transform t, float x)
    {
        Vector3 s = t.localScale;
        s.x = x;
        t.localScale = s;
    }

    public static void SetLocalScaleY(this Transform t, float y)
    {
        Vector3 s = t.localScale;
        s.y = y;
        t.localScale = s;
    }
    #endregion

    // In-place Fisher-Yates shuffle.
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    // Runs the system once and resets it, so that the first real Play has no hitch; leaves it stopped and empty.
    public static void Prewarm(this ParticleSystem ps)
    {
        ps.Play();
        ps.Stop();
        ps.Clear();
    }

    public static void SetLayerRecursively(this GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetLayerRecursively(layer);
        }
    }

    // Line numbers are 1-based: UpgradeManager reads the first title as GetLine(1) and GetLine(2),
    // and the first description as GetLine(1). A line past the end gives an empty string.
    public static string GetLine(this string text, int lineNumber)
    {
        string[] lines = text.Split('\n');
        if (lineNumber < 1 || lineNumber > lines.Length)
        {
            return string.Empty;
        }
        return lines[lineNumber - 1].TrimEnd('\r');
    }
}
