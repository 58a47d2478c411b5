/*
 * Makes a sprite pulse as a looping ring: iTween keeps growing it from scale 10 to _num, and
 * Update fades its alpha while it grows and restores full alpha each time the loop snaps back.
 */
using UnityEngine;

public class Aperture_Scripts:MonoBehaviour{

    private UISprite Aperture_Spr;
    private float _num=71;
    private float _time=0.5f;
    private float _alp = 0.005f;
    void Start () 
    {
        Aperture_Spr = gameObject.GetComponent<UISprite>();
        gameObject.transform.localScale = new Vector3(10, 10, 1);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(_num, _num, 1), "time", _time, "LoopType", "loop", "EaseType", iTween.EaseType.linear));
	}
    /// <summary>
    /// Only the tween started in Start reads _num and _time, so only _alp affects a pulse that is
    /// already running.
    /// </summary>
    public void MoveNum()
    {
        _num = 50;
        _time = 1.5f;
        _alp = 0.007f;
    }
    void Update()
    {
        // The loop restarts at scale 10, so 11 gives a margin for catching the restart.
        if (gameObject.transform.localScale.x <= 11)
        {
            Aperture_Spr.alpha = 1;
        }
        else
        {
            Aperture_Spr.alpha -= _alp;
        }
    }
}
