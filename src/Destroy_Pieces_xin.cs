/*
 * Fades a sprite out in steps. Alpha resets to 1 on each enable, then drops by 0.08 about every
 * 0.03 seconds.
 */
using UnityEngine;

public class Destroy_Pieces_xin:MonoBehaviour{

    private float _time;
    private UISprite Destroy_Pieces_xin_Spr;

    private void OnEnable()
    {
        Destroy_Pieces_xin_Spr = gameObject.GetComponent<UISprite>();
        Destroy_Pieces_xin_Spr.alpha = 1;
    }
    void Update()
    {
        _time += Time.deltaTime;

        if(_time >= 0.03f)
        {
            _time = 0;
            Destroy_Pieces_xin_Spr.alpha-=0.08f;
        }
    }
}
