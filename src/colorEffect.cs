/*
 * When over_time is positive, the effect destroys itself that many seconds after Start. Otherwise
 * it stays alive.
 */
using UnityEngine;

namespace snow
{
    /// <summary>
    /// 彩球发出的彩虹特效：over_time 大于 0 时，过这么多秒后自己消失（放回池里的不设）。
    /// </summary>
    public class colorEffect : MonoBehaviour
    {
        public float over_time;

        void Start()
        {
            if (over_time > 0f)
            {
                Destroy(gameObject, over_time);
            }
        }
    }
}
