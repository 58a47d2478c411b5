/*
 * Pops a sprite up to 4 by 4.53 in 0.5 s, then the tween's completion callback shrinks it to 2.3
 * by 2.58 and destroys it 0.9 s later.
 */
using UnityEngine;

public class Bomb_Sprite : MonoBehaviour
{
	public Bomb_Sprite ()
	{
	}

	private void Start ()
	{
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{ "scale", new Vector3 (4f, 4.53f, 1f), "time", 0.5f, "oncomplete", "MoveTwo", "oncompletetarget", base.gameObject });
	}

	private void MoveTwo ()
	{
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{ "scale", new Vector3 (2.3f, 2.58f, 1f), "time", 0.5f });
		base.Invoke ("MoveOver", 0.9f);
	}

	private void MoveOver ()
	{
		Destroy (base.gameObject);
	}
}
