using UnityEngine;

/// <summary>
/// 按钮点击：把 MethodName 发给 Target（没有设置时发给自己），再逐级发给上层物体。
/// </summary>
public class GSUIClick : MonoBehaviour
{
    public string MethodName = string.Empty;
    public GameObject Target;

    void OnClick()
    {
        if (string.IsNullOrEmpty(MethodName))
        {
            return;
        }
        GameObject target = Target != null ? Target : gameObject;
        target.SendMessageUpwards(MethodName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
