/*
 * A cell coordinate compared by value. Equals goes through ==, so list lookups such as
 * scorePoint.addpoint match on x and y.
 */
using UnityEngine;

public struct GridPoint
{
	public int x;
	public int y;

	public static bool operator == (GridPoint a, GridPoint b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator != (GridPoint a, GridPoint b)
	{
		return a.x != b.x || a.y != b.y;
	}

	public override bool Equals (object obj)
	{
		GridPoint a = (GridPoint)obj;
		if (this == a) {
			return true;
		}
		return false;
	}

	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}

	/// <summary>
	/// Example: (2,3) - (2,7) = -4, (2,3) - (5,3) = -3, and (1,1) - (2,2) returns 100.
	/// </summary>
	public static int operator -(GridPoint a, GridPoint b)
	{
		if (a.x == b.x) {
			return a.y - b.y;
		} else if (a.y == b.y) {
			return a.x - b.x;
		} else {
			return 100;
		}
	}
}
