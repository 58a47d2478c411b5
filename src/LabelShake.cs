/*
 * Gives the object a short pop when _Shake is called: it grows by 20 units over 0.2 s, falls to 10
 * below its original scale in 0.1 s, then settles back over 0.3 s, with each step chained through
 * iTween's oncomplete callback.
 */
using UnityEngine;

public class LabelShake : MonoBehaviour {

    private float _time;
    private bool openShake;

    /// <summary>
    /// Scale captured in Start; every step is measured from it, so repeated shakes end at the same
    /// size.
    /// </summary>
    private Vector3 _v3;

    void Start() {
        _v3 = gameObject.transform.localScale;
    }

    public void _Shake() {
        GSTweenExtends.ScaleTo(gameObject, "scale", new Vector3(_v3.x + 20, _v3.y + 20, 1f), "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "_Shake1", "oncompletetarget", gameObject);
        openShake = true;
    }
    void _Shake1()
    {
        GSTweenExtends.ScaleTo(gameObject, "scale", new Vector3(_v3.x-10, _v3.y - 10, 1f), "time", 0.1f, "EaseType", iTween.EaseType.linear, "oncomplete", "_Shake2", "oncompletetarget", gameObject);
    }
    void _Shake2() {
        GSTweenExtends.ScaleTo(gameObject, "scale", new Vector3(_v3.x, _v3.y, 1f), "time", 0.3f, "EaseType", iTween.EaseType.linear);
    }
    void Update() {
    }
}
