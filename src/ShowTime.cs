/*
 * Runs the end-of-level bonus: this banner scales in, then slides up, then every bomb piece left
 * on the board is cleared for points before the reward is shown. Start, finish_one, finish_three
 * and _showtime are chained through iTween oncomplete callbacks and a timed Invoke, so each step
 * starts only after the previous one ends. finish_three stores the board object in the board
 * field, and _des_bombPieces and _showtime rely on it being set.
 */
using System;
using UnityEngine;

public class ShowTime : MonoBehaviour
{
	private GameObject board;

	/// <summary>
	/// Every on-screen button is switched off before the animation, and the heavy asset unload and
	/// garbage collection happen up front.
	/// </summary>
	private void Start()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		GameObject mainPanel = GameObject.Find("MainPanel");
		mainPanel.GetComponent<UIControllerGame>().button_set_false();
		GSTweenExtends.ScaleTo(base.gameObject, new object[]
		{
			"scale", new Vector3(446.6f * myglobal.mUIFactor, 86.799995f * myglobal.mUIFactor, 1f),
			"time", 0.7f,
			"EaseType", iTween.EaseType.easeOutElastic,
			"oncomplete", "finish_one",
			"oncompletetarget", base.gameObject
		});
	}

	private void finish_one()
	{
		// The banner waits 0.6 s and then rises to local y 497 over 0.4 s, keeping its x.
		GSTweenExtends.MoveTo(base.gameObject, new object[]
		{
			"position", new Vector3(base.gameObject.transform.localPosition.x, 497f, 0f),
			"time", 0.4f,
			"delay", 0.6f,
			"EaseType", iTween.EaseType.linear,
			"oncomplete", "finish_three",
			"oncompletetarget", base.gameObject
		});
	}

	private void finish_three()
	{
		this.board = GameObject.Find("board01");
		// Each bomb adds 0.1 s to this delay, while the bombs themselves are cleared at once. For
		// example, four bombs give delay = 0.4, so _showtime fires 0.4 s later.
		float delay = 0f;
		for (int i = 0; i < Board.columns; i++)
		{
			for (int j = 0; j < Board.rows; j++)
			{
				if (Board.PlayingPieces[i, j] != null && Board.PlayingPieces[i, j].pieceScript.isBombPiece)
				{
					int[] _arr = new int[]
					{
						i,
						j
					};
					this._des_bombPieces(_arr);
					delay += 0.1f;
				}
				// The check on the last cell schedules _showtime once, after the whole grid has
				// been scanned and delay is final.
				if (i == Board.columns - 1 && j == Board.rows - 1)
				{
					base.Invoke("_showtime", delay);
				}
			}
		}
	}

	/// <summary>
	/// Destroying the banner ends the sequence, so this runs only once.
	/// </summary>
	private void _showtime()
	{
		this.board.GetComponent<Board>().showTimeOverBo = true;
		this.board.GetComponent<Reward1>().AddShowReward();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void _des_bombPieces(int[] _arr)
	{
		int i = _arr[0];
		int j = _arr[1];
		// Every bomb piece is worth a flat 3000 points.
		int points = 3000;
		ScoresManager.AddPoints(points);
		this.board.GetComponent<Board>().effect_showScore(i, j, points);
		// The piece's position is read for the destroy effect before checkScore is called on that
		// cell.
		this.board.GetComponent<Board>().PieceDestroyEffect(Board.PlayingPieces[i, j].pieceScript.transform.position);
		this.board.GetComponent<Board>().checkScore(i, j, false, true, false);
	}

	private void Update()
	{
	}
}
