/*
 * Flies an object from where it stands to target along an arc. On arrival it calls _kingeffect
 * once on the board01 Board with the stored grid point. _Start must be called after target and t
 * are set.
 */
using UnityEngine;

public class CurveMovement : MonoBehaviour
{
	public CurveMovement ()
	{
	}

	public Vector3 target;
	private float speed;
	public const float g = 56f;
	private float verticalSpeed;

	private GridPoint _gp;
	private bool isFirst;

	public void _Start (GridPoint gp)
	{
		float d = Vector3.Distance (base.transform.position, this.target);
		this.speed = d / this.t;
		// Vertical speed starts at g * t / 2 and falls by g each second, so the rise and fall
		// cancel by time t. With t = 1 the peak is 56 * 0.25 / 2 = 7 units.
		float halfTime = this.t / 2f;
		this.verticalSpeed = 56f * halfTime;
		base.transform.LookAt (this.target);
		this._gp = gp;
		this.isFirst = true;
	}

	public float t = 1f;
	private float time;

	private void Update ()
	{
		// Arrival means being within 1 unit or the flight time t being up, and isFirst keeps the
		// board call to a single time.
		if (this.time >= this.t || Vector3.SqrMagnitude (base.transform.position - this.target) < 1f) {
			if (this.isFirst) {
				GameObject.Find ("board01").GetComponent<Board> ()._kingeffect (this._gp);
				this.isFirst = false;
			}
			return;
		}
		this.time += Time.deltaTime;
		float currentVerticalSpeed = this.verticalSpeed - 56f * this.time;
		base.transform.Translate (base.transform.forward * this.speed * Time.deltaTime, Space.World);
		base.transform.Translate (base.transform.up * currentVerticalSpeed * Time.deltaTime, Space.World);
	}
}
