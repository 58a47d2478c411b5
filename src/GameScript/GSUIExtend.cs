/*
 * Two static helpers. AddChild instantiates a prefab under a component's object, zeroes its local
 * position, resets its local scale and copies the parent's layer. GetProp reads a public property
 * by name through reflection, falls back to a public field, and returns default(T) when neither
 * exists.
 */
using UnityEngine;

namespace GameScript
{
    /// <summary>
    /// 界面的简写：在组件的物体下生成预设。
    /// </summary>
    public static class GSUIExtend
    {
        public static GameObject AddChild(MonoBehaviour parent, GameObject prefab)
        {
            GameObject child = (GameObject)Object.Instantiate(prefab);
            // Passing false makes the clone keep its local values instead of its world pose, so
            // the two resets that follow start from a known state.
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            child.layer = parent.gameObject.layer;
            return child;
        }
    }

    /// <summary>
    /// 按名字读组件的属性或字段，没有时返回默认值。
    /// </summary>
    public static class GSPropExtend
    {
        public static T GetProp<T>(MonoBehaviour owner, string name)
        {
            System.Type type = owner.GetType();
            System.Reflection.PropertyInfo prop = type.GetProperty(name);
            if (prop != null)
            {
                // The value is cast, not converted, so it throws if the member's type does not
                // match T.
                return (T)prop.GetValue(owner, null);
            }
            System.Reflection.FieldInfo field = type.GetField(name);
            return field != null ? (T)field.GetValue(owner) : default(T);
        }
    }
}
