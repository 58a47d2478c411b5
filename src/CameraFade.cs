/*
 * Fades this object's alpha linearly to zero over _Time seconds, once, when it starts.
 */
using UnityEngine;

public class CameraFade:MonoBehaviour{

    public float _Time = 1.5f;
    void Start () 
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", _Time, "EaseType", iTween.EaseType.linear));
	}

    void Update()
    { }
}
