/*
 * Pops a sprite up to 1.25 times its UI-scaled size, then raises it by up_y over one second and
 * destroys it; from 0.8 s on, Update lowers its alpha by 0.1 each frame.
 */
using UnityEngine;
public class sweet : MonoBehaviour {
    private float _time;
    private UISprite sweet_Spr;
    public float _y = 166f;
    public float up_y = 10;

	void Start () {
		base.transform.localScale =  base.transform.localScale * myglobal.mUIFactor;
		sweet_Spr = gameObject.GetComponent<UISprite> ();
		// x/8*10 is x*1.25, so a scale of 0.8 becomes 1.
		iTween.ScaleTo (gameObject, iTween.Hash("scale",new Vector3(gameObject.transform.localScale.x/8f*10, gameObject.transform.localScale.y/8f*10, 1)
		                                                              ,"time",0.4f,"EaseType", iTween.EaseType.easeOutBack,"oncomplete","_up","oncompletetarget",gameObject));
	}
	void _up(){
		gameObject.MoveTo ("position", new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + up_y, gameObject.transform.localPosition.z),"time",1f,"oncomplete","moveOver","oncompletetarget",gameObject);
	}

	void Update () {
		if(sweet_Spr!=null){
			_time+=Time.deltaTime;
		}
		if(_time>=0.8f){
			sweet_Spr.alpha-=0.1f;
		}
	}

	void moveOver(){
		Destroy (gameObject);
	}
}
