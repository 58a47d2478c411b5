/*
 * Runs the board's per-frame loop as one part of the Board class. Every frame it pushes score,
 * progress and move counts to the UI and fires the pause, time-out and level-cleared callbacks.
 * The rest of the board work runs only when no tween or count is in flight and the level is still
 * going: it advances the timers, sends a tap to the piece under it, steps the first board's
 * scripted tutorial by remaining moves, and on timed levels shows warning effects and ends the
 * level when time runs out. Every 0.08 s a check pass resolves pending special-piece combinations
 * and line matches, removes selected pieces, and decides whether another clear pass, a game-over
 * check or end-of-level bonus work comes next. Flags such as checking, clear_Bool,
 * CanSetclear_Bool, canCheckGameOver, slideDownFlag and slideDownsta carry that state between
 * frames and between this loop and other Board methods.
 */
using System;
using UnityEngine;
using AF;

public partial class Board : MonoBehaviour {

	/// <summary>
	/// The label and callback work at the top runs on every frame, even while pieces animate or the
	/// level is over. Everything below the maxCount/ITweenmoveCount guard is skipped while anything
	/// is still moving.
	/// </summary>
	void Update() {
		// Set the text values on the gui to what the current values are
		scoreLabelText.text = ScoresManager.CurrentPoints.ToString ();
		// Progress is score over the third target, so the bar reads 1 when that target is reached;
		// for example, 1500 points against a third target of 3000 gives 0.5. The float casts avoid
		// integer division, which would read 0 until the target is met.
		ProgressBarText.sliderValue = ((float)ScoresManager.CurrentPoints) / ((float)targetScore [2]);
		// Timed levels show time instead of moves, so the move label is left untouched for them.
		if (levelStyle != LevelType.timepass) {
			MoveNumLabelText.text = MoveNum.ToString ();
		}

		// Each callback is invoked on every frame its flag stays set, not just once.
		if (GamePaused && GamePausedMethod != null) {
			GamePausedMethod ();
		}
		if (TimeOut && TimedOutMethod != null) {
			TimedOutMethod ();
		}
		if (CleanSlate && LevelClearedMethod != null) {
			LevelClearedMethod ();
		}

		// Stop checking if any candy is still moving
		// update the timer for level 3
		if (maxCount == 0 && ITweenmoveCount <= 0) {
			// dont process board if level is over.
			if (TimeOut || CleanSlate || GamePaused || MoveOut) {
				// Returning here freezes the timers, input and match checks once any end or pause
				// flag is set.
				return;
			}
			// While timeStop is false (combination case 5 below clears it), neither gameTimer nor
			// hintTimer advances, so a timed level loses no time during that period.
			if (timeStop) {
				gameTimer += Time.deltaTime;
				hintTimer += Time.deltaTime;
				if (levelStyle == LevelType.timepass) {
					// This is the fraction of time left. With levelTime 60 and gameTimer 15 it is
					// 0.75. It goes negative once gameTimer passes levelTime, and the end check
					// below tests for <= 0.
					remainingTimeScaled = (levelTime - gameTimer) / levelTime;
					// The label never shows a negative count. The int cast truncates, so 9.7
					// seconds left displays as 9.
					if (levelTime - gameTimer > 0) {
						TimeLabel2.text = ((int)(levelTime - gameTimer)).ToString ();
					}
				}
			}
			// Both timers run whenever the board is idle, regardless of timeStop. checkTimer paces
			// the 0.08 s check pass, and checkMovesTimer paces the 2 s available-moves check.
			checkMovesTimer += Time.deltaTime;
			checkTimer += Time.deltaTime;
			// tap is reset every frame, so a tap from an earlier frame never carries over when
			// there is no touch.
			tap = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
				// Only the first touch is read; other fingers are ignored.
				tap = (touch.tapCount > 0) ? true : false;
				if (tap) {
					tapPosition = touch.position;
					// The world point is multiplied by -1 before the grid lookup, so GridPositions
					// works on the negated coordinates. The z passed in is the camera's own z.
					Vector3 v3 = Camera.main.ScreenToWorldPoint (new Vector3 (tapPosition.x, tapPosition.y, Camera.main.transform.position.z)) * (-1);		
					GridPoint gridPosition = GridPositions.GetGridPosition (new Vector2 (v3.x, v3.y));
					// An x of -1 means the tap fell outside the grid. Empty cells are also
					// skipped.
					if (gridPosition.x != -1 && PlayingPieces [gridPosition.x, gridPosition.y] != null) {
						PlayingPieces [gridPosition.x, gridPosition.y].pieceScript.Clicked ();
					}

				}
			}

			// The tutorial runs only on board 1 until teach_Over is set. Each step keys on the
			// remaining move count, from 6 down to 3, and repeats on every idle frame while
			// MoveNum holds that value. It waits for every slide to end, so the cells it touches
			// hold pieces.
			if(teach_Over == false && myglobal.loadBoardNum == 1 && slideDownFlag == 0){
				// With 6 moves left, every piece gets dragflag true, and only (4,4) and (5,4) are
				// left with dragflag false.
				if(MoveNum == 6){
					for( int i = 0; i < columns; i++){
						for(int j = 0; j < rows; j++){
							if(PlayingPieces[ i, j ] != null ){
								PlayingPieces[ i, j ].pieceScript.dragflag = true;
							}
						}
					}
					PlayingPieces[4, 4].pieceScript.dragflag = false;
					PlayingPieces[5, 4].pieceScript.dragflag = false;
				}

				if(MoveNum == 5){
					// With 5 moves left, these four tiles are put back at the normal zTilePosition
					// depth.
					grid [5, 5].Tile.transform.localPosition = new Vector3 (grid [5, 5].Tile.transform.localPosition.x, grid [5, 5].Tile.transform.localPosition.y, zTilePosition);
					grid [5, 4].Tile.transform.localPosition = new Vector3 (grid [5, 4].Tile.transform.localPosition.x, grid [5, 4].Tile.transform.localPosition.y, zTilePosition);
					grid [5, 3].Tile.transform.localPosition = new Vector3 (grid [5, 3].Tile.transform.localPosition.x, grid [5, 3].Tile.transform.localPosition.y, zTilePosition);
					grid [4, 4].Tile.transform.localPosition = new Vector3 (grid [4, 4].Tile.transform.localPosition.x, grid [4, 4].Tile.transform.localPosition.y, zTilePosition);

					body1.transform.localScale = new Vector3 (2.28f, 2.62f, 1);
					// The one flag makes body1's tween start only on the first frame of this step.
					// iTween.Stop first cancels any tween still running on body1.
					if(one == true){
						iTween.Stop(body1, false);
						float linex = 0;
						float liney = 0;
						// When the UI factor is above 1, the target shifts by 0.5 on both axes;
						// for example, x -1.2 becomes -1.7 and y -40 becomes -39.5.
						if(myglobal.mUIFactorOriginal > 1){
							linex = 0.5f;
							liney = 0.5f;
						}
						// When the move finishes, iTween calls rotatin on this gameObject.
						GSTweenExtends.MoveTo(body1, new object[]{"position",new Vector3(-1.2f - linex,-40f + liney,-13f),"time",0.5f,"oncomplete","rotatin","oncompletetarget",gameObject});
					}
					// (4,4) is rebuilt as a normal piece of the same colour. Its type index picks
					// the prefab from piecesToUseNormal and is cast back to PieceColour, so every
					// type must be a valid index into that array. Unlike the tween, this rebuild
					// is not guarded by one, so it repeats on every idle frame while MoveNum stays
					// 5.
					int piece_type = (int)PlayingPieces[4,4].Type;
					Destroy(PlayingPieces[4,4].Piece);
					PlayingPieces[4,4].Piece = null;
					PlayingPieces[4,4] = null;
					
					// Instantiate places the piece at the tile's local x and y with depth
					// zPiecePosition, as a world position, because no parent is set here.
					PlayingPieces[4,4] = new PlayingPiece(
						Instantiate(piecesToUseNormal[piece_type], new Vector3(grid[4,4].Tile.transform.localPosition.x,grid[4,4].Tile.transform.localPosition.y,zPiecePosition), Quaternion.identity),
						(PieceColour)piece_type
						);
					// Strength, selection, scale and backflag are reset, so the replacement enters
					// the board as an ordinary unselected piece at candyScale.
					PlayingPieces[4,4].pieceScript.currentStrenght = TileType.TodoNormal;
					PlayingPieces[4,4].Selected = false;
					
					PlayingPieces[4,4].Piece.transform.localScale = candyScale;
					PlayingPieces[4,4].pieceScript.backflag = BackFlag.ok;
					
					// All pieces then get dragflag true, and only (2,0) and (2,1) are set back to
					// false for this step.
					for( int i = 0; i < columns; i++){
						for(int j = 0; j < rows; j++){
							if(PlayingPieces[ i, j ] != null ){
								PlayingPieces[ i, j ].pieceScript.dragflag = true;
							}
						}
					}
					PlayingPieces[2, 0].pieceScript.backflag = BackFlag.ok;
					PlayingPieces[2, 1].pieceScript.backflag = BackFlag.ok;
					PlayingPieces[2, 0].pieceScript.dragflag = false;
					PlayingPieces[2, 1].pieceScript.dragflag = false;
					
					// Four pieces are moved to z -4.5 and their tiles to -2.3, which sets them
					// apart in depth from the rest of the board until the next step restores the
					// tiles.
					PlayingPieces[2, 1].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[2, 1].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[2, 1].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[2, 0].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[2, 0].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[2, 0].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					
					PlayingPieces[3,0].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[3, 0].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[3, 0].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[4,0].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[4, 0].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[4, 0].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					
					grid[2, 1].Tile.transform.localPosition = new Vector3 (grid [2, 1].Tile.transform.localPosition.x, grid [2, 1].Tile.transform.localPosition.y, -2.3f);
					grid[2, 0].Tile.transform.localPosition = new Vector3 (grid [2, 0].Tile.transform.localPosition.x, grid [2, 0].Tile.transform.localPosition.y, -2.3f);
					grid[3, 0].Tile.transform.localPosition = new Vector3 (grid [3, 0].Tile.transform.localPosition.x, grid [3, 0].Tile.transform.localPosition.y, -2.3f);
					grid[4, 0].Tile.transform.localPosition = new Vector3 (grid [4, 0].Tile.transform.localPosition.x, grid [4, 0].Tile.transform.localPosition.y, -2.3f);
					
					// Clearing one makes later frames of this step skip the tween.
					one = false;
				}
				
				
				// With 4 moves left, the same pattern repeats: the step-5 tiles return to
				// zTilePosition, body1 moves once under the two flag and calls rotatin_two, (2,1)
				// is rebuilt as a normal piece, and (3,4) and (3,5) become the only pieces with
				// dragflag false.
				if(MoveNum == 4){
					grid[2, 1].Tile.transform.localPosition = new Vector3 (grid [2, 1].Tile.transform.localPosition.x, grid [2, 1].Tile.transform.localPosition.y, zTilePosition);
					grid[2, 0].Tile.transform.localPosition = new Vector3 (grid [2, 0].Tile.transform.localPosition.x, grid [2, 0].Tile.transform.localPosition.y, zTilePosition);
					grid[3, 0].Tile.transform.localPosition = new Vector3 (grid [3, 0].Tile.transform.localPosition.x, grid [3, 0].Tile.transform.localPosition.y, zTilePosition);
					grid[4, 0].Tile.transform.localPosition = new Vector3 (grid [4, 0].Tile.transform.localPosition.x, grid [4, 0].Tile.transform.localPosition.y, zTilePosition);
					
					body1.transform.localScale = new Vector3 (2.28f, 2.62f, 1);
					if(two == true){
						iTween.Stop(body1, false);
						float linex = 0;
						float liney = 0;
						// With a UI factor above 1, the target y drops by 1.5, from -47.6 to
						// -49.1.
						if(myglobal.mUIFactorOriginal > 1){
							linex = 0.5f;
							liney = 1.5f;
						}
						GSTweenExtends.MoveTo(body1, new object[]{"position",new Vector3(1.5f,-47.6f - liney,-13f),"time",0.5f,"oncomplete","rotatin_two","oncompletetarget",gameObject});
					}
					int piece_type = (int)PlayingPieces[2,1].Type;
					Destroy(PlayingPieces[2,1].Piece);
					PlayingPieces[2,1].Piece = null;
					PlayingPieces[2,1] = null;
					
					PlayingPieces[2,1] = new PlayingPiece(
						Instantiate(piecesToUseNormal[piece_type], new Vector3(grid[2,1].Tile.transform.localPosition.x,grid[2,1].Tile.transform.localPosition.y,zPiecePosition), Quaternion.identity),
						(PieceColour)piece_type
						);
					PlayingPieces[2,1].pieceScript.currentStrenght = TileType.TodoNormal;
					PlayingPieces[2,1].Selected = false;
					
					PlayingPieces[2,1].Piece.transform.localScale = candyScale;
					PlayingPieces[2,1].pieceScript.backflag = BackFlag.ok;
					
					for( int i = 0; i < columns; i++){
						for(int j = 0; j < rows; j++){
							if(PlayingPieces[ i, j ] != null ){
								PlayingPieces[ i, j ].pieceScript.dragflag = true;
							}
						}
					}
					
					PlayingPieces[3, 4].pieceScript.backflag = BackFlag.ok;
					PlayingPieces[3, 5].pieceScript.backflag = BackFlag.ok;
					PlayingPieces[3, 4].pieceScript.dragflag = false;
					PlayingPieces[3, 5].pieceScript.dragflag = false;
					
					// (2,5), (4,5) and (5,5) share the -4.5 depth and -2.3 tiles with the two free
					// pieces, but they keep dragflag true.
					PlayingPieces[3,4].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[3, 4].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[3, 4].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[2,5].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[2, 5].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[2, 5].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[3,5].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[3, 5].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[3, 5].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[4,5].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[4, 5].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[4, 5].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					PlayingPieces[5,5].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[5, 5].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[5, 5].pieceScript.gameObject.transform.localPosition.y,-4.5f);
					
					grid[3, 4].Tile.transform.localPosition = new Vector3 (grid [3, 4].Tile.transform.localPosition.x, grid [3, 4].Tile.transform.localPosition.y, -2.3f);
					grid[2, 5].Tile.transform.localPosition = new Vector3 (grid [2, 5].Tile.transform.localPosition.x, grid [2, 5].Tile.transform.localPosition.y, -2.3f);
					grid[3, 5].Tile.transform.localPosition = new Vector3 (grid [3, 5].Tile.transform.localPosition.x, grid [3, 5].Tile.transform.localPosition.y, -2.3f);
					grid[4, 5].Tile.transform.localPosition = new Vector3 (grid [4, 5].Tile.transform.localPosition.x, grid [4, 5].Tile.transform.localPosition.y, -2.3f);
					grid[5, 5].Tile.transform.localPosition = new Vector3 (grid [5, 5].Tile.transform.localPosition.x, grid [5, 5].Tile.transform.localPosition.y, -2.3f);
					
					two = false;
				}

				// With 3 moves left, the tutorial ends: the tiles return to zTilePosition, body1
				// slides to x 20, the buttons and their colliders are enabled, and teach_Over
				// stops these blocks from running again.
				if(MoveNum == 3){
					grid[3, 4].Tile.transform.localPosition = new Vector3 (grid [3, 4].Tile.transform.localPosition.x, grid [3, 4].Tile.transform.localPosition.y, zTilePosition);
					grid[2, 5].Tile.transform.localPosition = new Vector3 (grid [2, 5].Tile.transform.localPosition.x, grid [2, 5].Tile.transform.localPosition.y, zTilePosition);
					grid[3, 5].Tile.transform.localPosition = new Vector3 (grid [3, 5].Tile.transform.localPosition.x, grid [3, 5].Tile.transform.localPosition.y, zTilePosition);
					grid[4, 5].Tile.transform.localPosition = new Vector3 (grid [4, 5].Tile.transform.localPosition.x, grid [4, 5].Tile.transform.localPosition.y, zTilePosition);
					grid[5, 5].Tile.transform.localPosition = new Vector3 (grid [5, 5].Tile.transform.localPosition.x, grid [5, 5].Tile.transform.localPosition.y, zTilePosition);

					GSTweenExtends.MoveTo(body1, new object[]{"position",new Vector3(20f,-47.6f,-13f),"time",0.5f});
					UIController_Game.button_set_true();
					teach_bg.SetActive(false);
					teach_Over = true;
					UIController_Game.BrushButton.GetComponent<Collider>().enabled = true;
					UIController_Game.BombButton.GetComponent<Collider>().enabled = true;
					UIController_Game.EcChangeButton.GetComponent<Collider>().enabled = true;
					// stop_Click runs only when stop_Bool is false; when it is already true,
					// nothing happens.
					if(gameController1.stop_Bool){
					}else{
						gameController1.stop_Click();
					}
				}
			}

			// With less than 10 seconds left, a warning step fires each time the remaining time
			// drops below time_sound, and time_sound then drops by 0.6. For example, starting from
			// 10, steps fire below 10, then below 9.4, then below 8.8.
			if (levelStyle == LevelType.timepass) {
				if (remainingTimeScaled != 0 && levelTime - gameTimer < 10) {
					if (levelTime - gameTimer < time_sound && TimeOver == false) {
						time_sound = time_sound - 0.6f;
						// Each side effect is created only when it is missing, so it exists once
						// until it is destroyed. The sound plays only when the left one is
						// created.
						if (L_timeline == null) {
							//Bottom_Left
							GameObject tempG = GameObject.Find ("Bottom_Left");
							L_timeline = Instantiate (timeline2) as GameObject;
							L_timeline.transform.parent = MainPanel;
							// The effect takes its anchor's local x, with a fixed y, depth, scale
							// and rotation. The right copy below differs only by a 180-degree y
							// rotation, which mirrors it.
							L_timeline.transform.localPosition = new Vector3 (tempG.transform.localPosition.x, -419f, -30);
							L_timeline.transform.localScale = new Vector3 (247.3421f, 247.3421f, 247.3421f);
							L_timeline.transform.eulerAngles = new Vector3 (270, 0, 0);
							GameObject soundTime = GameObject.Find ("sound_Time");
							soundTime.GetComponent<AudioSource> ().Play ();
						}
						if (R_timeline == null) {
							//ScorePanel
							GameObject tempG = GameObject.Find ("ScorePanel");
							R_timeline = Instantiate (timeline2) as GameObject;
							R_timeline.transform.parent = MainPanel;
							R_timeline.transform.localPosition = new Vector3 (tempG.transform.localPosition.x, -419f, -30);
							R_timeline.transform.localScale = new Vector3 (247.3421f, 247.3421f, 247.3421f);
							R_timeline.transform.eulerAngles = new Vector3 (270, 180, 0);
						}
					}
				} else if (remainingTimeScaled != 0 && levelTime - gameTimer >= 10) {
					if (R_timeline != null) {
						Destroy (R_timeline);
						R_timeline = null;
					}
					if (L_timeline != null) {
						Destroy (L_timeline);
						L_timeline = null;
					}
				}
				
				// The timed level ends only when time is up, no open effect or slide is pending
				// and destroyed is clear, so a cascade in progress finishes first.
				if (levelStyle == LevelType.timepass && remainingTimeScaled <= 0 && openEffectNum == 0 && slideDownFlag == 0 && !destroyed) {
					//level 3 out of time and all effects are complete so for sure this is the end of level
					if (TimeOver == false && openEffectNum == 0) {

						if (R_timeline != null) {
							Destroy (R_timeline);
							R_timeline = null;
						}
						if (L_timeline != null) {
							Destroy (L_timeline);
							L_timeline = null;
						}
						
						win = true;
						MoveNum = 0;
						TimeOver = true;
						addMoveNumOver = true;
						addMoveNumOver2 = true;
						
						// If the reward can be granted on this board size, the reward flow starts
						// with the zeroed move count. Otherwise noSptyNormalState is set to 1.
						if( reward.getCanReWard(columns,rows) ){
							reward.MoveNumber = MoveNum;
							reward.ShowReward();
						}else{
							noSptyNormalState = 1;
						}
					}
					// Once noSptyNormalState is 1 or more, ShowBrushButton runs on every frame
					// that reaches here, not only the first.
					if(noSptyNormalState >= 1){
						ShowBrushButton();
					}
				}
			}
			
			
			if (levelStyle == LevelType.timepass) {
				timeBarMeshUISlider.sliderValue = remainingTimeScaled;
			}
			// Show the active piece
			if (ActivePiece.x != -1) {
				// The active cell's grid position is converted to world x and y, and the marker is
				// placed at zActiveEffectPosition. An x of -1 means no piece is active, and
				// emission is turned off.
				_Ap = GridPositions.GetVector (ActivePiece.x, ActivePiece.y);
				activeMarker.transform.position = new Vector3 (_Ap.x, _Ap.y, zActiveEffectPosition);
				activeMarker.emit = true;
			} else {
				activeMarker.emit = false;
			}
			
			// Check if the pieces are still moving
			if (started && !checking && checkTimer >= 0.08f && !CleanSlate) {
				checking = true;
				checkTimer = 0;
				_MovingPieces = false;

				if(levelStyle == LevelType.collectpass)
					checkHexapod();
				
				// The scan stops at the first moving piece: setting _j to rows and breaking exits
				// both loops.
				for (int _j = 0; _j < rows; _j++){
					for (int _i = 0; _i < columns; _i++) {
						if (PlayingPieces [_i, _j] != null && PlayingPieces [_i, _j].Piece != null && PlayingPieces [_i, _j].Moving) {
							_MovingPieces = true;
							_j = rows;
							break;
						}
					}
				}

				// The empty branch skips the moves check right after a destruction when no effect
				// is open. Otherwise CheckMoves runs at most every 2 s, and only when nothing
				// moves or slides, no effect is open, the reward flow is idle and no tool is open.
				if(destroyed == true && _MovingPieces == false && openEffect == false){
				} else if(_MovingPieces == false && checkMovesTimer > 2 && slideDownFlag == 0 && openEffectNum == 0 && destroyed == false && reward.state == 0&&gameController1.openTool == false){
					checkMovesTimer = 0;
					CheckMoves ();
				}

				if (maxCount == 0) {
					//dont allow to move candies while checking for further moves.
					PlayerCanMove = false;
					
					bool bV = false;
					
					// A pending combination is resolved first, using the two cells effect_one and
					// effect_two. In most cases, the cell that is neither a hexapod nor
					// colour-typed supplies the colour, and the other cell is where the effect
					// starts. Every case adds 1 to clearCnt, which later picks the praise sound.
					if(specialEffect.getEffect()!=0){
						int int_special = 0;
						switch (specialEffect.getEffect()) {
						// Case 1 resets the ordinary cell's spcl_type before passing it, so
						// effectColor always receives spTypeNormal's value. The other cell is
						// marked isColor and runs in mode 0.
						case 1: 
							clearCnt++;
							if( PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type!=spclType.spTypecolor){
								PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type = spclType.spTypeNormal;
								PlayingPieces [effect_two_x, effect_two_y].pieceScript.isColor = true;
								effectColor (effect_two_x, effect_two_y, (int)PlayingPieces [effect_one_x, effect_one_y].Type, (int)PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type,0);
							}else{
								PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type = spclType.spTypeNormal;
								PlayingPieces [effect_one_x, effect_one_y].pieceScript.isColor = true;
								effectColor (effect_one_x, effect_one_y, (int)PlayingPieces [effect_two_x, effect_two_y].Type, (int)PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type,0);
							}
							break;
						// Cases 2 and 3 keep the special type and run in mode 1. They set
						// DoubleColor, which skips the line-match scan below while it stays true.
						case 2:
						case 3:
							clearCnt++;
							if(PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type != spclType.spTypecolor ){
								effectColor (effect_two_x, effect_two_y, (int)PlayingPieces [effect_one_x, effect_one_y].Type, (int)PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type,1);
							}else{
								effectColor (effect_one_x, effect_one_y, (int)PlayingPieces [effect_two_x, effect_two_y].Type, (int)PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type,1);
							}
							DoubleColor=true;
							break;
						// Case 4 keeps the ordinary cell's special type and runs effectColor in
						// mode 0.
						case 4: 
							clearCnt++;
							if(PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type != spclType.spTypecolor ){
								effectColor (effect_two_x, effect_two_y, (int)PlayingPieces [effect_one_x, effect_one_y].Type, (int)PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type,0);
							}else{
								effectColor (effect_one_x, effect_one_y, (int)PlayingPieces [effect_two_x, effect_two_y].Type, (int)PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type,0);
							}
							break;
						// Case 5 acts only when cell one is neither a hexapod nor Special. It
						// stops the clocks, grows EnlargeBoard2 at cell one to 8.4 over 0.8 s and
						// then calls showEnlargeX with {x, y, colour}. It also resets cell two to
						// normal and runs effectWrapped on cell one with range 3.
						case 5:
							clearCnt++;
							if(PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.Special){
								timeStop = false;
								GameObject temp = Instantiate(EnlargeBoard2) as GameObject;
								temp.transform.localPosition = new Vector3(PlayingPieces[effect_one_x, effect_one_y].pieceScript.gameObject.transform.localPosition.x,PlayingPieces[effect_one_x, effect_one_y].pieceScript.gameObject.transform.localPosition.y,-5f);
								temp.GetComponent<showEnlarge>().changeColor_LR((int)PlayingPieces [effect_one_x, effect_one_y].Type);
								int[] Arr = {effect_one_x,effect_one_y,(int)PlayingPieces [effect_one_x, effect_one_y].Type};
								myglobal.GLlogError("effect_one_x, effect_one_y");
								GSTweenExtends.ScaleTo(temp,new object[]{"scale",new Vector3(8.4f,8.4f,0),"time",0.8f,"oncomplete","showEnlargeX","oncompleteparams",Arr,"oncompletetarget",gameObject});
								PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type = spclType.spTypeNormal;
								effectWrapped(effect_one_x,effect_one_y,3,false);
							}
							break;
						case 6:
							clearCnt++;
							//wrapped+wrapped or wrapped+color
							if(PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.Special){
								PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type = spclType.spTypeNormal;
								effectWrapped(effect_one_x,effect_one_y,5,true);
							}else{
								PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type = spclType.spTypeNormal;
								effectWrapped(effect_two_x,effect_two_y,5,true);								
							}
							break;
						case 7:
							clearCnt++;
							//striped+wrapped or wrapped+striped
							if(PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.hexapodPiece && PlayingPieces [effect_one_x, effect_one_y].Type != PieceColour.Special){
								if (PlayingPieces [effect_two_x, effect_two_y] != null) {
									int_special = (int)PlayingPieces [effect_one_x, effect_one_y].Type;
									PlayingPieces [effect_two_x, effect_two_y].pieceScript.spcl_type = spclType.spTypeNormal;
								}
								effectXstriped (effect_one_x, effect_one_y, int_special,true);
								effectYstriped (effect_one_x, effect_one_y, int_special,true);
							}else{
								if (PlayingPieces [effect_one_x, effect_one_y] != null) {
									int_special = (int)PlayingPieces [effect_two_x, effect_two_y].Type;
									PlayingPieces [effect_one_x, effect_one_y].pieceScript.spcl_type = spclType.spTypeNormal;
								}
								effectXstriped (effect_two_x, effect_two_y, int_special,true);
								effectYstriped (effect_two_x, effect_two_y, int_special,true);
							}		
							break;
						case 8: 
							clearCnt++;
							// Case 8 uses cell one alone in mode 2, and passes its state rather
							// than its spcl_type.
							effectColor(effect_one_x,effect_one_y,(int)PlayingPieces [effect_one_x, effect_one_y].Type,(int)PlayingPieces [effect_one_x, effect_one_y].pieceScript.state,2);
							break;
						default:
							break;
						}
						
						// The type is reset after every case, including values that fall to
						// default.
						specialEffect.type = 0;
						effectOver = true;
					}
					if (DoubleColor==false){
						// Every cell is tested for both horizontal and vertical runs, and bV
						// records whether any match exists. Both checks run separately for every
						// cell, so neither is skipped after a match is found.
						for (int boardHeight = 0; boardHeight < rows; boardHeight++) {
							for (int boardLength = 0; boardLength < columns; boardLength++) {
								bool bH = false;
								bool bW = false;
								bH = CheckTileMatchX (boardLength, boardHeight, 0);
								bW = CheckTileMatchY (boardLength, boardHeight, 0);

								if (bH || bW) {
									bV = true;
								}
							}
						}
					}						
					// Matches go to showScore. Only when none remain and clear_Bool is set does
					// the settle phase run: leftover colour and wrapped pieces fire, the king
					// effect runs, praise plays, chompers and bombs act, and a game-over check is
					// armed.
					if (bV) {
						showScore ();
					} else if(clear_Bool){
						for (int i = 0; i < columns; i++) {
							for (int j = 0; j < rows; j++) {
								if(PlayingPieces [i, j] != null && PlayingPieces [i, j].pieceScript.isColor  == true){
									// Integer Random.Range excludes its upper bound, so randType
									// runs from 0 to maxPieces-1.
									int randType = UnityEngine.Random.Range(0, maxPieces);
									PlayingPieces [i, j].pieceScript.isColor  = false;
									effectColor(i,j,randType,(int)PlayingPieces [i, j].pieceScript.state,0);
									// CanSetclear_Bool records that another clear pass is needed.
									// It becomes clear_Bool once effects and slides finish.
									CanSetclear_Bool = true;
								}
								if(PlayingPieces [i, j] != null && PlayingPieces [i, j].pieceScript.isWrapped  == true){
									effectWrapped(i,j,PlayingPieces [i, j].pieceScript.isWrapped_range,false);
									myglobal.GLlogError("PlayerCanMove = " + PlayerCanMove);
									CanSetclear_Bool = true;
								}
							}
						}
						if (KingEffect == true) {
							isking_tool = true;
							king_Effect ();
						
							CanSetclear_Bool = true;
						}
						// Praise plays only when nothing fired in this settle pass. The thresholds
						// are tested from the highest down: 6 or more plays godlike, 5 perfect, 4
						// great and 3 good. For example, clearCnt 5 plays only perfect. clearCnt
						// is then reset to 0 even when it was below 3.
						if(CanSetclear_Bool == false){
							if(clearCnt >= 6){
								// Sound objects are found by name and used without a null check,
								// so they must exist in the scene.
								GameObject tempG = GameObject.Find("sound_godlike");
								tempG.GetComponent<AudioSource>().Play ();
								if(levelStyle != LevelType.timepass){
									// Labels are parented to MainPanel and given an up_y of 50 on
									// sweet. Timed levels get the sound only.
									GameObject Godlike_Label = Instantiate(Godlike2) as GameObject;
									Godlike_Label.transform.parent = MainPanel;
									Godlike_Label.transform.localPosition = new Vector3(70,38.9f,-109);
									Godlike_Label.transform.localScale = new Vector3(320,84.8f,1);
									Godlike_Label.GetComponent<sweet>().up_y = 50;
								}

							}else if(clearCnt >= 5){
								GameObject tempG = GameObject.Find("sound_perfect");
								tempG.GetComponent<AudioSource>().Play();
								if(levelStyle != LevelType.timepass){
									GameObject Perfect_Label = Instantiate(Perfect2) as GameObject;
									Perfect_Label.transform.parent = MainPanel;
									Perfect_Label.transform.localPosition = new Vector3(70,40.7f,-109);
									Perfect_Label.transform.localScale = new Vector3(320,84.8f,1);
									Perfect_Label.GetComponent<sweet>().up_y = 50;
								}

							}else if(clearCnt >= 4){
								GameObject tempG = GameObject.Find("sound_great");
								tempG.GetComponent<AudioSource>().Play ();
								if(levelStyle != LevelType.timepass){
									GameObject Great_Label = Instantiate(Great2) as GameObject;
									Great_Label.transform.parent = MainPanel;
									Great_Label.transform.localPosition = new Vector3(70,58.4f,-109);
									Great_Label.transform.localScale = new Vector3(320,84.8f,1);
									Great_Label.GetComponent<sweet>().up_y = 50;
								}

							}else if(clearCnt >= 3){
								GameObject tempG = GameObject.Find("sound_good");
								tempG.GetComponent<AudioSource>().Play ();
								if(levelStyle != LevelType.timepass){
									GameObject Good_Label = Instantiate(Good2) as GameObject;
									Good_Label.transform.parent = MainPanel;
									Good_Label.transform.localPosition = new Vector3(70,59.2f,-109);
									Good_Label.transform.localScale = new Vector3(320,84.8f,1);
									Good_Label.GetComponent<sweet>().up_y = 50;
								}

							}
							clearCnt = 0;
						}
												
						// Chomper and bomb handling runs once per move value, because
						// Chomper_moveNum remembers the MoveNum it last ran for.
						if(Chomper_moveNum != MoveNum){
							int num_huanghua = 0;
							for(int i = 0; i < columns; i++){
								for(int j = 0; j < rows; j++){
									if( PlayingPieces[ i, j ] !=null && PlayingPieces [i, j].Type == PieceColour.Chomper) {
										num_huanghua++;
									}
								}
							}
							
							// If the chomper count has not changed, chompers swallow. For example,
							// 3 before and 3 now triggers SwallowPieces, while 3 before and 2 now
							// only stores 2.
							if(num_huanghua - Chomper_num == 0){
								OnTouchPiece.chomperTime = true;
								SwallowPieces ();
							}else{
								Chomper_num = num_huanghua;
							}
							Chomper_moveNum = MoveNum;

							int[] boombArr = checkBombPieces ();
							// A first value of 10 or less is treated as a bomb at (boombArr[0],
							// boombArr[1]), and larger values skip it. The bomb gets an effect at
							// z -20 under GameTransform before startBombPieces runs.
							if(boombArr[0] <= 10){

								checkIsBomb = true;
								GameObject Boom = Instantiate(BombCandyEffect2) as GameObject;
								Transform bombTransform = PlayingPieces[boombArr[0],boombArr[1]].pieceScript.transform;
								Boom.transform.parent = GameTransform;
								Boom.transform.localPosition = new Vector3(bombTransform.localPosition.x,bombTransform.localPosition.y,-20);
								startBombPieces(boombArr);
							}
						}
						if(levelStyle != LevelType.timepass){
							// On collect levels, a pending hexapod check uses up this pass instead
							// of arming game over. Timed levels never arm it here.
							if(levelStyle == LevelType.collectpass && ischeckHex == true){
								ischeckHex = false;
							}else{
								canCheckGameOver = true;
							}
						}
						clear_Bool = false;
					}
				}

				// Every selected piece is removed here. It spawns the destroy effect, can affect
				// neighbouring obstacles, scores, takes its tile strength, plays the chain sound,
				// and may leave a new special piece behind.
				int hasSpecial = 0;
				for (int _j = 0; _j < rows; _j++) {
					for (int _i = 0; _i < columns; _i++) {
						if(PlayingPieces[_i, _j] != null && PlayingPieces[_i, _j].Selected && PlayingPieces[_i, _j].Piece !=null ) {
							if (PlayingPieces[_i, _j].SpecialPiece) {
								hasSpecial++;
							}
							PieceDestroyEffect (PlayingPieces [_i, _j].pieceScript.transform.position);
							_CurrentPosition = GridPositions.GetVector (_i, _j);
							
							// The state is saved first because check_SpclType can change the cell,
							// as the null check after it allows.
							spclSta stateSave = PlayingPieces[_i, _j].pieceScript.state;
							// Caged pieces and hexapods do not trigger the neighbouring obstacle
							// checks.
							if( PlayingPieces[_i, _j].pieceScript.isCage == false && PlayingPieces[_i, _j].Type != PieceColour.hexapodPiece ){
								isShale (_i, _j);
								isVines (_i, _j);
								isSwallow (_i, _j);
								isCream (_i, _j);
							}

							int tempEnumInt = (int)PlayingPieces[_i, _j].Type;

							// wasSpecial records whether the piece carried a special type before
							// check_SpclType runs; checkgdesc is skipped for such pieces.
							bool wasSpecial=false;
							if(PlayingPieces[_i, _j].pieceScript.spcl_type!=spclType.spTypeNormal){		//特殊candy和色球有冲突
								wasSpecial=true;
							}

							check_SpclType(_i,_j);

							if(PlayingPieces[_i, _j] != null){
								// The strength is read from gdesc after check_SpclType, which is
								// why the cell is checked for null again.
								PlayingPieces [_i, _j].pieceScript.currentStrenght = (TileType)gdesc [_i, _j];
							}
							checkScore (_i, _j, true, true, false);
							if(wasSpecial==false){
							checkgdesc (_i, _j, false);
							}
							// The chain sounds are named sound_des1 to sound_des12, and a clearCnt
							// outside 1 to 12 plays nothing.
							if(count_bool&&clearCnt>0&&clearCnt<13){
								GameObject tempG = GameObject.Find("sound_des"+clearCnt);
								tempG.GetComponent<AudioSource>().Play ();
							}
							

							// A special piece leaves a new one of the same colour. Stripe
							// direction flips, so an X-striped state becomes Y-striped and the
							// reverse, while other states pass through unchanged.
							if (stateSave != spclSta.spStaNormal && stateSave != spclSta.spStaswapped) {
								if (stateSave == spclSta.spStaXstriped) {
									stateSave = spclSta.spStaYstriped;
								} else if (stateSave == spclSta.spStaYstriped) {
									stateSave = spclSta.spStaXstriped;
								}
								NewSpecialPieces (_i, _j, stateSave, tempEnumInt);
							}
							// slideDownFlag goes up by one for each removed piece. The clear-pass,
							// game-over and timed-end checks wait for it to be 0.
							destroyed = true;
							slideDownFlag++;
						}
					}
				}


				// Input is re-enabled at the end of every pass, whether or not anything matched.
				PlayerCanMove = true;
				
			}
			// Once checks are done, allow input
			if (checking) {
				// checking is reset in the same frame, so it only marks that a pass just ran.
				checking = false;

				for (int _j = 0; _j < rows; _j++) {
					for (int _i = 0; _i < columns; _i++) {
						if(PlayingPieces[_i, _j] != null){
							// A leftover wrapped or colour-marked piece cancels the armed
							// game-over check, because the settle phase still has to fire it.
							if((PlayingPieces[_i, _j].pieceScript.isWrapped == true) || (PlayingPieces[_i, _j].pieceScript.isColor == true)){
								canCheckGameOver = false;
							}
						}
					}
				}
				// Once no effect or slide is pending and slideDownsta is 2, a queued hexapod or
				// CanSetclear_Bool request becomes clear_Bool, which runs the settle phase on the
				// next pass.
				if(openEffectNum == 0 && slideDownFlag == 0 && slideDownsta == 2){
					if(next_ishex || CanSetclear_Bool){
						clear_Bool = true;
						CanSetclear_Bool = false;
					}
				}

				// CheckGameOver runs once per arming, and only when the board has fully settled
				// and no king effect is running.
				if(canCheckGameOver &&next_ishex == false && slideDownFlag == 0 && slideDownsta == 2 && King_Effecting == false){
					CheckGameOver ();
					canCheckGameOver = false;
				}
				
				if(showTimeOverBo){
					// Bonus work starts when the reward flow is in state 1, or on timed levels
					// once effects and slides are done. Reward state 2 with ShowTimeKingOver runs
					// Check_over_King instead.
					if (reward.state == 1 ||(levelStyle == LevelType.timepass && openEffectNum == 0 && slideDownFlag == 0)) {
						if(levelStyle == LevelType.timepass){
							for (int i = 0; i < columns; i++) {
								for (int j = 0; j < rows; j++) {
									// Each isAddTime piece scores PointChange once, because its
									// flag is cleared. ChangeEffectColor then receives {x, y,
									// random type, colour, 1}.
									if(PlayingPieces [i, j] != null && PlayingPieces [i, j].pieceScript.isAddTime  == true){
										// Integer Random.Range excludes 4, so randType is 1, 2 or
										// 3.
										int randType = UnityEngine.Random.Range(1,4);
										int candytype = (int)PlayingPieces[i,j].Type;
										PlayingPieces[i,j].pieceScript.isAddTime = false;
										int[] changeArr = new int[]{i,j,randType,candytype,1};
										effect_showScore(i,j,PointChange);
										ScoresManager.AddPoints(PointChange);
										ChangeEffectColor(changeArr);
									}
								}
							}
						}
						// check_over_candy runs on every check pass while this condition holds,
						// not only once.
						check_over_candy();
					}else if(reward.state == 2 && ShowTimeKingOver == true){
						Check_over_King();
					}
				}
			}
			// Any pending slide resets slideDownsta to 0, which holds back the clear-pass and
			// game-over checks until slideDownsta is 2 again.
			if (slideDownFlag > 0 && slideDownsta == 2){
				slideDownsta = 0;
			}
		}
	}

}
