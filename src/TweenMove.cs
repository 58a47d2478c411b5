using UnityEngine;

/// <summary>
/// Loops the sprite from its start to the position in the to field once per second, fading it as it
/// moves.
/// </summary>
public class TweenMove : MonoBehaviour
{
	public Vector3 to = new Vector3(0f, 0f, 0f);

	private float time = 1f;

	private void Start()
	{
		GSTweenExtends.MoveTo(base.transform, new object[]
		{
			"position", this.to,
			"time", this.time,
			"oncomplete", "AlphaValue",
			"oncompletetarget", base.gameObject,
			"LoopType", "loop",
			"EaseType", iTween.EaseType.linear
		});
	}

	private void Update()
	{
		// Alpha falls 0.04 per frame, reaching zero after 25 frames. AlphaValue sets it back to 1
		// at the end of every loop.
		base.GetComponent<UISprite>().alpha -= 0.04f;
	}

	private void AlphaValue()
	{
		base.GetComponent<UISprite>().alpha = 1f;
	}
}
