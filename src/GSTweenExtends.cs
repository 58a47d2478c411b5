/*
 * Wraps iTween calls as extension methods that take alternating key/value arguments. The Transform
 * overloads forward to the GameObject versions.
 */
using UnityEngine;

/// <summary>
/// iTween 的简写：参数成对给出（键, 值, ...），转给 iTween。位置是父物体里的位置（islocal）。
/// </summary>
public static class GSTweenExtends
{
    public static void MoveTo(this GameObject go, params object[] args)
    {
        System.Collections.Hashtable h = iTween.Hash(args);
        // Only MoveTo defaults to local coordinates. A caller that passes "islocal" keeps its own
        // value, while ScaleTo, RotateTo and FadeTo pass their arguments through unchanged.
        if (!h.ContainsKey("islocal")) h["islocal"] = true;
        iTween.MoveTo(go, h);
    }

    public static void ScaleTo(this GameObject go, params object[] args)
    {
        iTween.ScaleTo(go, iTween.Hash(args));
    }

    public static void RotateTo(this GameObject go, params object[] args)
    {
        iTween.RotateTo(go, iTween.Hash(args));
    }

    public static void FadeTo(this GameObject go, params object[] args)
    {
        iTween.FadeTo(go, iTween.Hash(args));
    }

    public static void MoveTo(this Transform t, params object[] args)
    {
        MoveTo(t.gameObject, args);
    }

    public static void ScaleTo(this Transform t, params object[] args)
    {
        ScaleTo(t.gameObject, args);
    }

    public static void RotateTo(this Transform t, params object[] args)
    {
        RotateTo(t.gameObject, args);
    }
}
