using UnityEngine;

public class sound_delay : MonoBehaviour {

	private float _time;
	
	public float delay_time;
	
	public bool stop;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!GetComponent<AudioSource>().isPlaying && !stop)
		{
			_time += Time.deltaTime;
			if(_time >= delay_time)
			{
				_time = 0;
				GetComponent<AudioSource>().Play();
			}
			
		}
	
	}
}
