/*
 * Destroys its GameObject five seconds after it starts.
 */
using UnityEngine;

public class Bomb_effect : MonoBehaviour
{
	public Bomb_effect ()
	{
	}

	private void Start ()
	{
		base.Invoke ("effectOver", 5f);
	}

	private void effectOver ()
	{
		Destroy (base.gameObject);
	}
}
