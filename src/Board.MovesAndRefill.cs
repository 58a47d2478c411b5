/*
 * Keeps the PlayingPieces grid consistent as pieces are cleared, refilled and shuffled: gdesc
 * marks playable cells (-1 is a hole) and movefrom gives each cell the rule for where its
 * replacement comes from. SlideDowny reads that rule and either spawns through NewPiecePoint or
 * pulls a piece through SlideDownOne, which recurses up the chain when its source is also empty.
 * CheckMoves shuffles when no swap can match, and ItweenCheckMoves keeps maxCount nonzero until
 * that shuffle's tweens finish. checkRemove labels selected pieces into groups and totals them
 * through getscore into scoreList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using AFEngine;

public partial class Board : MonoBehaviour
{
	/// <summary>
	/// Reads the running total from ScoresManager and opens the over panel for this board, passing
	/// false as the last argument.
	/// </summary>
	void false_ShowOverPanel(){
		int allscore = ScoresManager.CurrentPoints;
		UIController_Game.ShowOverPanel(boardNumber,allscore,false);// show uiover panel;
	}
	// GLOBAL GAME FUNCTIONS: Those functions used access many peices on the board

	private bool IsLevelClear()
	{	
		// Passes the level style, grid size and the hexapodNum field to LevelClear.CheckOver,
		// which makes the decision.
		return LevelClear.CheckOver(levelStyle,rows,columns,hexapodNum);
	}

	/// <summary>
	/// Calls board_false unless BombOpen is true and the board is not board 1 past its third move.
	/// On board 1 with MoveNum above 3 it always calls it, whatever BombOpen is.
	/// </summary>
	private void MovesOver()
	{
		if (myglobal.loadBoardNum == 1 && MoveNum > 3) {
		        board_false ();
		}else if (BombOpen == false) {
			board_false ();
		}

	}

	/// <summary>
	/// Returns at the first swap that would make a match. When none exists it swaps random pairs of
	/// plain pieces so a move appears. The guards below keep a shuffle from starting while one is
	/// still animating or a touch is under way.
	/// </summary>
	private void CheckMoves()
	{
        // In Marinas mode the test depends on the selected piece, so with none selected (x is -1)
        // there is nothing to test.
        if (gameStyle == GameStyle.Marinas && ActivePiece.x == -1)
        {
            return;
        }        
        // maxCount is nonzero only while a shuffle's tweens are still completing. ItweenCheckMoves
        // sets it back to 0.
        if (maxCount != 0)
        {
            return;
        }       
        if (OnTouchPiece.isMoveIng)
        {
            return;
        }
        GridPoint gp = new GridPoint();
        // Marinas mode pairs the active piece with every other cell on the board, testing the
        // match in both directions, not just against its four neighbours.
        if (gameStyle == GameStyle.Marinas)
        {            
            for (gp.x = 0; gp.x < columns; gp.x++)
            {
                for (gp.y = 0; gp.y < rows; gp.y++)
                {
                    if (gp != ActivePiece)
                    {
                        // isMatch4 switches both branches to the X4/Y4 tests, with the same final
                        // argument 2.
                        if (!isMatch4)
                        {
                            if (CheckTileMatchX(ActivePiece.x, ActivePiece.y, gp.x, gp.y, 2) || CheckTileMatchY(ActivePiece.x, ActivePiece.y, gp.x, gp.y, 2) ||
                            CheckTileMatchX(gp.x, gp.y, ActivePiece.x, ActivePiece.y, 2) || CheckTileMatchY(gp.x, gp.y, ActivePiece.x, ActivePiece.y, 2))
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (CheckTileMatchX4(ActivePiece.x, ActivePiece.y, gp.x, gp.y, 2) || CheckTileMatchY4(ActivePiece.x, ActivePiece.y, gp.x, gp.y, 2) ||
                            CheckTileMatchX4(gp.x, gp.y, ActivePiece.x, ActivePiece.y, 2) || CheckTileMatchY4(gp.x, gp.y, ActivePiece.x, ActivePiece.y, 2))
                            {
                                return;
                            }
                        }
                    }
                }
            }                    
        }
        else
        {
            // Other modes test each cell against its four orthogonal neighbours. Edge neighbours
            // are passed unchanged, so the helpers receive -1, columns or rows as coordinates.
            for (gp.x = 0; gp.x < columns; gp.x++)
            {
                for (gp.y = 0; gp.y < rows; gp.y++)
                {
                    if (!isMatch4)
                    {
                        if (CheckTileMatchX(gp.x, gp.y, gp.x + 1, gp.y, 2) || CheckTileMatchX(gp.x, gp.y, gp.x - 1, gp.y, 2) ||
                        CheckTileMatchX(gp.x, gp.y, gp.x, gp.y + 1, 2) || CheckTileMatchX(gp.x, gp.y, gp.x, gp.y - 1, 2) ||
                        CheckTileMatchY(gp.x, gp.y, gp.x + 1, gp.y, 2) || CheckTileMatchY(gp.x, gp.y, gp.x - 1, gp.y, 2) ||
                        CheckTileMatchY(gp.x, gp.y, gp.x, gp.y + 1, 2) || CheckTileMatchY(gp.x, gp.y, gp.x, gp.y - 1, 2))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (CheckTileMatchX4(gp.x, gp.y, gp.x + 1, gp.y, 2) || CheckTileMatchX4(gp.x, gp.y, gp.x - 1, gp.y, 2) ||
                            CheckTileMatchX4(gp.x, gp.y, gp.x, gp.y + 1, 2) || CheckTileMatchX4(gp.x, gp.y, gp.x, gp.y - 1, 2) ||
                            CheckTileMatchY4(gp.x, gp.y, gp.x + 1, gp.y, 2) || CheckTileMatchY4(gp.x, gp.y, gp.x - 1, gp.y, 2) ||
                            CheckTileMatchY4(gp.x, gp.y, gp.x, gp.y + 1, 2) || CheckTileMatchY4(gp.x, gp.y, gp.x, gp.y - 1, 2))
                        {
                            return;
                        }
                    }
                }
            }
        }
        // From here no move exists and a shuffle is prepared. Cells listed in _Lgp are rejected by
        // the draws below.
        _Lgp.Clear();
        GridPoint nt = new GridPoint();
        // returnTime counts calls that reach this point. While any piece is still being dragged
        // the shuffle waits, but the 20th such call goes ahead anyway. Dragged pieces are still
        // excluded from the picks below.
        returnTime++;
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (PlayingPieces[i, j] != null && PlayingPieces[i, j].pieceScript.dragflag && returnTime < 20)
                {
                    return;
                }
            }
        }
        returnTime = 0;
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (gdesc[i, j] != -1 &&
                PlayingPieces[i, j] != null &&
                PlayingPieces[i, j].Piece != null &&
                PlayingPieces[i, j].Type != PieceColour.Chomper &&
                PlayingPieces[i, j].Type != PieceColour.hexapodPiece &&    
                PlayingPieces[i, j].Type != PieceColour.Null &&
                PlayingPieces[i, j].Type != PieceColour.Shale &&
                !IsCreamPiece(PlayingPieces[i, j].Type) &&
                !PlayingPieces[i, j].pieceScript.isCage &&
                PlayingPieces[i, j].pieceScript.currentStrenght == TileType.TodoNormal && 
                    !PlayingPieces[i, j].pieceScript.dragflag)
                {
                    maxCount++;
                }
            }
        }
	       // Halving turns the eligible count into a number of pairs, so two draws per pair never
	       // need more cells than were counted. The cap then limits swaps to a quarter of the
	       // grid; for example, 50 eligible on an 8x8 board gives 25 pairs, capped to 16.
	       maxCount = maxCount / 2;
        if (maxCount > (rows * columns / 4))
        {
            maxCount = (rows * columns / 4);
        }	        
        // Each cell of a pair is found by redrawing random cells until one passes the same filter
        // as the count. The integer Random.Range excludes its upper bound.
        for (int i = 0; i < maxCount; i++)	       
        {
            gp.x = UnityEngine.Random.Range(0, columns);
            gp.y = UnityEngine.Random.Range(0, rows);
            while (gp.x == columns || gp.y == rows || gdesc[gp.x, gp.y] == -1 ||
                PlayingPieces[gp.x, gp.y] == null || 
                PlayingPieces[gp.x, gp.y].Piece == null ||
                    PlayingPieces[gp.x, gp.y].Type == PieceColour.Chomper ||
                    PlayingPieces[gp.x, gp.y].Type == PieceColour.hexapodPiece ||
                    PlayingPieces[gp.x, gp.y].Type == PieceColour.Null ||
                    PlayingPieces[gp.x, gp.y].Type == PieceColour.Shale ||
                    IsCreamPiece(PlayingPieces[gp.x, gp.y].Type) ||
                    PlayingPieces[gp.x, gp.y].pieceScript.isCage ||           
               _Lgp.Contains(gp) ||
                PlayingPieces[gp.x, gp.y].pieceScript.currentStrenght != TileType.TodoNormal ||
                PlayingPieces[gp.x, gp.y].pieceScript.dragflag)
            {
                gp.x = UnityEngine.Random.Range(0, columns);
                gp.y = UnityEngine.Random.Range(0, rows);
            }
            _Lgp.Add(gp);
            nt.x = UnityEngine.Random.Range(0, columns);
            nt.y = UnityEngine.Random.Range(0, rows);
            while (
                nt.x == columns ||
                nt.y == rows ||
                gdesc[nt.x, nt.y] == -1 ||
                PlayingPieces[nt.x, nt.y] == null ||
                PlayingPieces[nt.x, nt.y].Piece == null ||
                    PlayingPieces[nt.x, nt.y].Type == PieceColour.Chomper ||
                    PlayingPieces[nt.x, nt.y].Type == PieceColour.hexapodPiece ||
                    PlayingPieces[nt.x, nt.y].Type == PieceColour.Null ||
                    PlayingPieces[nt.x, nt.y].Type == PieceColour.Shale ||
                    IsCreamPiece(PlayingPieces[nt.x, nt.y].Type) ||
                    PlayingPieces[nt.x, nt.y].pieceScript.isCage ||           
               _Lgp.Contains(nt) ||
                PlayingPieces[nt.x, nt.y].pieceScript.currentStrenght != TileType.TodoNormal ||
                PlayingPieces[nt.x, nt.y].pieceScript.dragflag)
            {
                nt.x = UnityEngine.Random.Range(0, columns);
                nt.y = UnityEngine.Random.Range(0, rows);
            }
            _Lgp.Add(nt);
            // Both pieces tween to each other's cell over 0.5 s, and each completion calls
            // ItweenCheckMoves. The grid entries are swapped at once below, so PlayingPieces
            // already holds the final layout while the pieces are still moving.
            iTween.MoveTo(PlayingPieces[gp.x, gp.y].pieceScript.gameObject, iTween.Hash(
                "position", new Vector3(GridPositions.GetVector(nt.x, nt.y).x, GridPositions.GetVector(nt.x, nt.y).y, zPiecePosition), "time", 0.5f, "EaseType", "easeOutBounce",
                "oncomplete", "ItweenCheckMoves", "oncompletetarget", this.gameObject));
            iTween.MoveTo(PlayingPieces[nt.x, nt.y].pieceScript.gameObject, iTween.Hash(
				 "position", new Vector3(GridPositions.GetVector(gp.x, gp.y).x, GridPositions.GetVector(gp.x, gp.y).y, zPiecePosition), "time", 0.5f, "EaseType", "easeOutBounce",
				 "oncomplete", "ItweenCheckMoves", "oncompletetarget", this.gameObject));            
            PlayingPiece _Pp = PlayingPieces[gp.x, gp.y];
            PlayingPieces[gp.x, gp.y] = PlayingPieces[nt.x, nt.y];
            PlayingPieces[nt.x, nt.y] = _Pp;
        }
        _Lgp.Clear();
        // After a shuffle on collectpass levels, CanSetclear_Bool is raised and checkHexapod runs
        // against the new layout.
        if (levelStyle == LevelType.collectpass)
        {
            CanSetclear_Bool = true;
            checkHexapod();
        }
    }
	/// <summary>
	/// Counts tween completions from a shuffle. Each pair starts two tweens, so with maxCount 16
	/// there are 32 completions: the counters reset at the 16th. Each later completion, with
	/// maxCount already 0, resets ITweenmoveCount straight back to 0, and CheckMoves is free to run
	/// again.
	/// </summary>
	private void ItweenCheckMoves()
	{
		ITweenmoveCount++;
		if(ITweenmoveCount >= maxCount){
			ITweenmoveCount = 0;
			maxCount = 0;
		}
	}

	/// <summary>
	/// Replaces the piece at (x, y) with a hexapod once NewPiecePoint has set hexapodIndex. Index 1
	/// uses hexapodPiece; any other nonzero index uses hexapod_two_Piece. The old piece's position,
	/// movepath, movefrom and slide times are read before destroy_Pieces and copied onto the new
	/// object. Clearing hexapodIndex means one request makes one hexapod.
	/// </summary>
	public void CreateHexapod(int x, int y)
	{
		Vector2 v2 = GridPositions.GetVector(x,y);
		if (hexapodIndex == 0) {
			return;
		}
		Vector3 _position = PlayingPieces[x,y].pieceScript.transform.position;
		List<Vector3> _movepath = PlayingPieces[x,y].pieceScript.movepath;
		Vector3 _movefrom = PlayingPieces[x,y].pieceScript.movefrom;
		float starttime = PlayingPieces[x,y].pieceScript.slidestartTime;
		float lasttime = PlayingPieces[x,y].pieceScript.slidelastTime;

			destroy_Pieces(x,y,true);
		if (hexapodIndex == 1) {
			PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.hexapodPiece, _position, Quaternion.identity) as global::UnityEngine.GameObject, PieceColour.hexapodPiece);
		} else {
			PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.hexapod_two_Piece, _position, Quaternion.identity) as global::UnityEngine.GameObject, PieceColour.hexapodPiece);
		}
		PlayingPieces [x, y].pieceScript.currentStrenght = TileType.TodoNormal;
		PlayingPieces [x, y].pieceScript.gameObject.layer = 31;
		
		
		PlayingPieces[x,y].pieceScript.slidestartTime = starttime;
		PlayingPieces[x,y].pieceScript.slidelastTime = lasttime;
		PlayingPieces[x,y].pieceScript.movefrom = _movefrom;
		// _movepath is the same List instance the old piece held, so the new object continues its path
		// rather than starting a new one.
		PlayingPieces [x, y].pieceScript.movepath = _movepath;
		PlayingPieces [x, y].Selected = false;
		PlayingPieces [x, y].Piece.transform.localScale = candyScale;
		hexapodIndex = 0;
	}
	/// <summary>
	/// Spawns a piece into (x, y) only when the cell is playable and empty. The colour is rolled
	/// from 0 to maxPieces - 1, a special kind may be rolled too, and the spawn repeats until it
	/// forms no match on arrival. The method also ends the selection if the active cell is empty
	/// and may call board_false.
	/// </summary>
	private void NewPiecePoint(int x, int y)
	{ 
		// This local hexapodNum hides the field of the same name that IsLevelClear passes to
		// LevelClear.
		int hexapodNum = 0;
		int addTimeRoll = 0;
		int vinesRoll = 0;
		int wenhaoRoll =0;
		int bombRoll =0;
		if (gdesc [x, y] != -1 && PlayingPieces [x, y] == null)
		{

			int _num = UnityEngine.Random.Range (0, 7);
			Vector2 cellPos = GridPositions.GetVector (x, y);
			bool bFlag;
			do {
				hexapodNum = 0;
				addTimeRoll = 0;
				vinesRoll = 0;
				wenhaoRoll = 0;
				bombRoll = 0;
				int colour = UnityEngine.Random.Range (0, maxPieces);
				if (levelStyle == LevelType.collectpass) {
					// The hexapod roll applies when addHexapodRound has reached addHexapodCap, or
					// when the counts line up and hexmoveNum exceeds MoveNum. The local hexapodNum
					// is 0 here, so the middle test equals Hexapod_one + Hexapod_two ==
					// hexapod_oneNum + hexapod_twoNum.
					if (addHexapodRound >= addHexapodCap || (((hexapodNum - (Hexapod_one + Hexapod_two)) == (hexapodNum - (hexapod_oneNum + hexapod_twoNum))) && hexmoveNum > MoveNum)) {
						if (Hexapod_two != 0) {
							// Range(8, 10) gives 8 or 9. With no Hexapod_two left, only 9, the
							// Hexapod_one case, can be chosen.
							hexapodNum = UnityEngine.Random.Range (8, 10);
						} else {
							hexapodNum = 9;
						}
					}
				} else if (levelStyle == LevelType.timepass && reward.state == 0) {
					// Gives one chance in 35 of an add-time piece, only on timepass levels while
					// reward.state is 0. The same test for the value 1 sets the odds for vines (1
					// in 30), bombs (1 in 35) and wenhao pieces (1 in 60).
					addTimeRoll = UnityEngine.Random.Range (0, 35);
				}
				if (ExVines) {
						vinesRoll = UnityEngine.Random.Range (0, 30);
				}
				if (ExBombPieces && reward.state == 0) {
					// Scans for an existing bomb piece and stops at the first one by pushing i and
					// j past their limits. If the scan reaches the last cell without finding one,
					// bombRoll is forced to 1. A board with no bomb piece therefore gets one on the
					// next spawn that no higher-priority kind takes.
					for (int i = 0; i < columns; i++) {
						for (int j = 0; j < rows; j++) {
							if (PlayingPieces [i, j] != null && PlayingPieces [i, j].pieceScript.isBombPiece) {
								bombRoll = UnityEngine.Random.Range (0, 35);
								i = columns;
								j = rows;
							}
							if (i == columns - 1 && j == rows - 1) {
								bombRoll = 1;
							}
						}
					}
				}
				// Indexes openWenhao_arr at loadBoardNum - 1, so loadBoardNum is taken as 1-based.
				if(UnityEngine.PlayerPrefs.GetInt("open_wenhao") == 1 && openWenhao_arr[myglobal.loadBoardNum-1] == 0 && reward.state == 0){ 
					wenhaoRoll = UnityEngine.Random.Range(0,60);
				}
				// The branches run in priority order: hexapod 9, hexapod 8, add-time, vines, bomb,
				// wenhao, then a plain piece. With newPiecesFromTop set, every spawn is plain.
				if (!this.newPiecesFromTop) {
					if (hexapodNum == 9 && Hexapod_one > 0) {
						// A hexapod spawn places a normal piece and only records hexapodIndex.
						// CreateHexapod does the replacement.
						PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.piecesToUseNormal [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
						hexapodIndex = 1;
						Hexapod_one --;
						addHexapodRound = 0;
					} else if (hexapodNum == 8 && Hexapod_two > 0) {
						PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.piecesToUseNormal [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
						hexapodIndex = 2;
						Hexapod_two --;
						addHexapodRound = 0;
					}else if(addTimeRoll == 1){
						PlayingPieces[x,y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.piecesToUseAddTime [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
						PlayingPieces[x,y].pieceScript._color = (PieceColour)colour;
						PlayingPieces[x,y].pieceScript.isAddTime = true;
					} else if (vinesRoll == 1) {
						PlayingPieces[x,y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.VinesPiece, new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject,  PieceColour.Vines);
					}else if (bombRoll == 1) {	
						PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.piecesToUseBombPieces [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
						PlayingPieces[x,y].pieceScript.isBombPiece = true;
						PlayingPieces[x,y].pieceScript._color = (PieceColour)colour;
						// BombMove is drawn from 6 to MoveNum - 1 once MoveNum exceeds 5; for
						// example, MoveNum 10 gives 6 to 9. Otherwise it is drawn from 6 to 8.
						int _bombmove = 6;
						if(MoveNum > 5){
							_bombmove = UnityEngine.Random.Range(6,MoveNum);
						}else{
							_bombmove = UnityEngine.Random.Range(6,9);
						}
						PlayingPieces[x,y].pieceScript.BombMove = _bombmove;
					}else if (wenhaoRoll == 1) {		
						PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (piecesToUseWenhaoPieces[colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
						PlayingPieces[x,y].pieceScript.isWenhao = true;
					} else {
						PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (this.piecesToUseNormal [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
					}
				} else {
					PlayingPieces [x, y] = new PlayingPiece (global::UnityEngine.Object.Instantiate (piecesToUseNormal [colour], new Vector3 (cellPos.x, cellPos.y, this.zPiecePosition), Quaternion.identity) as global::UnityEngine.GameObject, (PieceColour)colour);
				}
				// A spawn that CheckTileMatchX or CheckTileMatchY flags with 2 is destroyed at
				// once and its cell emptied. The loop then rolls again from scratch, special kinds
				// included.
				if (this.CheckTileMatchX (x, y, 2) || this.CheckTileMatchY (x, y, 2)) {
					UnityEngine.Object.DestroyImmediate (PlayingPieces [x, y].Piece);
					PlayingPieces [x, y] = null;
					bFlag = true;
				} else {
					bool sortFlag = false;
					// slideDownSort holds one V2point per cell that received a spawn. A cell
					// already listed has its count raised instead of getting a second entry.
					for(int i =0;i < slideDownSort.Count;i++){
						if(slideDownSort[i].x == x && slideDownSort[i].y == y){
							slideDownSort[i].count++;
							sortFlag = true;
						}
					}
					if(!sortFlag){
						slideDownSort.Add(new V2point(x,y));
					}
					bFlag = false;
				}
			} while(bFlag);
			PlayingPieces [x, y].pieceScript.currentStrenght = TileType.TodoNormal;
			PlayingPieces [x, y].pieceScript.gameObject.layer = 31;
			PlayingPieces [x, y].pieceScript.movepath.Add (PlayingPieces [x, y].pieceScript.gameObject.transform.position);
			PlayingPieces [x, y].Selected = false;
			PlayingPieces [x, y].Piece.transform.localScale =candyScale;
			this.isNewPieces = true;
		}else if (gdesc[x,y] != -1 && PlayingPieces [x, y] != null && PlayingPieces [x, y].pieceScript.currentStrenght != TileType.TodoNormal) 			
		{
		}
		// When the active cell has been left empty, the selection ends and x is set to -1.
		if(ActivePiece.x != -1 && PlayingPieces [ActivePiece.x, ActivePiece.y] == null){
			ActivePiece.x = -1;
		}
		// isNewPieces is true only when this call spawned. So board_false runs only for a call
		// that placed nothing while BombOpen is false, and the flag is then cleared for the next
		// call.
		if(BombOpen == false && isNewPieces == false){
			board_false ();				
		}
		isNewPieces = false;
		
	}					
	/// <summary>
	/// Moves the piece at source (x1, y1) into target (x, y) and returns true if it did. The source
	/// must be on the board and playable. If it is empty, SlideDowny(x1, y1, 1) first fills it from
	/// its own source, so one call can pull a piece down a whole chain of empty cells.
	/// </summary>
	private bool SlideDownOne(int x, int y, int x1 ,int y1)
	{				
		if (x1 >= 0 && y1 >= 0 && x1 < columns && y1 < rows  && gdesc[x1,y1] != -1) 
		{
			if (PlayingPieces[x1, y1] == null) {
				if(SlideDowny(x1,y1,1)){
					if(PlayingPieces[x1, y1] == null){
						return false;
					}
					// A hexapod on a cell whose mapParam is 1 stays where it is.
					if(PlayingPieces[x1,y1].Type == PieceColour.hexapodPiece && mapParam[x1,y1] == 1){
						return false;
					}
					// Each move appends the source cell's position to movepath, so the path lists
					// every cell the piece passes through.
					PlayingPieces[x1,y1].pieceScript.movepath.Add(new Vector3(GridPositions.GetVector(x1,y1).x,GridPositions.GetVector(x1,y1).y,zPiecePosition));
					PlayingPieces[x1, y1].Selected = false;
					PlayingPieces[x, y] = PlayingPieces[x1, y1];
					PlayingPieces[x1, y1] = null;
					return true;
				}return false;
			} else if(PlayingPieces[x1, y1] != null && PlayingPieces[x1, y1].Type != PieceColour.Chomper && !PlayingPieces[x1, y1].pieceScript.isCage && PlayingPieces[x1, y1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[x1, y1].Type))
			{
				if (PlayingPieces[x1, y1].pieceScript.currentStrenght == TileType.TodoNormal
				    ||PlayingPieces[x1, y1].pieceScript.currentStrenght == TileType.Ice
				    || PlayingPieces[x1, y1].pieceScript.currentStrenght == TileType.Ice2
				    ||PlayingPieces[x1, y1].pieceScript.currentStrenght ==TileType.Stone) {	
						if(!PlayingPieces[x1, y1].pieceScript.isReDestroy && !PlayingPieces[x1, y1].pieceScript.isChangeEffectColor){
							if(PlayingPieces[x1,y1].Type == PieceColour.hexapodPiece && mapParam[x1,y1] == 1){
								return false;
							}
							PlayingPieces[x1,y1].pieceScript.movepath.Add(new Vector3(GridPositions.GetVector(x1,y1).x,GridPositions.GetVector(x1,y1).y,zPiecePosition));
					PlayingPieces[x1, y1].Selected = false;
					PlayingPieces[x, y] = PlayingPieces[x1, y1];
					PlayingPieces[x1, y1] = null;
							return true;
						}
				} 
			}
		}return false;
	}	
	/// <summary>
	/// True when (x, y) is a playable cell with no piece, the only state in which SlideDowny acts.
	/// </summary>
	private bool Checkone(int x,int y){
		if(gdesc[x,y] != -1 && PlayingPieces[x,y] == null){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Fills the empty playable cell (x, y) according to movefrom[x, y].type and returns whether it
	/// succeeded; a filled or unplayable cell returns false. Row y - 1 counts as up, so pieces fall
	/// toward higher y. Begin, Stay and the spawn paths return true without a move check.
	/// </summary>
	private bool SlideDowny(int x, int y ,int bflag = 0)
	{
		int x1;
		int y1;
		bool flag = true;
		
		if(Checkone(x,y))
		{
			MoveType slideType = (MoveType)movefrom[x, y].type;
			// When called from SlideDownOne (bflag 1), the up-or-diagonal types try only straight
			// up, so a cell filled on behalf of another cell never pulls diagonally.
			if(bflag == 1){
				if(slideType == MoveType.UpOrrightup||slideType == MoveType.UpOrleftup||slideType == MoveType.UpOrluOrru){
					slideType = MoveType.Up;
				}
			}
			switch (slideType)
				{
				case MoveType.Begin:
					NewPiecePoint (x, y);
					break;
				// If any hexapod is in column x, or either turn flag is set, this cell spawns.
				// Otherwise a coin flip either spawns (setting bturnflag) or pulls from the
				// movefrom cell (setting boneturnflag). Neither flag is cleared here, so after the
				// first choice every later fill of such a cell spawns.
				case MoveType.BeginorAppoint:
					bool _hFlag = false;
					for (int i = 0; i < rows; i++) {						
						if(Board.PlayingPieces[x,i] != null && Board.PlayingPieces[x,i].Type == PieceColour.hexapodPiece){
							_hFlag = true;
						}
					}
					if(_hFlag || bturnflag || boneturnflag){
						NewPiecePoint (x, y);
					}
					else if (UnityEngine.Random.Range(0,2) == 0)
					{
						NewPiecePoint (x, y);
						bturnflag = true;
					} else 
					{
					    x1 = movefrom[x, y].x;
					    y1 = movefrom[x, y].y;			
					    flag = SlideDownOne(x, y, x1, y1);	
						boneturnflag = true;
					}
					break;
				case MoveType.Up:
					x1 = x;                        
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);
					break;
				case MoveType.Rightup:
					x1 = x + 1;
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);
					break;
				case MoveType.Leftup:
					x1 = x - 1;
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);		
					break;
				// Straight up is tried first, and the diagonal only when that fails. UpOrluOrru
				// tries left-up before right-up.
				case MoveType.UpOrrightup:
					x1 = x;                        
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);	
					if(!flag){
						x1 = x + 1;        
						y1 = y - 1;					
						flag = SlideDownOne(x, y, x1, y1);	
					}						
					break;
				case MoveType.UpOrleftup:
					x1 = x;                        
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);	
					if(!flag){
						x1 = x - 1;        
						y1 = y - 1;					
						flag = SlideDownOne(x, y, x1, y1);	
					}				
					
					break;
				case MoveType.UpOrluOrru:
					x1 = x;                        
					y1 = y - 1;					
					flag = SlideDownOne(x, y, x1, y1);	
					if(!flag){
						x1 = x - 1;        
						y1 = y - 1;					
						flag = SlideDownOne(x, y, x1, y1);	
						if(!flag){
							x1 = x + 1;        
							y1 = y - 1;					
							flag = SlideDownOne(x, y, x1, y1);	
						}
					}				
					break;
				// Appoint and Jump both pull from the cell stored in movefrom[x, y], which need
				// not be adjacent.
				case MoveType.Appoint:
					x1 = movefrom[x, y].x;
					y1 = movefrom[x, y].y;			
					flag = SlideDownOne(x, y, x1, y1);
					break;
				case MoveType.Jump:
					x1 = movefrom[x, y].x;
					y1 = movefrom[x, y].y;			
					flag = SlideDownOne(x, y, x1, y1);
					break;
				case MoveType.Stay:
					break;
				}			
			return flag;
		}return false;
	}			
	private int getscore(int x,int y){
		int point = 0;
		if(PlayingPieces [x, y].SpecialPiece == true){
			point += PointsNormal;
		}
		switch (PlayingPieces[x,y].pieceScript.currentStrenght) {
			case TileType.Ice:
			case TileType.Ice2:
			case TileType.Stone:
				point += PointsNormal;
				if(PlayingPieces[x,y].pieceScript.isBombPiece){
                    point += PointChange;
				}
				break;
			case TileType.TodoNormal:
		        point += PointsNormal;
				if(PlayingPieces[x,y].pieceScript.isBombPiece){
                    point += PointChange;
                }
				break;
			case TileType.TodoStrong:
			    point += PointsStrong;
				break;
			case TileType.TodoExtraStrong:
		    	point += PointsExtraStrong;
				break;
			case TileType.TodoSuperStrong:
			    point += PointsSuperStrong;
				break;
		}	
		// The gdesc bonus is also added to ScoresManager here, on top of being part of the
		// returned value.
		switch (gdesc[x, y]) {
			case 6:
			    point += PointIce;       
				ScoresManager.AddPoints(PointIce);
				break;
			case 7:
			    point += PointIce;  
				ScoresManager.AddPoints(PointIce);
				break;
			case 8:
			    point += PointIce;  
				ScoresManager.AddPoints(PointIce);
				break;
		}
		if(PlayingPieces[x,y].Type == PieceColour.Vines){
            point += PointVines;  
		}else if(PlayingPieces[x,y].Type == PieceColour.Cage){
	        point += PointIce;
		}
		return point;
	}
	/// <summary>
	/// Groups selected pieces into matches and records each group's score, count and cells in
	/// scoreList. It then drops any group that contains a piece with backflag 0.
	/// </summary>
	private void checkRemove(){
		int x = 0;//lefttype
		int y = 0;//toptype
		int scoretype = 0;
		int i = 0;
		int j = 0;
		// First pass, row by row: a selected piece takes the label of a selected same-type
		// neighbour to its left or above when CheckTileMatchX or CheckTileMatchY with 1 holds.
		// With neither, it gets a new label. With both, it takes the upper label and every piece
		// holding the left label is relabelled, merging two groups that meet here, such as at the
		// corner of an L.
		for(j = 0;j < rows; j++){
			for(i = 0;i < columns; i++){
				if(PlayingPieces[i,j] != null && PlayingPieces[i,j].Selected){
					x = 0;
					y = 0;
					if(i > 0 && PlayingPieces[i-1,j] != null && PlayingPieces[i-1,j].Selected && PlayingPieces[i-1,j].Type == PlayingPieces[i,j].Type && CheckTileMatchX(i,j,1)){
						x = PlayingPieces[i-1,j].pieceScript.scoreType;
					}
					if(j > 0 && PlayingPieces[i, j-1] != null && PlayingPieces [i, j - 1].Selected && PlayingPieces[i,j-1].Type == PlayingPieces[i,j].Type && CheckTileMatchY(i,j,1)){
						y = PlayingPieces [i , j-1].pieceScript.scoreType;
					}
					if(x==0 && y == 0){
						scoretype ++;
						PlayingPieces[i,j].pieceScript.scoreType = scoretype;
					}else if(x!=0 && y == 0){
						PlayingPieces[i,j].pieceScript.scoreType = x;
					}else if(x==0 && y != 0){
						PlayingPieces[i,j].pieceScript.scoreType = y;
					}else{
						PlayingPieces[i,j].pieceScript.scoreType = y;
						for(int t = 0;t < rows;t++){
							for(int u=0;u<columns;u++){
								if(PlayingPieces[u,t] != null && PlayingPieces[u,t].pieceScript.scoreType == x){
									PlayingPieces[u,t].pieceScript.scoreType = y;
								}
							}
						}
					}
				}
			}
		}
		// Second pass adds each labelled piece to the scorePoint with its label, creating one the
		// first time a label is seen. The first piece in row order becomes its gp, and a piece
		// matching in both directions is recorded through setcrossgp.
		for(j = 0;j < rows;j++){
			for(i = 0;i < columns;i++){
				bool isFlag = false;
				if(PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.scoreType != 0){
					foreach (scorePoint _s in Board.scoreList) {
						if(_s.scoreType == PlayingPieces[i,j].pieceScript.scoreType){
							isFlag = true;
							_s.addscore(getscore(i,j));
							_s.addcount(1);
							_s.addpoint(i,j);
							_s.countNum(i,j);
							if(CheckTileMatchX(i,j,1)&&CheckTileMatchY(i,j,1)){
								_s.setcrossgp(i,j);
							}
						}
					}
					if(!isFlag){
						scorePoint _s = new scorePoint();
						_s.scoreType = PlayingPieces[i,j].pieceScript.scoreType;
						_s.addscore(getscore(i,j));
						_s.addcount(1);
						_s.gp.x = i;_s.gp.y = j;
						_s.xNum++;_s.yNum++;
						_s.addpoint(i,j);
						if(CheckTileMatchX(i,j,1)&&CheckTileMatchY(i,j,1)){
							_s.setcrossgp(i,j);
						}
						_s.countNum(i,j);
						
						
						scoreList.Add(_s);
					}
				}
			}
		}
		// A group with any piece whose backflag is 0 is discarded. Setting j1 to -1 restarts the
		// scan so every cell, including those already checked, has Selected cleared. i1 is stepped
		// back because Remove shifts the later entries down.
		for(int i1=0;i1 < scoreList.Count ;i1++){
			scorePoint _s = scoreList[i1];
			bool _flag = true;
			for(int j1 = 0;j1 < _s.lgp.Count ;j1++){
				if(_flag){
					if(Board.PlayingPieces[_s.lgp[j1].x,_s.lgp[j1].y].pieceScript.backflag == 0){

						j1 = -1;
						_flag = false;
					}
				}else{	
					Board.PlayingPieces[_s.lgp[j1].x,_s.lgp[j1].y].Selected = false;
				}
			}
			if(!_flag){
				Board.scoreList.Remove(_s);
				i1 --;
			}
		}

	}
}
