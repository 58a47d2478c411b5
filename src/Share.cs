/*
 * Opens this app's store page through a market URI built from Application.identifier.
 */
using UnityEngine;

/// <summary>
/// 打开应用商店的评分页。
/// </summary>
public class Share
{
    /// <summary>
    /// Built once, when the class is first used.
    /// </summary>
    public static string url = "market://details?id=" + Application.identifier;

    public static void OpenURL()
    {
        Application.OpenURL(url);
    }
}
