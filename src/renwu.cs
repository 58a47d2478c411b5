using UnityEngine;
using System.Collections.Generic;

public class renwu : MonoBehaviour {

	public List<Texture2D> facesList;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	int face;
	int _face;
	bool face_bool;
	
	float _time;
	
	// Update is called once per frame
	void Update () {
	
		_time += Time.deltaTime * 1000;
		face = (int)(_time / 120);
		
		if(face == _face)
		{
			gameObject.GetComponent<Renderer>().material.mainTexture = facesList[face % facesList.Count];
		}
		
		_face = face;
	
	}
}
