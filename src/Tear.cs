using System;
using UnityEngine;

public class Tear : MonoBehaviour
{
	public UISprite Tear_Spr;

	private void Start()
	{
	}

	/// <summary>
	/// Moves the tear 250 local units straight down over _time seconds, then destroys it.
	/// </summary>
	public void _Move(float _time)
	{
		GSTweenExtends.MoveTo(base.gameObject, new object[]
		{
			"position", new Vector3(base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y - 250f),
			"time", _time,
			"EaseType", iTween.EaseType.linear,
			"oncomplete", "dest_this",
			"oncompletetarget", base.gameObject
		});
	}

	private void dest_this()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		// The fade runs per frame, not per second. Once y is at or below -33, alpha drops by 0.05
		// each frame, so a fully opaque tear vanishes after 20 frames.
		if (base.gameObject.transform.localPosition.y <= -33f)
		{
			this.Tear_Spr.alpha -= 0.05f;
		}
	}
}
