/*
 * Game-board rules for a boosted "king" phase, the end-of-moves flow and three obstacle pieces
 * (chompers, vines and shale), all sharing the Board's grids PlayingPieces, gdesc and grid.
 * rind_effect spawns the phase's effect object into King_arr, and des_King tears it down and
 * resets the phase flags; both can crossfade the background music. Check_over_King leads into
 * ShowBrushButton, which picks between the win panel, the "out of moves" panel and the fail panel
 * through tween completion callbacks. SwallowPieces lets one random chomper eat a neighbour, and
 * re_Chomper_sc finishes that animation. isSwallow, isVines and isShale clear obstacles next to a
 * given cell.
 */
using UnityEngine;
using System.Collections.Generic;
public partial class Board : MonoBehaviour
{
	/// <summary>
	/// Loads the "king/zaikai" prefab from Resources and parents it under GameTransform. It is
	/// tracked in King_arr so that des_King can destroy it later. When isking_tool is set, the
	/// music is also crossfaded.
	/// </summary>
	void rind_effect()
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("king/zaikai"));
		g.transform.parent = GameTransform;                    
		g.transform.localPosition = new Vector3(0, -10.75941f, -18.62307f);
		g.transform.localScale = new Vector3(10f, 10f, 10f);
		// King_arr is the only reference kept to this instance; anything not added here survives
		// des_King.
		King_arr.Add(g);
		// All three audio objects are looked up by scene name on each call, so renaming them in
		// the scene silently disables the crossfade for a missing background.
		GameObject kingBg = GameObject.Find("sound_kingBg");
		GameObject gameBg = GameObject.Find("sound_Gamebg");
		GameObject gameBg2 = GameObject.Find("sound_Gamebg2");

		// Fades the king music to 0 over 0.5 s and brings one game background to full volume over
		// 1 s. gameBg is preferred and gameBg2 is used only when gameBg is absent, so at most one
		// background is restarted.
		if (isking_tool)
		{
			iTween.AudioTo(kingBg, iTween.Hash("volume", 0.0f, "pitch", 1, "time", 0.5f, "EaseType", iTween.EaseType.easeOutCubic));
			if (gameBg != null)
			{
				iTween.AudioTo(gameBg, iTween.Hash("volume", 1.0f, "pitch", 1, "time", 1.0f, "EaseType", iTween.EaseType.easeOutCubic));
				// Clearing the stop flag on the sound_delay component lets that background keep
				// playing after the volume fade brings it back.
				gameBg.GetComponent<sound_delay>().stop = false;
			}
			else if (gameBg2 != null)
			{
				iTween.AudioTo(gameBg2, iTween.Hash("volume", 1.0f, "pitch", 1, "time", 1.0f, "EaseType", iTween.EaseType.easeOutCubic));
				gameBg2.GetComponent<sound_delay>().stop = false;
			}
		}
	}
	/// <summary>
	/// Ends the king phase: it destroys every tracked effect object, unpauses the game, bumps
	/// slideDownFlag and calls board_false. It then clears both king flags and releases unused
	/// assets loaded through Resources.
	/// </summary>
	void des_King()
	{
		for (int i = 0; i < King_arr.Count; i++)
		{
			Destroy(King_arr[i]);
		}
		// The list is emptied after the loop so a second call does not call Destroy on objects
		// that were already removed.
		King_arr.Clear();
		GamePaused = false;
		// The board's other code reads slideDownFlag as a counter, so it is incremented here
		// rather than set.
		slideDownFlag++;
		board_false();
		KingEffect = false;
		King_Effecting = false;
		Resources.UnloadUnusedAssets();
		// isking_tool must be read before it is reset on the last line. ShowTimeKingOver is raised
		// only when the phase was not started through the tool.
		if (!isking_tool)
		{
			ShowTimeKingOver = true;
		}
		isking_tool = false;
	}
	/// <summary>
	/// Ends the round once ForCheck_SpclType reports false and openEffectNum is 0, meaning no
	/// opening effects are still running. MoveNum is zeroed before ShowBrushButton so the move
	/// count shown is final.
	/// </summary>
	void Check_over_King()
	{
		if (!ForCheck_SpclType() && openEffectNum == 0)
		{
			MoveNum = 0;
			ShowBrushButton();
		}
	}

	/// <summary>
	/// Runs the end-of-round step once, guarded by isShowBrushButton and checkIsBomb. If
	/// CurrentPoints reaches targetScore[0] and win is set, it schedules true_ShowOverPanel.
	/// Otherwise it either slides in the "out of moves" panel, when PromptAddMove is false, or
	/// schedules false_ShowOverPanel.
	/// </summary>
	public void ShowBrushButton()
	{
		// While checkIsBomb is true the call does nothing, so a caller has to invoke it again
		// after that flag clears.
		if (!isShowBrushButton && !checkIsBomb)
		{
			// The reward state and TimeOut are set before the outcome is known, so they apply to
			// the win path and to both failure paths.
			reward.state = 0;
			TimeOut = true;
			// Only the first target is compared. For example, with targetScore[0] = 5000 and
			// CurrentPoints = 5200, the win branch runs only if win is also true; otherwise the
			// failure branch runs.
			if (ScoresManager.CurrentPoints >= targetScore[0] && win)
			{
				GameOverBoardReturn();
				GameObject b = UIController_Game.BrushButton;
				// The tween targets the button's current scale, so nothing visibly changes; it
				// acts as a 0.3 s timer that then calls true_ShowOverPanel on this Board.
				GSTweenExtends.ScaleTo(b, new object[]{
					"Scale",b.transform.localScale,
					"time",0.3f,
					"oncomplete","true_ShowOverPanel",
					"oncompletetarget",gameObject
				});
			}
			else
			{
				// Without a pending add-move prompt, the instantiated panel is renamed to
				// "MoveOverPanel" so it can be found by that name rather than the "(Clone)" name.
				if (!PromptAddMove)
				{
					GameObject g = (GameObject)Instantiate(MoveOverPanel2);
					g.name = "MoveOverPanel";
					g.transform.parent = MainPanel;
					// The panel starts 800 units below its resting spot and slides from y -800 up
					// to y 0 over 0.8 s. The x and z values stay the same (66.71 and -250), and
					// easeOutBack makes it overshoot slightly at the end.
					g.transform.localPosition = new Vector3(66.71f, -800, -250);
					g.transform.localScale = new Vector3(1, 1, 1);
					GSTweenExtends.MoveTo(g, new object[]{
					    "position",new Vector3(66.71f, 0, -250),
					    "time",0.8f,
					    "EaseType",iTween.EaseType.easeOutBack
				     });
					// The add-move button is found by its clone name. It slides down to y
					// -656.7543 and is handed to destroyaddMoveButton when the slide ends, with
					// its "ring 24" child hidden right away.
					GameObject s = GameObject.Find("addMoveButton(Clone)");
					if (s != null)
					{
						GSTweenExtends.MoveTo(s, new object[]{
					    "position",new Vector3(s.transform.localPosition.x,-656.7543f,s.transform.localPosition.z),
					    "time",0.8f,
					    "EaseType",iTween.EaseType.linear,
						"oncomplete","destroyaddMoveButton",
						"oncompleteparams",s,
						"oncompletetarget",gameObject
				     });
						GSExtends.SetActive(s.transform.Find("ring 24"), false);
					}
					// The game buttons are disabled and the dark background is faded in, which
					// puts the move-over panel in front of the board.
					UIController_Game.button_set_false();
					UIController_Game.Dark_bg_str = "in";
					UIController_Game.Dark_bg.SetActive(true);
					// This path returns before board_true runs and before isShowBrushButton is
					// set, so the guard at the top does not block a later call on this path.
					return;
				}
				else
				{
					// Same no-change scale tween as the win path, but shorter: after 0.1 s it
					// calls false_ShowOverPanel.
					GameObject b = UIController_Game.BrushButton;
					GSTweenExtends.ScaleTo(b, new object[]{
						"Scale",b.transform.localScale,
						"time",0.1f,
						"oncomplete","false_ShowOverPanel",
						"oncompletetarget",gameObject
					});
				}
			}
			// Reached on the win path and on the prompt path, marking the end step as done so
			// later calls fall through the guard.
			board_true();
			isShowBrushButton = true;
		}
	}
	/// <summary>
	/// Turns the cell at (x, y) back into the tile kind given by _stoType, updating the material,
	/// grid Type, the grid's _stoType and the integer code in gdesc together so they agree. Any
	/// StoType not listed leaves the cell untouched.
	/// </summary>
	void retunSto(int x, int y, StoType _stoType)
	{
		switch (_stoType)
		{
			case StoType.Stone:
				// Each case writes the same enum into gdesc as an int, which is the form the
				// obstacle code reads back, for example in SwallowPieces' neighbour tests.
				grid[x, y].Tile.GetComponent<Renderer>().material = tileStoneMaterial;
				grid[x, y].Type = TileType.Stone;
				grid[x, y]._stoType = StoType.Stone;
				gdesc[x, y] = (int)TileType.Stone;
				break;
			case StoType.Ice2:
				grid[x, y].Tile.GetComponent<Renderer>().material = tileDoneMaterial2;
				grid[x, y].Type = TileType.Ice2;
				grid[x, y]._stoType = StoType.Ice2;
				gdesc[x, y] = (int)TileType.Ice2;
				break;
			case StoType.Ice:
				grid[x, y].Tile.GetComponent<Renderer>().material = tileDoneMaterial;
				grid[x, y].Type = TileType.Ice;
				grid[x, y]._stoType = StoType.Ice;
				gdesc[x, y] = (int)TileType.Ice;
				break;
			case StoType.TodoNormal:
				grid[x, y].Tile.GetComponent<Renderer>().material = tileTodoNormalMaterial;
				grid[x, y].Type = TileType.TodoNormal;
				grid[x, y]._stoType = StoType.TodoNormal;
				gdesc[x, y] = (int)TileType.TodoNormal;
				break;
		}
	}
	/// <summary>
	/// Makes one chomper eat a neighbouring piece and spawn a new chomper in its place. The first
	/// pass collects chomper cells that have at least one edible neighbour. The second pass picks a
	/// random listed chomper and a random direction, repeating until the pair is valid. Only one
	/// piece is eaten per call.
	/// </summary>
	void SwallowPieces()
	{
		//查找一个可用棋子
		List<GridPoint> MoveablePieces = new List<GridPoint>();
		GridPoint g;
		g = new GridPoint();
		for (int i = 0; i < columns; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				// Only cells holding a chomper are candidates; empty cells (null) are skipped
				// before their Type is read.
				if (PlayingPieces[i, j] != null && PlayingPieces[i, j].Type == PieceColour.Chomper)
				{
					// An edible neighbour must lie inside the board and have a gdesc code of 6, 7,
					// 8 or 1 (-1 marks a cell outside the playfield). Its piece must exist and
					// must not be vines, caged, moving, another chomper, shale, cream, Null or a
					// hexapod.
					if (i - 1 >= 0 && gdesc[i - 1, j] != -1)
					{
						if (gdesc[i - 1, j] == 6 || gdesc[i - 1, j] == 7 || gdesc[i - 1, j] == 8 || gdesc[i - 1, j] == 1)
						{
							if (PlayingPieces[i - 1, j] != null)
							{
								if (PlayingPieces[i - 1, j].Type != PieceColour.Vines && !PlayingPieces[i - 1, j].pieceScript.isCage && !PlayingPieces[i - 1, j].pieceScript._PiecesMoveing && PlayingPieces[i - 1, j].Type != PieceColour.Chomper && PlayingPieces[i - 1, j].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[i - 1, j].Type) && PlayingPieces[i - 1, j].Type != PieceColour.Null && PlayingPieces[i - 1, j].Type != PieceColour.hexapodPiece)
								{
									g.x = i;
									g.y = j;
									MoveablePieces.Add(g);
									// continue goes to the next cell as soon as one edible
									// neighbour is found, so a chomper is listed at most once
									// however many neighbours qualify.
									continue;
								}
							}
						}
					}
					if (i + 1 < columns && gdesc[i + 1, j] != -1)
					{
						if (gdesc[i + 1, j] == 6 || gdesc[i + 1, j] == 7 || gdesc[i + 1, j] == 8 || gdesc[i + 1, j] == 1)
						{
							if (PlayingPieces[i + 1, j] != null)
							{
								if (PlayingPieces[i + 1, j].Type != PieceColour.Vines && !PlayingPieces[i + 1, j].pieceScript.isCage && !PlayingPieces[i + 1, j].pieceScript._PiecesMoveing && PlayingPieces[i + 1, j].Type != PieceColour.Chomper && PlayingPieces[i + 1, j].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[i + 1, j].Type) && PlayingPieces[i + 1, j].Type != PieceColour.Null && PlayingPieces[i + 1, j].Type != PieceColour.hexapodPiece)
								{
									g.x = i;
									g.y = j;
									MoveablePieces.Add(g);
									continue;
								}
							}
						}
					}
					if (j + 1 < rows && gdesc[i, j + 1] != -1)
					{
						if (gdesc[i, j + 1] == 6 || gdesc[i, j + 1] == 7 || gdesc[i, j + 1] == 8 || gdesc[i, j + 1] == 1)
						{
							if (PlayingPieces[i, j + 1] != null)
							{
								if (PlayingPieces[i, j + 1].Type != PieceColour.Vines && !PlayingPieces[i, j + 1].pieceScript.isCage && !PlayingPieces[i, j + 1].pieceScript._PiecesMoveing && PlayingPieces[i, j + 1].Type != PieceColour.Chomper && PlayingPieces[i, j + 1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[i, j + 1].Type) && PlayingPieces[i, j + 1].Type != PieceColour.Null && PlayingPieces[i, j + 1].Type != PieceColour.hexapodPiece)
								{
									g.x = i;
									g.y = j;
									MoveablePieces.Add(g);
									continue;
								}
							}
						}
					}
					if (j - 1 >= 0 && gdesc[i, j - 1] != -1)
					{
						if (gdesc[i, j - 1] == 6 || gdesc[i, j - 1] == 7 || gdesc[i, j - 1] == 8 || gdesc[i, j - 1] == 1)
						{
							if (PlayingPieces[i, j - 1] != null)
							{
								if (PlayingPieces[i, j - 1].Type != PieceColour.Vines && !PlayingPieces[i, j - 1].pieceScript.isCage && !PlayingPieces[i, j - 1].pieceScript._PiecesMoveing && PlayingPieces[i, j - 1].Type != PieceColour.Chomper && PlayingPieces[i, j - 1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[i, j - 1].Type) && PlayingPieces[i, j - 1].Type != PieceColour.Null && PlayingPieces[i, j - 1].Type != PieceColour.hexapodPiece)
								{
									g.x = i;
									g.y = j;
									// The fourth neighbour has no continue because it is the last
									// check for this cell anyway.
									MoveablePieces.Add(g);
								}
							}
						}
					}
				}
			}
		}
		// With no chomper able to eat, the chomper turn is ended at once and the rest of the
		// method is skipped.
		if (MoveablePieces.Count == 0)
		{
			OnTouchPiece.chomperTime = false;
			return;
		}
		// isMoveIng stays true until the eating chomper's grow tween calls re_Chomper_sc, which
		// clears it together with chomperTime.
		OnTouchPiece.isMoveIng = true;
		int rank = 0;
		bool retry = false;

		// The loop always ends. The collection pass only lists a chomper after finding a neighbour
		// that passes these same checks plus the not-moving one, so some random pick eventually
		// succeeds.
		do
		{
			rank = UnityEngine.Random.Range(0, MoveablePieces.Count);
			// Directions are 0 = x-1, 1 = x+1, 2 = y+1 and 3 = y-1. For example, a chomper at
			// (3,4) with direction 2 tests the cell (3,5).
			int direction = UnityEngine.Random.Range(0, 4);
			switch (direction)
			{

				case 0://左
					if (MoveablePieces[rank].x - 1 >= 0)
					{
						if (MoveablePieces[rank].x - 1 >= 0)
						{
							if (gdesc[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] != -1)
							{
								// Unlike the collection pass, these nested checks do not test
								// _PiecesMoveing, so a neighbour that has started moving since
								// then can still be eaten.
								if (gdesc[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] == 6 || gdesc[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] == 7 || gdesc[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] == 8 || gdesc[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] == 1)
								{
									if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] != null)
									{
										if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type != PieceColour.Vines)
										{
											if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type != PieceColour.Shale)
											{
												if (!IsCreamPiece(PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type))
												{
													if (!PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].pieceScript.isCage)
													{
														if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type != PieceColour.Chomper)
														{
															if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type != PieceColour.Null)
															{
																if (PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].Type != PieceColour.hexapodPiece)
																{
																	// The eater's cell is boxed in an int[] because the
																	// tween's oncompleteparams hands it to re_Chomper_sc
																	// as one argument.
																	int[] chomperCell = { MoveablePieces[rank].x, MoveablePieces[rank].y };
																	// The eater swells to 1.25 times generalScale in x
																	// and y over 0.6 s; for a generalScale of (1,1,1)
																	// the target is (1.25,1.25,1).
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",new Vector3(generalScale.x+generalScale.x*0.25f,generalScale.y+generalScale.y*0.25f,generalScale.z),
																		"time",0.6f,
																		"oncomplete","re_Chomper_sc",
																		"oncompleteparams",chomperCell,
																		"oncompletetarget",gameObject
																	});
																	// The eaten piece is removed first, passing false
																	// for the flag that isSwallow, isVines and isShale
																	// pass as true. The new chomper is then stored in
																	// the same PlayingPieces slot at the grid position
																	// with zPiecePosition as depth.
																	destroy_Pieces(MoveablePieces[rank].x - 1, MoveablePieces[rank].y, false);
																	PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(GridPositions.GetVector(MoveablePieces[rank].x - 1, MoveablePieces[rank].y).x, GridPositions.GetVector(MoveablePieces[rank].x - 1, MoveablePieces[rank].y).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
																	// The new chomper appears at 0.2 of generalScale,
																	// (0.2,0.2,0.2) for a unit scale, and bounces up to
																	// full size over 1 s.
																	PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].pieceScript.gameObject.transform.localScale = generalScale * 0.2f;
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x - 1, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",generalScale,
																		"time",1f,
																		"EaseType",iTween.EaseType.easeOutBounce
																	});
																	Chomper_num++;
																	// This break leaves the switch; with retry false the
																	// do-while stops after one successful eat.
																	retry = false;
																	break;
																}
															}
														}
													}
												}
											}
										}
									}
									// Reached when the code check passed but a later piece test
									// failed, so another random chomper and direction are tried.
									retry = true;
									break;
								}
							}
						}
					}
					// Covers a target outside the board or with a gdesc code that is not edible.
					retry = true;
					break;
				// The same steps as direction 0, but the target is the x+1 neighbour, bounded by
				// columns.
				case 1://右
					if (MoveablePieces[rank].x + 1 < columns)
					{
						if (MoveablePieces[rank].x + 1 >= 0)
						{
							if (gdesc[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] != -1)
							{
								if (gdesc[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] == 6 || gdesc[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] == 7 || gdesc[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] == 8 || gdesc[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] == 1)
								{
									if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] != null)
									{
										if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type != PieceColour.Vines)
										{
											if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type != PieceColour.Shale)
											{
												if (!IsCreamPiece(PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type))
												{
													if (!PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].pieceScript.isCage)
													{

														if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type != PieceColour.Chomper)
														{
															if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type != PieceColour.Null)
															{
																if (PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].Type != PieceColour.hexapodPiece)
																{
																	int[] chomperCell = { MoveablePieces[rank].x, MoveablePieces[rank].y };
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",new Vector3(generalScale.x+generalScale.x*0.25f,generalScale.y+generalScale.y*0.25f,generalScale.z),
																		"time",0.6f,
																		"oncomplete","re_Chomper_sc",
																		"oncompleteparams",chomperCell,
																		"oncompletetarget",gameObject
																	});

																	destroy_Pieces(MoveablePieces[rank].x + 1, MoveablePieces[rank].y, false);
																	PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(GridPositions.GetVector(MoveablePieces[rank].x + 1, MoveablePieces[rank].y).x, GridPositions.GetVector(MoveablePieces[rank].x + 1, MoveablePieces[rank].y).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
																	PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].pieceScript.gameObject.transform.localScale = generalScale * 0.2f;
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x + 1, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",generalScale,
																		"time",1f,
																		"EaseType",iTween.EaseType.easeOutBounce
																	});
																	Chomper_num++;
																	retry = false;
																	break;
																}
															}
														}
													}
												}
											}
										}
									}
									retry = true;
									break;
								}
							}
						}
					}
					retry = true;
					break;
				// The same steps, with the target at y+1, bounded by rows.
				case 2://下
					if (MoveablePieces[rank].y + 1 < rows)
					{
						if (MoveablePieces[rank].x >= 0)
						{
							if (gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] != -1)
							{
								if (gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] == 6 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] == 7 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] == 8 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] == 1)
								{
									if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] != null)
									{
										if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type != PieceColour.Vines)
										{
											if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type != PieceColour.Shale)
											{
												if (!IsCreamPiece(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type))
												{
													if (!PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].pieceScript.isCage)
													{
														if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type != PieceColour.Chomper)
														{
															if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type != PieceColour.Null)
															{
																if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].Type != PieceColour.hexapodPiece)
																{
																	int[] chomperCell = { MoveablePieces[rank].x, MoveablePieces[rank].y };
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",new Vector3(generalScale.x+generalScale.x*0.25f,generalScale.y+generalScale.y*0.25f,generalScale.z),
																		"time",0.6f,
																		"oncomplete","re_Chomper_sc",
																		"oncompleteparams",chomperCell,
																		"oncompletetarget",gameObject
																	});

																	destroy_Pieces(MoveablePieces[rank].x, MoveablePieces[rank].y + 1, false);
																	PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(GridPositions.GetVector(MoveablePieces[rank].x, MoveablePieces[rank].y + 1).x, GridPositions.GetVector(MoveablePieces[rank].x, MoveablePieces[rank].y + 1).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
																	PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].pieceScript.gameObject.transform.localScale = generalScale * 0.2f;
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y + 1].pieceScript.gameObject, new object[]{
																		"scale",generalScale,
																		"time",1f,
																		"EaseType",iTween.EaseType.easeOutBounce
																	});
																	Chomper_num++;
																	retry = false;
																	break;
																}
															}
														}
													}
												}
											}
										}
									}
									retry = true;
									break;
								}
							}
						}
					}
					retry = true;
					break;
				// The same steps, with the target at y-1, which must be 0 or more.
				case 3://上
					if (MoveablePieces[rank].y - 1 >= 0)
					{
						if (MoveablePieces[rank].x >= 0)
						{

							if (gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] != -1)
							{
								if (gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] == 6 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] == 7 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] == 8 || gdesc[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] == 1)
								{
									if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] != null)
									{
										if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type != PieceColour.Vines)
										{
											if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type != PieceColour.Shale)
											{
												if (!IsCreamPiece(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type))
												{
													if (!PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].pieceScript.isCage)
													{
														if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type != PieceColour.Chomper)
														{
															if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type != PieceColour.Null)
															{
																if (PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].Type != PieceColour.hexapodPiece)
																{
																	int[] chomperCell = { MoveablePieces[rank].x, MoveablePieces[rank].y };
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y].pieceScript.gameObject, new object[]{
																		"scale",new Vector3(generalScale.x+generalScale.x*0.25f,generalScale.y+generalScale.y*0.25f,generalScale.z),
																		"time",0.6f,
																		"oncomplete","re_Chomper_sc",
																		"oncompleteparams",chomperCell,
																		"oncompletetarget",gameObject
																	});
																	destroy_Pieces(MoveablePieces[rank].x, MoveablePieces[rank].y - 1, false);
																	PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1] = new PlayingPiece(Instantiate(ChomperPiece, new Vector3(GridPositions.GetVector(MoveablePieces[rank].x, MoveablePieces[rank].y - 1).x, GridPositions.GetVector(MoveablePieces[rank].x, MoveablePieces[rank].y - 1).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Chomper);
																	PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].pieceScript.gameObject.transform.localScale = generalScale * 0.2f;
																	GSTweenExtends.ScaleTo(PlayingPieces[MoveablePieces[rank].x, MoveablePieces[rank].y - 1].pieceScript.gameObject, new object[]{
																		"scale",generalScale,
																		"time",1f,
																		"EaseType",iTween.EaseType.easeOutBounce
																	});
																	Chomper_num++;
																	retry = false;
																	break;
																}
															}
														}
													}
												}
											}
										}
									}
									retry = true;
									break;
								}
							}
						}
					}
					retry = true;
					break;
			}
		} while (retry);
	}
	/// <summary>
	/// Completion callback of the eater's grow tween. It ends the chomper turn by clearing both
	/// touch flags, then shrinks the eater at _arr[0], _arr[1] back to generalScale over 0.5 s. The
	/// cell must still hold a piece, or reading pieceScript fails.
	/// </summary>
	void re_Chomper_sc(int[] _arr)
	{
		OnTouchPiece.isMoveIng = false;
		OnTouchPiece.chomperTime = false;
		GSTweenExtends.ScaleTo(PlayingPieces[_arr[0], _arr[1]].pieceScript.gameObject, new object[]{
			"scale",generalScale,
			"time",0.5f,
			"EaseType",iTween.EaseType.easeOutBounce
		});
	}
	/// <summary>
	/// Clears chomper obstacles next to (x, y), in the order y-1, y+1, x-1, x+1. Each one found is
	/// destroyed, and an IceDestroyedEffect burst with its "spark 08" child swapped to Mat_Chomper
	/// is spawned at that tile.
	/// </summary>
	void isSwallow(int x, int y)
	{
		// The gdesc test skips cells marked -1. Unlike isVines and isShale, a chomper there is not
		// cleared even if PlayingPieces holds one.
		if (y - 1 >= 0 && gdesc[x, y - 1] != -1 && PlayingPieces[x, y - 1] != null)
		{
			if (PlayingPieces[x, y - 1].Type == PieceColour.Chomper)
			{
				destroy_Pieces(x, y - 1, true);
				// The burst is placed at the tile's local x and y with a fixed z of -10, scaled to
				// generalScale and moved to layer 8.
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x, y - 1].Tile.gameObject.transform.localPosition.x, grid[x, y - 1].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Chomper;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (y + 1 < rows && gdesc[x, y + 1] != -1 && PlayingPieces[x, y + 1] != null)
		{
			if (PlayingPieces[x, y + 1].Type == PieceColour.Chomper)
			{
				destroy_Pieces(x, y + 1, true);
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x, y + 1].Tile.gameObject.transform.localPosition.x, grid[x, y + 1].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Chomper;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (x - 1 >= 0 && gdesc[x - 1, y] != -1 && PlayingPieces[x - 1, y] != null)
		{
			if (PlayingPieces[x - 1, y].Type == PieceColour.Chomper)
			{
				destroy_Pieces(x - 1, y, true);
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x - 1, y].Tile.gameObject.transform.localPosition.x, grid[x - 1, y].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Chomper;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (x + 1 < columns && gdesc[x + 1, y] != -1 && PlayingPieces[x + 1, y] != null)
		{
			if (PlayingPieces[x + 1, y].Type == PieceColour.Chomper)
			{
				destroy_Pieces(x + 1, y, true);
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x + 1, y].Tile.gameObject.transform.localPosition.x, grid[x + 1, y].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Chomper;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
	}
	/// <summary>
	/// Clears vines pieces next to (x, y) in the order y-1, y+1, x-1, x+1, with no gdesc test. Each
	/// vine is destroyed and PieceDestroyEffect is played at its grid position, with zTilePosition
	/// as depth.
	/// </summary>
	void isVines(int x, int y)
	{
		if (y - 1 >= 0 && PlayingPieces[x, y - 1] != null)
		{
			if (PlayingPieces[x, y - 1].Type == PieceColour.Vines)
			{
				if (PlayingPieces[x, y - 1] != null)
				{
					destroy_Pieces(x, y - 1, true);
				}
				// _VPosition is a shared field that each branch overwrites, so it ends up holding
				// the last vine cell cleared by this call.
				_VPosition = GridPositions.GetVector(x, y - 1);
				PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
			}
		}
		if (y + 1 < rows && PlayingPieces[x, y + 1] != null)
		{
			if (PlayingPieces[x, y + 1].Type == PieceColour.Vines)
			{
				if (PlayingPieces[x, y + 1] != null)
				{
					destroy_Pieces(x, y + 1, true);
				}
				_VPosition = GridPositions.GetVector(x, y + 1);
				PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
			}
		}
		if (x - 1 >= 0 && PlayingPieces[x - 1, y] != null)
		{
			if (PlayingPieces[x - 1, y].Type == PieceColour.Vines)
			{
				if (PlayingPieces[x - 1, y] != null)
				{
					destroy_Pieces(x - 1, y, true);
				}
				_VPosition = GridPositions.GetVector(x - 1, y);
				PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
			}
		}
		if (x + 1 < columns && PlayingPieces[x + 1, y] != null)
		{
			if (PlayingPieces[x + 1, y].Type == PieceColour.Vines)
			{
				if (PlayingPieces[x + 1, y] != null)
				{
					destroy_Pieces(x + 1, y, true);
				}
				_VPosition = GridPositions.GetVector(x + 1, y);
				PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
			}
		}
	}
	/// <summary>
	/// Clears shale pieces next to (x, y) in the order y-1, y+1, x-1, x+1. Each one adds 20 points,
	/// shows a +20 score popup at that cell and is destroyed. A burst with Mat_Shale is then
	/// spawned at the tile, so clearing all four neighbours adds 80 points.
	/// </summary>
	void isShale(int x, int y)
	{

		if (y - 1 >= 0 && PlayingPieces[x, y - 1] != null)
		{
			if (PlayingPieces[x, y - 1].Type == PieceColour.Shale)
			{
				if (PlayingPieces[x, y - 1] != null)
				{
					// Points and the popup come before destroy_Pieces, while the piece is still in
					// PlayingPieces at that cell.
					ScoresManager.AddPoints(20);
					effect_showScore(x, y - 1, 20);
					destroy_Pieces(x, y - 1, true);
				}
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x, y - 1].Tile.gameObject.transform.localPosition.x, grid[x, y - 1].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Shale;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (y + 1 < rows && PlayingPieces[x, y + 1] != null)
		{
			if (PlayingPieces[x, y + 1].Type == PieceColour.Shale)
			{
				if (PlayingPieces[x, y + 1] != null)
				{
					ScoresManager.AddPoints(20);
					effect_showScore(x, y + 1, 20);
					destroy_Pieces(x, y + 1, true);
				}
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x, y + 1].Tile.gameObject.transform.localPosition.x, grid[x, y + 1].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Shale;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (x - 1 >= 0 && PlayingPieces[x - 1, y] != null)
		{
			if (PlayingPieces[x - 1, y].Type == PieceColour.Shale)
			{
				if (PlayingPieces[x - 1, y] != null)
				{
					ScoresManager.AddPoints(20);
					effect_showScore(x - 1, y, 20);
					destroy_Pieces(x - 1, y, true);
				}
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x - 1, y].Tile.gameObject.transform.localPosition.x, grid[x - 1, y].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Shale;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
		if (x + 1 < columns && PlayingPieces[x + 1, y] != null)
		{
			if (PlayingPieces[x + 1, y].Type == PieceColour.Shale)
			{
				if (PlayingPieces[x + 1, y] != null)
				{
					ScoresManager.AddPoints(20);
					effect_showScore(x + 1, y, 20);
					destroy_Pieces(x + 1, y, true);
				}
				_VPosition = GridPositions.GetVector(x + 1, y);
				GameObject particleEffect = (GameObject)Instantiate(IceDestroyedEffect, new Vector3(grid[x + 1, y].Tile.gameObject.transform.localPosition.x, grid[x + 1, y].Tile.gameObject.transform.localPosition.y, -10f), Quaternion.identity);
				Transform spark = particleEffect.transform.Find("spark 08");
				spark.GetComponent<Renderer>().material = Mat_Shale;
				particleEffect.transform.localScale = generalScale;
				particleEffect.layer = 8;
			}
		}
	}
}
