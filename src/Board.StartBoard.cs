/*
 * Sets up a level's board when StartBoard runs. It loads level data, resets the move, time and
 * hexapod counters, and builds the top bar and score bar that suit levelStyle. It then works out a
 * tile step and a top-left origin, either from the left and right markers or from the screen
 * edges. Every non-empty cell gets a tile, and two passes give cells their pieces: the first
 * places fixed colours and fixed kinds, the second fills the rest with random colours, rerolling
 * while CheckTileMatchX or CheckTileMatchY reports a hit. Tiles, pieces and worms spawn 40 units
 * to the right and tween into place. Collect levels with no hexapod in their data get one swapped
 * onto a random cell, and started is set last.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public partial class Board
	: MonoBehaviour
{
	/// <summary>
	/// Everything below reads level fields, so parsexml runs before any of them are touched.
	/// started becomes true only at the very end, after every tile and piece has been created.
	/// </summary>
	internal void StartBoard()
	{

		// Called before MoveNum, levelStyle, targetScore, gdesc, candyType and the other level
		// fields are read below.
		parsexml();

		// Builds a key from the server clock's year, month and day, joined by commas with no zero
		// padding, so single-digit months and days give short parts. The check below succeeds only
		// if LastSignDate was stored in exactly this form.
		string lastDate=myglobal.GetSeverTime.Year.ToString() + ","+ myglobal.GetSeverTime.Month.ToString() + ","+ myglobal.GetSeverTime.Day.ToString();
		// When the stored value equals today's key, parsexml2 runs. Otherwise every entry of
		// openWenhao_arr is set to 1. The test is exact string equality, so a missing or
		// differently formatted value takes the reset path.
		if(PlayerPrefs.GetString("LastSignDate")==lastDate)
		{
			parsexml2();
		}else{
			for(int i=0;i<openWenhao_arr.Length;i++){
				openWenhao_arr[i]=1;
			}
		}

        // Both Chomper_moveNum and _moveNum start from the level's move budget; MoveNum itself is
        // not changed here.
        Chomper_moveNum = MoveNum;
		if (levelStyle == LevelType.timepass)
		{
            // Fraction of time left, going from 1 at the start towards 0. With float values
            // levelTime 60 and gameTimer 15 it is (60 − 15) / 60 = 0.75.
            remainingTimeScaled = (levelTime - gameTimer) / levelTime;
		}
        _moveNum = MoveNum;
		// hexapodNum is the total of both hexapod kinds. The per-kind counts are copied into
		// hexapod_oneNum and hexapod_twoNum and into the *_start baselines. Hexapod_one itself is
		// decremented below for each hexapod piece placed, and the collect-level check near the
		// end compares it with hexapod_one_start.
		hexapodNum = Hexapod_one + Hexapod_two;
        hexapod_oneNum = Hexapod_one;
        hexapod_one_start = Hexapod_one;
        hexapod_twoNum = Hexapod_two;
        hexapod_two_start = Hexapod_two;
        // Looked up once by name. Its local y is the reference point where the time bar, move bar
        // or hex panel comes to rest in each branch below.
        GameObject toolPanel = GameObject.Find("ToolPanel");

		#region timepass
		// Time levels get a time bar, the Score_Bar1 progress bar and a seconds label. Only this
		// branch sets PromptAddMove to true.
		if (levelStyle == LevelType.timepass)
		{
			timeBarMesh = (GameObject)Instantiate(Resources.Load("Time_Bar"));
			timeBarMesh.transform.parent = MainPanel;
			// The bar starts at y 413.6943. After a 0.8 s delay it tweens over 0.2 s to 52 UI
			// units (times mUIFactor) below ToolPanel, minus GetIphoneXOffect(1). Its x is
			// −128.6593 × mUIFactor in both places, so it only moves vertically.
			timeBarMesh.transform.localPosition = new Vector3(-128.6593f * myglobal.mUIFactor, 413.6943f, 0.0f);
			timeBarMesh.transform.localScale = new Vector3(0.1341711f, 0.1341711f, 0.1341711f);
			timeBarMeshUISlider = timeBarMesh.GetComponent<UISlider>();
			GSTweenExtends.MoveTo(timeBarMesh, "position", new Vector3(-128.6593f * myglobal.mUIFactor, toolPanel.transform.localPosition.y - 52.0f * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1), 0.0f), "time", 0.2f, "delay", 0.8f, "EaseType", iTween.EaseType.linear);

			// Runs after the fixed 0.1341711 scale was assigned, so the final scale is 0.1341711 ×
			// mUIFactor on every axis.
			timeBarMesh.transform.localScale = timeBarMesh.transform.localScale * myglobal.mUIFactor;
			ProgressBar = (GameObject)Instantiate(Resources.Load("Score_Bar1"));
			// The parent is set first, so the local position and scale that follow are relative to
			// ScorePanel.
			ProgressBar.transform.parent = GameObject.Find("ScorePanel").transform;
			ProgressBar.transform.localPosition = new Vector3(-230.0f, 24.0f, -9.3f);
			ProgressBar.transform.localScale = new Vector3(0.72f, 0.72f, 1.0f);
			ScoreLabel.transform.localPosition = new Vector3(-82.0f, 111.0f, -13.8f);
			if (levelStyle == LevelType.timepass)
			{
				TimeLabel2 = timeBarMesh.transform.Find("TimeLabel").GetComponent<UILabel>();
				// Shows whole seconds left. The int cast truncates toward zero, so 59.7 seconds
				// displays as 59.
				TimeLabel2.text = ((int)(levelTime - gameTimer)).ToString();
			}
			PromptAddMove = true;
			#region 根据星级更换进度条进度
			// targetScore holds three thresholds, and the first two are placed along the bar as
			// fractions of the third. They are read into floats so that a / c is not integer
			// division.
			float a = targetScore[0];
			float b = targetScore[1];
			float c = targetScore[2];
			GameObject CopperPanel = GameObject.Find("copperPanel");
			// Marker x is (a / c) × 314 − 10. With thresholds 1000, 2000 and 4000, copper sits at
			// 0.25 × 314 − 10 = 68.5 and silver at 0.5 × 314 − 10 = 147.
			CopperPanel.transform.localPosition = new Vector3(((a / c) * 314.0f) - 12.0f + 2.0f, 28.0f, -31.0f);
			GameObject SilverPanel = GameObject.Find("silverPanel");
			SilverPanel.transform.localPosition = new Vector3(((b / c) * 314.0f) - 12.0f + 2.0f, 28.0f, -31.0f);
			#endregion
		}
		#endregion

		#region deletepass
		else if (levelStyle != LevelType.collectpass && levelStyle != LevelType.getworm)
		{
			// This branch covers every level style except timepass, collectpass and getworm. It
			// builds a move bar, a move counter label and the Score_Move_Bar, and shows the first
			// threshold as the target.
			PromptAddMove = false;
			timeBarMesh = (GameObject)Instantiate(Resources.Load("Move_Bar"));
			timeBarMesh.transform.parent = MainPanel;
			timeBarMesh.transform.localPosition = new Vector3(108.2922f, 443.5f, 0.0f);
			timeBarMesh.transform.localScale = new Vector3(0.1341711f, 0.1341711f, 0.1341711f);
			timeBarMeshUISlider = timeBarMesh.GetComponent<UISlider>();
			// Uses the same tween timing as the time bar, but rests 24 UI units below ToolPanel
			// and keeps the unscaled x of 108.2922.
			GSTweenExtends.MoveTo(timeBarMesh, "position", new Vector3(108.2922f, toolPanel.transform.localPosition.y - 24.0f * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1), 0.0f), "time", 0.2f, "delay", 0.8f, "EaseType", iTween.EaseType.linear);

			timeBarMesh.transform.localScale = timeBarMesh.transform.localScale * myglobal.mUIFactor;
			GameObject Move_Target_Label = GameObject.Find("Move_Target_Label");
			// Only targetScore[0], the first threshold, is shown as the target.
			Move_Target_Label.GetComponent<UILabel>().text = targetScore[0].ToString();
			MoveNumLabel = (GameObject)Instantiate(Resources.Load("NumLabel2"));
			// Renamed so the instance is called exactly MoveNum rather than the clone name Unity
			// gives instantiated objects.
			MoveNumLabel.name = "MoveNum";
			MoveNumLabel.transform.parent = GameObject.Find("ScorePanel").transform;
			MoveNumLabel.transform.localPosition = new Vector3(-165.0f, 78.0f, -109.0f);
			MoveNumLabel.transform.localScale = new Vector3(21.5f, 21.5f, 1.0f);
			MoveNumLabel.GetComponent<UILabel>().text = MoveNum.ToString();
			// Same Score_Move_Bar prefab, position and scale as the collect-level branch below.
			ProgressBar = (GameObject)Instantiate(Resources.Load("Score_Move_Bar"));
			ProgressBar.transform.parent = GameObject.Find("ScorePanel").transform;
			ProgressBar.transform.localPosition = new Vector3(-205.2f, 50.0f, -9.3f);
			ProgressBar.transform.localScale = new Vector3(0.34f, 0.34f, 1.0f);

			#region 根据星级更换下方目标界面
			float a = targetScore[0];
			float b = targetScore[1];
			float c = targetScore[2];
			GameObject CopperPanel = GameObject.Find("copperPanel");
			// Same marker rule on the wider bar: x = (a / c) × 552 + 12. Thresholds 1000, 2000 and
			// 4000 put copper at 150 and silver at 288.
			CopperPanel.transform.localPosition = new Vector3(((a / c) * 552.0f) + 10.0f + 2.0f, -21.0f, -50.0f);
			GameObject SilverPanel = GameObject.Find("silverPanel");
			SilverPanel.transform.localPosition = new Vector3(((b / c) * 552.0f) + 10.0f + 2.0f, -21.0f, -50.0f);
			#endregion

			#region 气泡关不需要涂色
			// Counts cells whose description is ICE, ICE2 or ICE3 and adds them to IceNum, which
			// is not reset first. gdesc is indexed [column, row], matching i over columns and j
			// over rows.
			for (int j = 0; j < rows; j++)
			{
				for (int i = 0; i < columns; i++)
				{

					if (gdesc[i, j] == GemDesc.ICE || gdesc[i, j] == GemDesc.ICE2 || gdesc[i, j] == GemDesc.ICE3)
                    {
						IceNum++;
                    }
				}
			}
			#endregion
		}
		#endregion

		#region collectpass
		else if (levelStyle == LevelType.collectpass || levelStyle == LevelType.getworm)
		{
			// Collect and worm levels get a hex panel instead of a move bar. The move counter and
			// score bar are built as in the branch above, except the counter sits 1 unit further
			// right.
			PromptAddMove = false;
			TopBar = (GameObject)Instantiate(Resources.Load("HexPanel"));
			TopBar.transform.parent = MainPanel;
			TopBar.transform.localPosition = new Vector3(89.0f, 442.0f, 0.0f);
			TopBar.transform.localScale = new Vector3(0.759355f, 0.759355f, 0.759355f);
			// Rests 25 UI units below ToolPanel, and its x also shifts slightly from 89 to
			// 88.92109.
			GSTweenExtends.MoveTo(TopBar, "position", new Vector3(88.92109f, toolPanel.transform.localPosition.y - 25f * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1), 0.0f), "time", 0.2f, "delay", 0.8f, "EaseType", iTween.EaseType.linear);

			TopBar.transform.localScale = TopBar.transform.localScale * myglobal.mUIFactor;

			MoveNumLabel = (GameObject)Instantiate(Resources.Load("NumLabel2"));
			MoveNumLabel.name = "MoveNum";
			MoveNumLabel.transform.parent = GameObject.Find("ScorePanel").transform;
			MoveNumLabel.transform.localPosition = new Vector3(-164.0f, 78.0f, -109.0f);
			MoveNumLabel.transform.localScale = new Vector3(21.5f, 21.5f, 1.0f);
			MoveNumLabel.GetComponent<UILabel>().text = MoveNum.ToString();

			ProgressBar = (GameObject)Instantiate(Resources.Load("Score_Move_Bar"));
			ProgressBar.transform.parent = GameObject.Find("ScorePanel").transform;
			ProgressBar.transform.localPosition = new Vector3(-205.2f, 50.0f, -9.3f);
			ProgressBar.transform.localScale = new Vector3(0.34f, 0.34f, 1.0f);

			#region 根据星级更换下方目标界面
			float a = targetScore[0];
			float b = targetScore[1];
			float c = targetScore[2];
			GameObject CopperPanel = GameObject.Find("copperPanel");
			CopperPanel.transform.localPosition = new Vector3(((a / c) * 552.0f) + 10.0f + 2.0f, -21.0f, -50.0f);
			GameObject SilverPanel = GameObject.Find("silverPanel");
			SilverPanel.transform.localPosition = new Vector3(((b / c) * 552.0f) + 10.0f + 2.0f, -21.0f, -50.0f);
			#endregion

			hexapod_oneLabel = GameObject.Find("HexOneLabel");
			// The label's own text is used as a template. If it reads like "{0}/{1}" with
			// Hexapod_one = 5, the first Format turns it into "{0}/5", keeping {0} free for the
			// collected count. The second Format then shows "0/5".
			hex_oneStr = hexapod_oneLabel.GetComponent<UILabel>().text;
			hex_oneStr = string.Format(hex_oneStr, "{0}", Hexapod_one);
			hexapod_oneLabel.GetComponent<UILabel>().text = string.Format(hex_oneStr, 0);
			if (levelStyle == LevelType.getworm)
			{
				// On worm levels only, the sprite of the object named one is switched to langtou;
				// collect levels keep the prefab's sprite.
				GameObject.Find("one").GetComponent<UISprite>().spriteName = "langtou";
			}
			hexapod_twoLabel = GameObject.Find("HexTwoLabel");
			// With no second hexapod kind, the label is blanked and the object named two is
			// deactivated. The blank text has no placeholders, so both Format calls below leave it
			// as " ".
			if (Hexapod_two == 0)
			{
				hexapod_twoLabel.GetComponent<UILabel>().text = " ";
				GameObject temp2 = GameObject.Find("two");
				temp2.SetActive(false);
			}
			hex_twoStr = hexapod_twoLabel.GetComponent<UILabel>().text;
			hex_twoStr = string.Format(hex_twoStr, "{0}", Hexapod_two);
			hexapod_twoLabel.GetComponent<UILabel>().text = string.Format(hex_twoStr, 0);
			// Moves per hexapod to collect; for example, 20 moves and 4 hexapods give 5.
			// hexapodNum is the sum of both kinds, so a level with none of either divides by zero
			// here.
			addHexapodCap = MoveNum / hexapodNum;
		}
		#endregion

		#region other

		// Runs for every level type. ToolPanel2 keeps its x and tweens to y =
		// −GetIphoneXOffect(2), with the same 0.8 s delay and 0.2 s duration as the bars.
		GameObject toolPanel2 = GameObject.Find("ToolPanel2");
		Vector3 toolPanel2Pos = new Vector3(toolPanel2.transform.localPosition.x, -myglobal.GetIphoneXOffect(2), 0f);
		GSTweenExtends.MoveTo(toolPanel2, "position", toolPanel2Pos, "time", 0.2f, "delay", 0.8f, "EaseType", iTween.EaseType.linear);


		// All three grids are [columns, rows] and indexed [x, y]. Cells whose gdesc is -1 are
		// skipped below, so their grid and PlayingPieces entries stay null.
		PlayingPieces = new PlayingPiece[columns, rows];
		grid = new BoardTile[columns, rows];
		intGrid = new int[columns, rows];
		// (-1, -1) lies outside the grid, so no cell counts as the active piece at the start.
		ActivePiece.x = -1; ActivePiece.y = -1;
		// Called before the piece loops, which index piecesToUseNormal, piecesToUseStrong and the
		// other prefab arrays by colour.
		GetPiecesToUse();
		// Max starts as the larger board dimension. In the screen-fitted branch it is replaced by
		// whichever dimension sets the step.
		float Max = Mathf.Max(columns, rows);
		if (FillOnX)
		{
			if (columns >= rows)
			{
				// The marker span is divided by the larger dimension. Adding the absolute x values
				// gives the span only when the left marker is at negative x and the right at
				// positive x: with −3, 3 and 9 columns, step = 6 / 9 ≈ 0.667.
				step = (Mathf.Abs(leftMark.transform.position.x) + Mathf.Abs(rightMark.transform.position.x)) / Max;
				// Here halfStep is half a step minus 0.5, so it is negative for steps under 1; a
				// step of 0.667 gives −0.167. The origin is the left marker shifted by halfStep on
				// x and down by halfStep on y.
				halfStep = step / 2.0f - 0.5f;
				startPosition = new Vector3(leftMark.transform.position.x + halfStep, (leftMark.transform.position.y) - halfStep, zTilePosition);
			}
			else
			{
				// Taller boards take the step from the markers' vertical span instead, and the
				// narrower board is centred horizontally by half the leftover width. With a 6-unit
				// width, an 8-unit height, 6 columns and 10 rows: step = 0.8 and DistanceX = (6 −
				// 4.8) / 2 = 0.6.
				step = (Mathf.Abs(leftMark.transform.position.y) + Mathf.Abs(rightMark.transform.position.y)) / Max;
				halfStep = step / 2.0f - 0.5f;
				float DistanceX = (Mathf.Abs(leftMark.transform.position.x) + Mathf.Abs(rightMark.transform.position.x) - (step * columns)) / 2;
				startPosition = new Vector3(leftMark.transform.position.x + DistanceX + halfStep, (leftMark.transform.position.y) - halfStep, zTilePosition);
			}
		}
		else
		{
			// Both markers are projected to the screen only to keep their heights. The horizontal
			// extent becomes the screen width inset 10 pixels on each side, converted back to
			// world space using zTilePosition as the depth.
			Vector3 v1 = Camera.main.WorldToScreenPoint(new Vector3(leftMark.transform.position.x, leftMark.transform.position.y, zTilePosition));
			Vector3 v2 = Camera.main.WorldToScreenPoint(new Vector3(rightMark.transform.position.x, rightMark.transform.position.y, zTilePosition));
			Vector3 leftMarkPoint = Camera.main.ScreenToWorldPoint(new Vector3(10.0f, v1.y, zTilePosition));
			Vector3 rightMarkPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 10.0f, v2.y, zTilePosition));

			// These are the step that would fill the width and the step that would fill the
			// height. The smaller one wins, so the whole board fits both ways.
			float currStepX = (Mathf.Abs(leftMarkPoint.x - rightMarkPoint.x) / columns);
			float currStepY = (Mathf.Abs(leftMarkPoint.y - rightMarkPoint.y) / rows);
			if (currStepY >= currStepX)
			{
				// Width-limited case. An 8-unit width and 10-unit height with 8 columns and 9 rows
				// give currStepX 1 and currStepY ≈ 1.11, so step = 1. The spare height of 1 is
				// multiplied by 0.3, moving the board 0.3 down from the top rather than centring
				// it.
				step = currStepX;
				halfStep = step / 2.0f;
				float disY = (Mathf.Abs(rightMarkPoint.y - leftMarkPoint.y) - (step * rows)) * 0.3f;
				startPosition = new Vector3(leftMarkPoint.x + halfStep, (leftMarkPoint.y - disY) - halfStep, zTilePosition);
				// Records which dimension set the step; it cancels out of scaleRate below.
				Max = columns;
			}
			else
			{
				// Height-limited case: the spare width is split in half, so the board is centred
				// horizontally.
				step = currStepY;
				halfStep = step / 2.0f;
				float disX = (Mathf.Abs(rightMarkPoint.x - leftMarkPoint.x) - (step * columns)) / 2;
				startPosition = new Vector3(leftMarkPoint.x + disX + halfStep, (leftMarkPoint.y) - halfStep, zTilePosition);
				Max = rows;
			}
		}
		// Max cancels, so scaleRate is simply step divided by the tile renderer's width. A step of
		// 0.8 with a 1-unit tile gives 0.8. This needs a nonzero tile width.
		float scaleRate = step * Max / (tile.GetComponent<Renderer>().bounds.size.x * Max);

		if (CentreOnX)
		{
			// Treats twice the x of the screen's right edge as the visible width, which holds when
			// the view is centred on x = 0. It then shifts the board right by half the gap to the
			// board width: an edge at 5, step 1 and 8 columns add |10 − 8| / 2 = 1. Mathf.Abs
			// keeps the shift rightward even when the board is wider than the view.
			Vector3 rightCenterPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, Camera.main.GetComponent<Transform>().position.z));
			startPosition.x += Mathf.Abs(Mathf.Abs(rightCenterPoint.x * 2) - (step * columns)) / 2;
		}
		// 设置Scale
		generalScale = new Vector3(scaleRate, scaleRate, 1.0f);
		// Pieces are 0.1 smaller than tiles on x and y (0.8 becomes 0.7), leaving a margin inside
		// each tile.
		candyScale = new Vector3(scaleRate - 0.1f, scaleRate - 0.1f, 1.0f);
		// Sets the scale on the specialPiece prefab itself, so every copy instantiated from it
		// below starts at generalScale.
		specialPiece.transform.localScale = generalScale;

		//Instantiate Marker
		activeMarker = Instantiate(activeEffect, new Vector3(0.0f, 0.0f, zActiveEffectPosition), Quaternion.identity) as ParticleEmitter;
		// The marker starts at the origin with emission off; here it only gets a scale that
		// matches a tile.
		activeMarker.transform.localScale = generalScale;
		activeMarker.emit = false;

		//Creating the Board
		GridPositions.Init();
		// First pass, row by row. Every non-empty cell gets its tile and grid position. A piece is
		// placed only when candyType is a fixed colour, a Cage with a nonzero parameter, or a type
		// the colour switch does not list; other cells wait for the second pass.
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < columns; x++)
			{
				float XPos;
				float YPos = 0f;
				int colour = 0;
				if (gdesc[x, y] != -1)
				{ //空地为-1
					// Columns step right from startPosition.x and rows step down from
					// startPosition.y. With step 1, cell (2, 3) lands at startPosition + (2, −3).
					XPos = startPosition.x + (x * step);
					YPos = startPosition.y - (y * step);
					GridPositions.SetPosition(x, y, XPos, YPos);
					generalScale = new Vector3(scaleRate, scaleRate, 1.0f);
					// The tile spawns 40 units right of its cell and slides in via the tween
					// below; its TileType comes straight from the gdesc value.
					grid[x, y] = new BoardTile(Instantiate(tile, new Vector3(XPos + 40, YPos, zTilePosition), Quaternion.identity), (TileType)gdesc[x, y], StoType.TodoNormal);
					grid[x, y].Tile.transform.localScale = generalScale;
					// Worms are created only on getworm levels where wormParam is nonzero.
					if (levelStyle == LevelType.getworm && wormParam[x, y] != 0)
					{
						InstantiateWorm(x, y);
					}
					// The material follows the tile type: stone, then the two ice levels.
					// Otherwise gdesc 1 to 4 get the normal material, and any other value keeps
					// the prefab's material.
					if (gdesc[x, y] == (int)TileType.Stone)
					{
						grid[x, y].Tile.GetComponent<Renderer>().material = tileStoneMaterial;
					}
					else if (gdesc[x, y] == (int)TileType.Ice)
					{
						grid[x, y].Tile.GetComponent<Renderer>().material = tileDoneMaterial;
					}
					else if (gdesc[x, y] == (int)TileType.Ice2)
					{
						grid[x, y].Tile.GetComponent<Renderer>().material = tileDoneMaterial2;
					}
					else if (gdesc[x, y] == 3 ||  gdesc[x, y] == 1 || gdesc[x, y] == 2 || gdesc[x, y] == 4)
                    {
						grid[x, y].Tile.GetComponent<Renderer>().material = tileTodoNormalMaterial;
                    }
					// Every tile shares the same 0.6 s delay and 0.7 s ease-out, so they all land
					// together. A worm uses the same tween with z raised by 0.01, keeping it off
					// the tile plane.
					iTween.MoveTo(grid[x, y].Tile.gameObject, iTween.Hash("position", new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zTilePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic));
					if (wormObj[x, y] != null)
					{
						iTween.MoveTo(wormObj[x, y], iTween.Hash("position", new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zTilePosition + 0.01f), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic));
					}
				}
				else
				{
					continue;
				}

				// Create drives the retries. It becomes true only after a placed piece has been
				// destroyed for forming a match.
				bool Create = false;
				do
				{
					// Inside a do-while, continue jumps to the while (Create) test. On a first
					// attempt Create is false, so continue ends the cell with no piece. Null,
					// Normal, Vines, BombPiece, Shale, Chomper and a zero-parameter Cage are left
					// empty this way for the second pass. Fixed colours and a parameterised Cage
					// break into the creation switch, and unlisted types reach it with colour 0.
					switch ((PieceColour)candyType[x, y])
					{
						#region 颜色
						case PieceColour.Null:
							Create = false;
							continue;
						case PieceColour.Blue:
						case PieceColour.Green:
						case PieceColour.Orange:
						case PieceColour.Purple:
						case PieceColour.Red:
						case PieceColour.Yellow:
							// A fixed colour uses the cell's value directly as colour, and that
							// value then indexes the prefab arrays, so it must be a valid array
							// index.
							colour = candyType[x, y];
							break;
						case PieceColour.Normal:
						case PieceColour.Vines:
						case PieceColour.BombPiece:
						case PieceColour.Shale:
						case PieceColour.Chomper:
							colour = UnityEngine.Random.Range(0, maxPieces);
							continue;
						case PieceColour.Cage:
							// A Cage with parameter 0 waits for the second pass. A nonzero one is
							// built here, and colour keeps its initial 0 because this case never
							// assigns it.
							if (candyParam[x, y] == 0)
							{
								continue;
							}
							break;
						#endregion
					}
					// gdesc 6, 7, 8 and 1 pick among the special kinds in nearly the same order;
					// they differ in where the cream check sits, and under 8 a cream type falls
					// through to the normal prefab. Values 2, 3 and 4 always build strong,
					// extra-strong or super-strong pieces of the chosen colour. Any other value
					// creates nothing.
					switch (gdesc[x, y])
					{
						#region 瓷砖
						case 8:
							if (candyType[x, y] == (int)PieceColour.Vines)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
							}
							else if (candyType[x, y] == (int)PieceColour.Shale)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
							}
							else if (candyType[x, y] == (int)PieceColour.Cage)
							{
								// Cage-bomb prefab of the chosen colour. The countdown comes from
								// candyParam above its low 8 bits, so 0x0A05 gives 10. If those
								// bits are 0, a random count from 5 to 9 is used, since
								// Random.Range excludes its int maximum. The piece is flagged as
								// both cage and bomb.
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseCageBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								if ((candyParam[x, y] >> 8) != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y] >> 8;
								}
								else
								{
									PlayingPieces[x, y].pieceScript.BombMove = UnityEngine.Random.Range(5, 10);
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isCage = true;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.BombPiece)
							{
								// Plain bomb: BombMove is set from the whole candyParam only when
								// it is nonzero; otherwise it stays as the piece script had it.
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								if (candyParam[x, y] != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y];
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.hexapodPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
								// Each hexapod piece taken from the level data lowers Hexapod_one.
								// If it stays equal to hexapod_one_start, none were placed.
								Hexapod_one--;
							}
							else if (candyType[x, y] == (int)PieceColour.Special)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
								// Special pieces from the data are always given spcl_type
								// spTypecolor.
								PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
							}
							else if (candyType[x, y] == (int)PieceColour.Chomper)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
								PlayingPieces[x, y].pieceScript.gameObject.transform.localScale = generalScale;
							}
							else
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							}
							break;
						case 7:
							if (candyType[x, y] == (int)PieceColour.Vines)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
							}
							else if (candyType[x, y] == (int)PieceColour.Shale)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
							}
							else if (IsCreamPiece((PieceColour)candyType[x, y]))
							{
								// Cream types are built by InstPiece, which receives the cell and
								// spawn position, instead of the direct assignment the other
								// branches use.
								InstPiece(x, y, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[x, y]);
							}
							else if (candyType[x, y] == (int)PieceColour.Cage)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseCageBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								if ((candyParam[x, y] >> 8) != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y] >> 8;
								}
								else
								{
									PlayingPieces[x, y].pieceScript.BombMove = UnityEngine.Random.Range(5, 10);
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isCage = true;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.BombPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								if (candyParam[x, y] != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y];
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.hexapodPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
								Hexapod_one--;
							}
							else if (candyType[x, y] == (int)PieceColour.Special)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
								PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
							}
							else if (candyType[x, y] == (int)PieceColour.Chomper)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
								PlayingPieces[x, y].pieceScript.gameObject.transform.localScale = generalScale;
							}
							else
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							}
							break;
						case 6:
							if (candyType[x, y] == (int)PieceColour.Vines)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
							}
							else if (candyType[x, y] == (int)PieceColour.Shale)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
							}
							else if (IsCreamPiece((PieceColour)candyType[x, y]))
							{
								InstPiece(x, y, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[x, y]);
							}
							else if (candyType[x, y] == (int)PieceColour.Cage)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseCageBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								if ((candyParam[x, y] >> 8) != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y] >> 8;
								}
								else
								{
									PlayingPieces[x, y].pieceScript.BombMove = UnityEngine.Random.Range(5, 10);
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
								PlayingPieces[x, y].pieceScript.isCage = true;
							}
							else if (candyType[x, y] == (int)PieceColour.BombPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								if (candyParam[x, y] != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y];
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.hexapodPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
								Hexapod_one--;
							}
							else if (candyType[x, y] == (int)PieceColour.Special)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
								PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
							}
							else if (candyType[x, y] == (int)PieceColour.Chomper)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
								PlayingPieces[x, y].pieceScript.gameObject.transform.localScale = generalScale;
							}
							else
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							}
							break;
						case 1:
							if (candyType[x, y] == (int)PieceColour.Vines)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
							}
							else if (candyType[x, y] == (int)PieceColour.Shale)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
							}
							else if (candyType[x, y] == (int)PieceColour.Cage)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseCageBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								if ((candyParam[x, y] >> 8) != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y] >> 8;
								}
								else
								{
									PlayingPieces[x, y].pieceScript.BombMove = UnityEngine.Random.Range(5, 10);
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
								PlayingPieces[x, y].pieceScript.isCage = true;
							}
							else if (candyType[x, y] == (int)PieceColour.BombPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								if (candyParam[x, y] != 0)
								{
									PlayingPieces[x, y].pieceScript.BombMove = candyParam[x, y];
								}
								PlayingPieces[x, y].pieceScript._color = (PieceColour)colour;
								PlayingPieces[x, y].pieceScript.isBombPiece = true;
							}
							else if (candyType[x, y] == (int)PieceColour.hexapodPiece)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
								Hexapod_one--;
							}
							else if (candyType[x, y] == (int)PieceColour.Special)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
								PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
							}
							else if (candyType[x, y] == (int)PieceColour.Chomper)
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
								PlayingPieces[x, y].pieceScript.gameObject.transform.localScale = generalScale;
							}
							else if (IsCreamPiece((PieceColour)candyType[x, y]))
							{
								InstPiece(x, y, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[x, y]);
							}
							else
							{
								PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							}
							break;
						case 2:
							// Strong tiles use the strength-specific prefab of the chosen colour
							// whatever candyType is, so no vines, bomb or cage handling applies to
							// them.
							PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							break;
						case 3:
							PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseExtraStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							break;
						case 4:
							PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSuperStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
							break;
							#endregion
					}

					// A piece that completes a line with its neighbours is destroyed at once with
					// DestroyImmediate and its slot cleared, so the next check sees no stale
					// object. Create = true then runs both switches again.
					if (CheckTileMatchX(x, y, 1) || CheckTileMatchY(x, y, 1))
					{
						DestroyImmediate(PlayingPieces[x, y].Piece);
						PlayingPieces[x, y] = null;
						Create = true;
					}
					else
					{
						Create = false;
					}
				} while (Create);

				// Cells left empty by the continue cases skip this block. Placed pieces take their
				// strength from gdesc, slide in with the same timing as the tiles, shrink to
				// candyScale and are marked BackFlag.ok.
				if (PlayingPieces[x, y] != null)
				{
					PlayingPieces[x, y].pieceScript.currentStrenght = (TileType)gdesc[x, y];
					iTween.MoveTo(PlayingPieces[x, y].pieceScript.gameObject, iTween.Hash("position", new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic));
					PlayingPieces[x, y].Piece.transform.localScale = candyScale;
					PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
				}
			}
		}
		// Second pass, column by column, over cells that have a tile but no piece yet. It builds
		// the pieces whose type needs a random colour.
		for (int i = 0; i < columns; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				float XPos;
				float YPos = 0f;
				// Cells with gdesc -1 are still skipped, and cells filled in the first pass keep
				// their pieces.
				if (gdesc[i, j] != -1 && PlayingPieces[i, j] == null)
				{
					XPos = startPosition.x + (i * step);
					YPos = startPosition.y - (j * step);
					// Stores the same position the first pass already set for this cell.
					GridPositions.SetPosition(i, j, XPos, YPos);

					bool Create = false;
					int colour = 0;
					do
					{
						// The colour switch is inverted from the first pass: fixed colours and
						// Null continue and end with no piece. Normal, Vines, BombPiece, Cage,
						// Shale and Chomper draw a colour from 0 to maxPieces − 1 and build.
						// Because the draw sits inside the do-while, each retry after a match
						// tries a fresh random colour.
						switch ((PieceColour)candyType[i, j])
						{
							case PieceColour.Null:
								Create = false;
								continue;
							case PieceColour.Blue:
							case PieceColour.Green:
							case PieceColour.Orange:
							case PieceColour.Purple:
							case PieceColour.Red:
							case PieceColour.Yellow:
								colour = candyType[i, j];
								continue;
							case PieceColour.Normal:
							case PieceColour.Vines:
							case PieceColour.BombPiece:
							case PieceColour.Cage:
							case PieceColour.Shale:
							case PieceColour.Chomper:
								colour = UnityEngine.Random.Range(0, maxPieces);
								break;
						}
						switch (gdesc[i, j])
						{
							case 8:
								if (candyType[i, j] == (int)PieceColour.Vines)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
								}
								else if (candyType[i, j] == (int)PieceColour.Shale)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
								}
								else if (candyType[i, j] == (int)PieceColour.Cage)
								{
									// Cages made here use the strong prefab and set only isCage.
									// First-pass cages instead use the cage-bomb prefab and are
									// also bombs.
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									PlayingPieces[i, j].pieceScript.isCage = true;
								}
								else if (candyType[i, j] == (int)PieceColour.BombPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									if (candyParam[i, j] != 0)
									{
										PlayingPieces[i, j].pieceScript.BombMove = candyParam[i, j];
									}
									PlayingPieces[i, j].pieceScript._color = (PieceColour)colour;
									PlayingPieces[i, j].pieceScript.isBombPiece = true;
								}
								else if (candyType[i, j] == (int)PieceColour.hexapodPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
									Hexapod_one--;
								}
								else if (candyType[i, j] == (int)PieceColour.Special)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
									PlayingPieces[i, j].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
								}
								else if (candyType[i, j] == (int)PieceColour.Chomper)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
									PlayingPieces[i, j].pieceScript.gameObject.transform.localScale = generalScale;
								}
								else
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								}
								break;
							case 7:
								if (candyType[i, j] == (int)PieceColour.Vines)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
								}
								else if (candyType[i, j] == (int)PieceColour.Shale)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
								}
								else if (IsCreamPiece((PieceColour)candyType[i, j]))
								{
									InstPiece(i, j, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[i, j]);
								}
								else if (candyType[i, j] == (int)PieceColour.Cage)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									PlayingPieces[i, j].pieceScript.isCage = true;
								}
								else if (candyType[i, j] == (int)PieceColour.BombPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									if (candyParam[i, j] != 0)
									{
										PlayingPieces[i, j].pieceScript.BombMove = candyParam[i, j];
									}
									PlayingPieces[i, j].pieceScript._color = (PieceColour)colour;
									PlayingPieces[i, j].pieceScript.isBombPiece = true;
								}
								else if (candyType[i, j] == (int)PieceColour.hexapodPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
									Hexapod_one--;
								}
								else if (candyType[i, j] == (int)PieceColour.Special)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
									PlayingPieces[i, j].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
								}
								else if (candyType[i, j] == (int)PieceColour.Chomper)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
									PlayingPieces[i, j].pieceScript.gameObject.transform.localScale = generalScale;
								}
								else
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								}
								break;
							case 6:
								if (candyType[i, j] == (int)PieceColour.Vines)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
								}
								else if (candyType[i, j] == (int)PieceColour.Shale)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
								}
								else if (IsCreamPiece((PieceColour)candyType[i, j]))
								{
									InstPiece(i, j, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[i, j]);
								}
								else if (candyType[i, j] == (int)PieceColour.Cage)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									PlayingPieces[i, j].pieceScript.isCage = true;
								}
								else if (candyType[i, j] == (int)PieceColour.BombPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									if (candyParam[i, j] != 0)
									{
										PlayingPieces[i, j].pieceScript.BombMove = candyParam[i, j];
									}
									PlayingPieces[i, j].pieceScript._color = (PieceColour)colour;
									PlayingPieces[i, j].pieceScript.isBombPiece = true;
								}
								else if (candyType[i, j] == (int)PieceColour.hexapodPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
									Hexapod_one--;
								}
								else if (candyType[i, j] == (int)PieceColour.Special)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
									PlayingPieces[i, j].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
								}
								else if (candyType[i, j] == (int)PieceColour.Chomper)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
									PlayingPieces[i, j].pieceScript.gameObject.transform.localScale = generalScale;
								}
								else
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								}
								break;
							case 1:
								if (candyType[i, j] == (int)PieceColour.Vines)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(VinesPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Vines);
								}
								else if (candyType[i, j] == (int)PieceColour.Shale)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ShalePiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Shale);
								}
								else if (candyType[i, j] == (int)PieceColour.Cage)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									PlayingPieces[i, j].pieceScript.isCage = true;
								}
								else if (candyType[i, j] == (int)PieceColour.BombPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseBombPieces[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
									if (candyParam[i, j] != 0)
									{
										PlayingPieces[i, j].pieceScript.BombMove = candyParam[i, j];
									}
									PlayingPieces[i, j].pieceScript._color = (PieceColour)colour;
									PlayingPieces[i, j].pieceScript.isBombPiece = true;
								}
								else if (candyType[i, j] == (int)PieceColour.hexapodPiece)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
									Hexapod_one--;
								}
								else if (candyType[i, j] == (int)PieceColour.Special)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(specialPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
									PlayingPieces[i, j].pieceScript.spcl_type = spclType.spTypecolor;   //特效小奶瓶
								}
								else if (candyType[i, j] == (int)PieceColour.Chomper)
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
									PlayingPieces[i, j].pieceScript.gameObject.transform.localScale = generalScale;
								}
								else if (IsCreamPiece((PieceColour)candyType[i, j]))
								{
									InstPiece(i, j, new Vector3(XPos + 40, YPos, zPiecePosition), (PieceColour)candyType[i, j]);
								}
								else
								{
									PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseNormal[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								}
								break;
							case 2:
								PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								break;
							case 3:
								PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseExtraStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								break;
							case 4:
								PlayingPieces[i, j] = new PlayingPiece(Instantiate(piecesToUseSuperStrong[colour], new Vector3(XPos + 40, YPos, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)colour);
								break;
						}

						// Repeats until both match checks are false for the new piece, so the loop
						// runs for as long as the random colours keep completing lines.
						if (CheckTileMatchX(i, j, 1) || CheckTileMatchY(i, j, 1))
						{
							DestroyImmediate(PlayingPieces[i, j].Piece);
							PlayingPieces[i, j] = null;
							Create = true;
						}
						else
						{
							Create = false;
						}
					} while (Create);
					if (PlayingPieces[i, j] != null)
					{
						PlayingPieces[i, j].pieceScript.currentStrenght = (TileType)gdesc[i, j];
						iTween.MoveTo(PlayingPieces[i, j].pieceScript.gameObject, iTween.Hash("position", new Vector3(GridPositions.GetVector(i, j).x, GridPositions.GetVector(i, j).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic));
						PlayingPieces[i, j].pieceScript.backflag = BackFlag.ok;
						// Chompers keep the generalScale they were given when created; every other
						// piece shrinks to candyScale.
						if (PlayingPieces[i, j].Type != PieceColour.Chomper)
						{
							PlayingPieces[i, j].Piece.transform.localScale = candyScale;
						}
					}
				}
				// This sits outside the empty-cell block, so Chomper_num counts chompers from both
				// passes across the whole board, added to its existing value.
				if (PlayingPieces[i, j] != null)
				{
					switch (PlayingPieces[i, j].Type)
					{
						case PieceColour.Chomper:
							Chomper_num++;
							break;
					}
				}
			}
		}
		// Collect levels only, not getworm: if no hexapod came from the level data, one ordinary
		// piece is replaced by a hexapod.
		if (levelStyle == LevelType.collectpass && hexapod_one_start == Hexapod_one)
		{
			List<GridPoint> movefrom_list = new List<GridPoint>();
			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					// Candidate cells are those whose movefrom type is 0 or 8, added in column
					// order and drawn at random below.
					if (movefrom[i, j].type == 0 || movefrom[i, j].type == 8)
					{
						GridPoint GP2;
						GP2 = new GridPoint();
						GP2.x = i;
						GP2.y = j;
						movefrom_list.Add(GP2);
					}
				}
			}
			// Draws random candidates until one holds an ordinary piece: not null, bomb, cage,
			// Null, Shale, cream, Vines or Chomper, on a non-empty tile. A cell may be drawn
			// repeatedly. The loop ends only when such a cell comes up, so the list must be
			// non-empty and hold at least one qualifying cell.
			bool flag = true;
			do
			{
				// With int bounds, Random.Range excludes the maximum, so index is always a valid
				// position in a non-empty list.
				int index = UnityEngine.Random.Range(0, movefrom_list.Count);
				int i = movefrom_list[index].x;
				int j = movefrom_list[index].y;
				if (PlayingPieces[i, j] != null && !PlayingPieces[i, j].pieceScript.isBombPiece && !PlayingPieces[i, j].pieceScript.isCage && PlayingPieces[i, j].Type != PieceColour.Null && PlayingPieces[i, j].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[i, j].Type) && PlayingPieces[i, j].Type != PieceColour.Vines && PlayingPieces[i, j].Type != PieceColour.Chomper && gdesc[i, j] != -1)
				{
					// destroy_Pieces removes the old piece, with true passed, before the hexapod
					// takes the slot. The new piece spawns 40 units right, slides in like the
					// others and lowers Hexapod_one just as the data pieces do.
					destroy_Pieces(i, j, true);
					PlayingPieces[i, j] = new PlayingPiece(Instantiate(hexapodPiece, new Vector3(GridPositions.GetVector(i, j).x + 40, GridPositions.GetVector(i, j).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.hexapodPiece);
					Hexapod_one--;
					PlayingPieces[i, j].pieceScript.gameObject.transform.localScale = candyScale;
					PlayingPieces[i, j].pieceScript.backflag = BackFlag.ok;
					iTween.MoveTo(PlayingPieces[i, j].pieceScript.gameObject, iTween.Hash("position", new Vector3(GridPositions.GetVector(i, j).x, GridPositions.GetVector(i, j).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic));
					flag = false;
					// break leaves the do-while directly, and flag = false would end it too.
					break;
				}
				else
				{
					flag = true;
				}
			} while (flag);
		}
		// Set last, once every tile and piece on the board has been created.
		started = true;
		#endregion
	}
}
