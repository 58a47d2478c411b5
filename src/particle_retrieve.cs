using UnityEngine;

public class particle_retrieve : MonoBehaviour {

	private float _time;
	private float des_time = 1f;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		_time = _time + Time.deltaTime;
		
		if(_time >= des_time)
		{
			Destroy(gameObject);
		}
		
	}
	
	
}
