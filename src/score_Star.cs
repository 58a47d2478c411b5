/*
 * Each frame compares ScoresManager.CurrentPoints with the three thresholds in Board.targetScore.
 * The first time each threshold is reached, the matching copper, silver or gold object is shown,
 * shaken, and the sound_tool sound is played.
 */
using UnityEngine;

public class score_Star : MonoBehaviour {

	public GameObject copper;
	public GameObject silver;
	public GameObject gold;
	
	/// <summary>
	/// These flags latch, so each star's reveal happens at most once for the life of this
	/// component.
	/// </summary>
	private bool isCopper;
	private bool isSilver;
	private bool isGold;
	
	private GameObject _sound;
	// Use this for initialization
	void Start () {
		_sound = GameObject.Find("sound_tool");
	}
	
	// Update is called once per frame
	void Update () {
		// The checks are independent. With targets 100, 200 and 300, a jump to 250 in one frame
		// reveals copper and silver in that same frame, and Play is called twice.
		if(ScoresManager.CurrentPoints >= Board.targetScore[0])
		{
			if(!isCopper)
			{
				isCopper = true;
				
				copper.SetActive(true);
				copper.GetComponent<LabelShake>()._Shake();
				
				// sound_tool is optional. If it isn't found in Start, the stars still appear
				// without sound.
				if(_sound != null)
				{
					_sound.GetComponent<AudioSource>().Play();
				}
			}
		}
		
		if(ScoresManager.CurrentPoints >= Board.targetScore[1])
		{
			if(!isSilver)
			{
				isSilver = true;
				
				silver.SetActive(true);
				silver.GetComponent<LabelShake>()._Shake();
				
				if(_sound != null)
				{
					_sound.GetComponent<AudioSource>().Play();
				}
			}
		}
		
		if(ScoresManager.CurrentPoints >= Board.targetScore[2])
		{
			if(!isGold)
			{
				isGold = true;
				
				gold.SetActive(true);
				gold.GetComponent<LabelShake>()._Shake();
				
				if(_sound != null)
				{
					_sound.GetComponent<AudioSource>().Play();
				}
			}
		}
	}
}
