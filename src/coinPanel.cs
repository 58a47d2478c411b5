/*
 * Moves the coin upward every frame and destroys it once the total distance reaches up_y.
 */
using UnityEngine;

namespace Sytle
{
    /// <summary>
    /// 得到金币时冒出的金币：升起 up_y 后消失；_y 是它升起的速度。
    /// </summary>
    public class coinPanel : MonoBehaviour
    {
        public float _y = 1f;
        public float up_y = 3f;
        private float risen;

        void Update()
        {
            // The step depends on frame time. With _y at 1 and 60 fps, each frame moves about
            // 0.167, so up_y 3 is reached after about 18 frames.
            float d = _y * Time.deltaTime * 10f;
            transform.localPosition += new Vector3(0f, d, 0f);
            risen += d;
            if (risen >= up_y)
            {
                Destroy(gameObject);
            }
        }
    }
}
