/*
 * Holds one board cell's tile object and TileType, which _BombTool checks for Ice, Ice2 and Stone.
 */
using System;
using UnityEngine;

internal class BoardTile
{
	internal TileType Type = TileType.TodoNormal;
	internal StoType _stoType = StoType.TodoNormal;

	internal GameObject Tile;

	public BoardTile (GameObject tile, TileType type, StoType stotype)
	{
		Tile = tile;
		Type = type;
		this._stoType = stotype;
	}

}
