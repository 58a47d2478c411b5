/*
 * Shake starts a 0.3 s z-rotation shake. Separately, once a caller sets ShakeOpen, Update waits
 * 0.9 s, then stops every tween on the camera, zeroes its rotation and clears ShakeOpen.
 */
using UnityEngine;

public class CameraContrillers : MonoBehaviour
{
	public CameraContrillers ()
	{
	}

	private float ShakeTime = 0f;
	public bool ShakeOpen = false;

	// Use this for initialization
	private void Start ()
	{
	}

	public void Shake ()
	{
		iTween.ShakeRotation (base.gameObject, iTween.Hash ("z", 3, "time", 0.3f, "LoopType", "pingPong"));
	}

	// Update is called once per frame
	private void Update ()
	{
		if (ShakeOpen) {
			ShakeTime += Time.deltaTime;
		}
		if (ShakeTime >= 0.9f) {
			iTween.Stop (base.gameObject, false);
			base.gameObject.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			ShakeTime = 0;
			ShakeOpen = false;
		}
	}
}
