using UnityEngine;

/// <summary>
/// Transform 的简写。
/// </summary>
public static class GSExtends
{
    public static void SetActive(this Transform t, bool value)
    {
        t.gameObject.SetActive(value);
    }
}
