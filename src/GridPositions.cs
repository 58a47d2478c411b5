/*
 * Stores each board cell's world position and maps a touch point back to a cell. The table is
 * sized columns by rows from Board on first use and again on Init, and SetPosition fills it.
 * GetGridPosition scans row by row for the first cell not marked -1 in Board.gdesc whose centre
 * lies within Board.halfStep on both axes. If no cell matches, it returns (-1, -1).
 */
using UnityEngine;

public static class GridPositions
{
	private static Vector2[,] positions;

	static GridPositions ()
	{
		GridPositions.positions = new Vector2[10, 10];
		GridPositions.initAll ();
	}

	public static Vector2 GetVector (int x, int y)
	{
		// x and y must stay below the columns and rows in force at the last Init.
		return GridPositions.positions [x, y];
	}

	public static void Init ()
	{
		GridPositions.initAll ();
	}

	public static GridPoint GetGridPosition (Vector2 worldCoords)
	{
		GridPoint result;
		result = new GridPoint ();
		result.x = -1;
		result.y = -1;
		for (int i = 0; i < Board.rows; i++) {
			for (int j = 0; j < Board.columns; j++) {
				// Example: with halfStep 0.5 and cell (2,1) centred at (1.0, -0.5), a touch at
				// (1.3, -0.2) is 0.3 off on each axis and selects that cell.
				if (Board.gdesc [j, i] != -1 && Mathf.Abs (worldCoords.x - GridPositions.positions [j, i].x) <= Board.halfStep && Mathf.Abs (worldCoords.y - GridPositions.positions [j, i].y) <= Board.halfStep) {
					result.x = j;
					result.y = i;
					return result;
				}
			}
		}
		return result;
	}

	public static void SetPosition (int x, int y, float xp, float yp)
	{
		GridPositions.positions [x, y] = new Vector2 (xp, yp);
	}

	private static void initAll ()
	{
		GridPositions.positions = new Vector2[Board.columns, Board.rows];
		for (int i = 0; i < Board.rows; i++) {
			for (int j = 0; j < Board.columns; j++) {
				GridPositions.positions [j, i] = new Vector2 (0f, 0f);
			}
		}
	}
}
