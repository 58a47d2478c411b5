/*
 * Relays a click as a named message sent up the hierarchy, starting from the target or from this
 * object, with the clicked object as argument.
 */
using UnityEngine;

/// <summary>
/// 按钮：点击时把 MethodName 发给 target（没有就发给自己），再逐级发给上层物体，参数是按钮本身。
/// </summary>
public class GSUIClick : MonoBehaviour
{
    public GameObject target;
    public string MethodName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(MethodName))
        {
            (target != null ? target : gameObject).SendMessageUpwards(MethodName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
