/*
 * Plays a chained bomb animation with Invoke. The object grows to 11.5 while moving to a fixed
 * point. After 2.3 s it shrinks to 3 and flies to (_x, _y) with a tilt. Then it wobbles, and 1.5 s
 * later it destroys itself.
 */
using UnityEngine;

public class BombAnimation : MonoBehaviour
{
	public BombAnimation ()
	{
	}

	/// <summary>
	/// _x and _y must be set by the spawner within 2.3 s, before shrink reads them.
	/// </summary>
	public float _x;
	public float _y;

	private void Start ()
	{
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{ "scale", new Vector3 (11.5f, 11.5f, 1f), "time", 2f });
		GSTweenExtends.MoveTo (base.gameObject, new object[]{ "position", new Vector3 (-0.5f, 2.4f, -0.4f), "time", 2f });
		base.Invoke ("shrink", 2.3f);
	}

	private void shrink ()
	{
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{ "scale", new Vector3 (3f, 3f, 1f), "time", 1.5f });
		GSTweenExtends.MoveTo (base.gameObject, new object[]{ "position", new Vector3 (this._x, this._y, -0.4f), "time", 1.5f });
		GSTweenExtends.RotateTo (base.gameObject, new object[]{ "rotation", new Vector3 (0f, 0f, -6f), "time", 1.5f });
		base.Invoke ("shrinkOver", 1.5f);
	}

	private void shrinkOver ()
	{
		GSTweenExtends.RotateTo (base.gameObject, new object[]{ "rotation", new Vector3 (base.gameObject.transform.localRotation.x, base.gameObject.transform.localRotation.y, 6f),
			"time", 0.05f,
			"LoopType", "pingPong",
			"EaseType", iTween.EaseType.linear
		});
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{ "scale", new Vector3 (3.5f, 3.5f, 1f), "time", 3.5f });
		base.Invoke ("ShowOver", 1.5f);
	}

	private void ShowOver ()
	{
		Destroy (base.gameObject);
	}
}
