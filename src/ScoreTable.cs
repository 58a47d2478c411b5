/*
 * A serializable dictionary from string keys to gameState values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class ScoreTable : Dictionary<string, gameState>
{
	public ScoreTable ()
	{
	}
}
