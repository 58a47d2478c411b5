/*
 * Shows a panel for when the player is out of lives and closes it once a life is back. On start
 * the panel is scaled by myglobal.mUIFactor and slid into view, the OutButton pulses, a sound
 * plays and the labels are cached. Each frame it applies any pending share-loading toggle from
 * GameController's static fields and copies the countdown text from lifeShow into its label. When
 * lifeCtrl reports five or more lives it swaps the countdown for life_full. Every two seconds, if
 * at least one life exists, it re-enables the controller's buttons, hides Databg and slides out;
 * the end of that tween destroys the panel.
 */
using UnityEngine;

public class overTimePanel : MonoBehaviour {

	
	private Transform OutButton;
	private Transform _time;

	private GameObject lift;
	private UILabel liftLabel;
	public GameObject life_full;
	/// <summary>
	/// Seconds since the last reset. It is zeroed only when the two-second check finds lives above
	/// zero, so while lives stay at 0 it keeps growing, and the check passes on the first frame a
	/// life returns.
	/// </summary>
	float check_time;
	
	bool hasShoot;

	private UILabel _timeLabel;
	private lifeShow lifeshowScr;
	// Use this for initialization
	void Start () {
		this.gameObject.transform.localScale = this.gameObject.transform.localScale * myglobal.mUIFactor;
		
		OutButton = FindChild("OutButton");
		_time = FindChild("_time");
		
		// The entrance tween calls FinishShow on this object by name when it completes, which sets
		// hasShow.
		GSTweenExtends.MoveTo(gameObject, 
			"position", new Vector3(0, -30, -150),
			"time", 0.8f, 
			"EaseType", iTween.EaseType.easeOutBack,
			"oncomplete", "FinishShow",
			"oncompletetarget", gameObject);
		
		GSTweenExtends.ScaleTo(OutButton, 
			"scale", new Vector3(0.72f, 0.78f, 1f),
			"time", 1f, 
			"Easetype", iTween.EaseType.linear,
			"Looptype", "PingPong");
		
		GameObject sound = GameObject.Find("sound_in");
		sound.GetComponent<AudioSource>().Play();
		
		lift = GameObject.Find("leftTime");
		liftLabel = lift.GetComponent<UILabel>();
		
		_timeLabel = _time.GetComponent<UILabel>();
		lifeshowScr = GameObject.Find("lifePanel").GetComponent<lifeShow>();
	}
	
	void FinishShow()
	{
		hasShow = true;
	}
	
	bool hasShow;
	
	// Update is called once per frame
	void Update () 
	{
		if(GameController.isShare)
		{
			ShareLoading(GameController.LoadingIndex, GameController.isShowLoading);
			GameController.isShare = false;
		}
		
		// hasShoot latches, so this block runs only once after the entrance tween has finished.
		if(!hasShoot && hasShow)
		{
			hasShoot = true;
			FinishShow();
		}

		// Nothing here reverses this, so once five lives are seen the countdown stays hidden even
		// if lives drop.
		if(lifeCtrl.getlife() >= 5)
		{
			GSExtends.SetActive(_time, false);
			life_full.SetActive(true);
		}
		
		_timeLabel.text = lifeshowScr.leftTime;
		
		check_time += Time.deltaTime;
		
		// Example: with one life, once the summed frame times reach 2.0 s the counter resets and
		// the exit sequence starts.
		if(check_time >= 2)
		{
			if(lifeCtrl.getlife() > 0)
			{
				check_time = 0;
				GameObject _Controller = GameObject.Find("GameController");
				_Controller.GetComponent<GameController>().set_button_true();
				
				GameObject databgNow = GameObject.Find("Databg");
				if(databgNow != null)
					databgNow.SetActive(false);
				
				outPanel();
				GameObject _ControllerTemp = GameObject.Find("GameController");
				_ControllerTemp.GetComponent<GameController>().isClick = false;
			}	
		}
	
	}

	public void outPanel()
	{
		GameObject main = GameObject.Find("MainPanel");
		// The exit tween moves the panel to y = 800 in 0.7 s and then calls destoyPanel by its
		// string name, so renaming that method breaks the callback.
		GSTweenExtends.MoveTo(gameObject, 
			"position", new Vector3(0, 800, -100),
			"time", 0.7f, 
			"EaseType",iTween.EaseType.easeInBack,
			"oncomplete", "destoyPanel",
			"oncompletetarget", gameObject);
	}

	private void destoyPanel()
	{
		UIController controller = GameObject.Find("MainPanel").GetComponent<UIController>();
		// The "ont" value is set on MainPanel's UIController before this panel is destroyed.
		controller.databg_str = "ont";
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// GetComponentsInChildren also returns this object's own Transform. The first Transform whose
	/// name matches exactly is returned, or null if none does.
	/// </summary>
	private Transform FindChild(string childName)
	{
		
		Transform[] compoents = gameObject.GetComponentsInChildren<Transform>();

		foreach(Transform com in compoents)
		{
			if(com.gameObject.name == childName)
				return com;
		}

		return null;
	}
	
	/// <summary>
	/// shareIndex is 1-based, so index 1 uses element 0 of both arrays. With show true the loading
	/// object appears and its button hides, and the reverse when false.
	/// </summary>
	public void ShareLoading(int shareIndex, bool show)
	{
		shareLoading[shareIndex - 1].SetActive(show);
		shareButtons[shareIndex - 1].SetActive(!show);
	}
	
	public GameObject[] shareLoading;
	public GameObject[] shareButtons;
}
