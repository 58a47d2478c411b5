/*
 * A grid coordinate with a count that starts at one.
 */
using UnityEngine;

public class V2point
{
	public int x;

	public int y;

	public int count;

	internal V2point (int _x, int _y)
	{
		this.x = _x;
		this.y = _y;
		this.count = 1;
	}



}
