/*
 * Toggles the GameObject under any component, skipping the call when the component is null.
 */
using UnityEngine;

/// <summary>
/// 组件的简写：SetActive 开关组件所在的物体（组件为空时不做）。
/// </summary>
public static class GSExtends
{
    public static void SetActive(this Component c, bool active)
    {
        if (c != null)
        {
            c.gameObject.SetActive(active);
        }
    }
}
