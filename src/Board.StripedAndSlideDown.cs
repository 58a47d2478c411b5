/*
 * Handles the clear of a whole column by a vertical striped piece, the scoring of pieces removed
 * by line effects, chained special pieces, floating score labels, and the falling animation that
 * refills the board. effectYstriped flags each target piece with isReDestroy and starts a scale
 * tween whose completion calls destroy_YPieces, which scores the piece and may set off another
 * special through check_SpclType. After the last tween, isopenEffect raises slideDownFlag.
 * FixedUpdate then calls SlideDownFrame on each physics tick, which stays in state 0 while any
 * piece in a column still has isReDestroy, plans paths, animates them in state 1 and moves to
 * state 2 when nothing moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AFEngine;
using UnityEngine;

public partial class Board : MonoBehaviour
{
	/// <summary>
	/// Clears column x above and below row y. Target pieces are removed one by one by tween
	/// callbacks, while the piece at (x,y) is removed at once. openEffect and openEffectNum stay
	/// raised until the scheduled isopenEffect runs.
	/// </summary>
	private void effectYstriped(int x, int y, int _color, bool showEffect)
	{
		// A counter rather than a bool, so overlapping effects each add one here and take one away
		// in isopenEffect.
		openEffectNum ++;
		
		openEffect = true;
		
		board_true();
		
		int[] cell;
		float delayScale1 = 0.0f;
		float delayScale2 = 0.0f;
		if (showEffect) {
			GameObject XorY = (GameObject)Instantiate(XorYEffect2);
			XorY.transform.parent = GameObject.Find ("GameObject").transform;
			// Pulls the effect toward the parent's origin by the factor effectMul. For example, a
			// tile at local (2,4,0) with effectMul 0.5 gives (1,2,0), which is then moved 5 units
			// back in z.
			Vector3 effectPos = grid[x,y].Tile.gameObject.transform.localPosition - grid[x,y].Tile.gameObject.transform.localPosition * effectMul;
			XorY.transform.localPosition = new Vector3 (effectPos.x, effectPos.y, effectPos.z-5.0f);
			XorY.transform.eulerAngles = new Vector3 (0, 180, 90);
			GSExtends.SetActive(XorY.transform,true);
			
			GameObject sound_Move_am = GameObject.Find ("sound_Move_am");
			sound_Move_am.GetComponent<AudioSource>().Play();
		}
		
		//up
		for (int i = y - 1; i > -1; i--) {
			// Chompers get only the visual burst here. They are not queued for destruction by this
			// method.
			if(PlayingPieces[x,i] != null && PlayingPieces[x,i].Type == PieceColour.Chomper){
				_VPosition = GridPositions.GetVector(x,i);
				PieceDestroyEffect(new Vector3 (_VPosition.x, _VPosition.y, zTilePosition));
			}
			// A piece is queued only once. Setting isReDestroy below makes later line effects skip
			// it, and SlideDownFrame will not plan a fall for this column while the flag is set.
			if(x < columns && i < rows && PlayingPieces[x,i] != null && PlayingPieces[x,i].Type != PieceColour.hexapodPiece && !PlayingPieces[x,i].pieceScript.isReDestroy && !PlayingPieces[x,i].pieceScript.isChangeEffectColor && !PlayingPieces[x,i].pieceScript.isColor){
				
				// Staggers the pops outward from the source by 0.05 s per queued piece, so the
				// first eligible piece starts at 0.05 s and the third at 0.15 s.
				delayScale1 += 0.05f;
                cell = new int[3] { x, i, 0};
				
				PlayingPieces[x,i].pieceScript.isReDestroy = true;
				
                // When the 0.1 s grow finishes, the tween calls destroy_YPieces on this Board with
                // cell. That is where the points are awarded.
                GSTweenExtends.ScaleTo(PlayingPieces[x, i].pieceScript.gameObject, new object[] { "scale", candyScale * 1.2f, "time", 0.1f, "delay", delayScale1, "oncomplete", "destroy_YPieces", "oncompleteparams", cell, "oncompletetarget", gameObject });
				
				if(PlayingPieces[x,i] != null && PlayingPieces[x,i].Type == PieceColour.Vines)
				{
					
				}
			}
			// Cream pieces are handled even when the piece did not pass the check above. Popcorn
			// becomes a special piece and the other kinds are damaged through CreamDestroy.
			if(PlayingPieces[x,i] != null)
			{
				PieceColour pcolour = PlayingPieces[x,i].Type;
				if(IsCreamPiece(pcolour)){
					if(pcolour == PieceColour.Popcorn){
						InstantiateSpecial(x,i,true);
					} else {
						CreamDestroy(x,i,pcolour);
					}
				}
			}
		}
		//down
		for (int i = y + 1; i < rows; i++) {
			// This pass mirrors the upward one, with its own delay chain. The third cell value (1
			// here, 0 above) is not read by destroy_YPieces.
			if(PlayingPieces[x,i] != null && PlayingPieces[x,i].Type == PieceColour.Chomper){
				_VPosition = GridPositions.GetVector(x,i);
				PieceDestroyEffect(new Vector3 (_VPosition.x, _VPosition.y, zTilePosition));
			}
			if(x < columns && PlayingPieces[x,i] != null && PlayingPieces[x,i].Type != PieceColour.hexapodPiece && !PlayingPieces[x,i].pieceScript.isReDestroy && !PlayingPieces[x,i].pieceScript.isChangeEffectColor && !PlayingPieces[x,i].pieceScript.isColor){
				delayScale2 += 0.05f;
				cell = new int[]{x,i,1};
				PlayingPieces[x,i].pieceScript.isReDestroy = true;
                GSTweenExtends.ScaleTo(PlayingPieces[x, i].pieceScript.gameObject, new object[] { "scale", candyScale * 1.2f, "time", 0.1f, "delay", delayScale2, "oncomplete", "destroy_YPieces", "oncompleteparams", cell, "oncompletetarget", gameObject });

				if(PlayingPieces[x,i] != null && PlayingPieces[x,i].Type == PieceColour.Vines)
				{
				}
			}
			if(PlayingPieces[x,i] != null)
			{
				PieceColour pcolour = PlayingPieces[x,i].Type;
				if(IsCreamPiece(pcolour)){
					if(pcolour == PieceColour.Popcorn){
						InstantiateSpecial(x,i,true);
					} else {
						CreamDestroy(x,i,pcolour);
					}
				}
			}
		}
		
		// The source piece is scored and destroyed immediately instead of through a tween. Its
		// points are PointsNormal*3 plus the checkgdesc bonus, and it gets no PointChange.
		if(PlayingPieces[x,y] != null && PlayingPieces[x, y].Type != PieceColour.hexapodPiece)
		{
			
			
				
			// Unlike the callback path, the time bonus for the source piece is suppressed while
			// addMoveNumOver2 is set.
			if(PlayingPieces[x,y].pieceScript.isAddTime &&!addMoveNumOver2)
			{
				gameTimer -=5.0f;
				addTimeLabel(x, y, PlayingPieces[x, y].Type);
			}
			
			int _score = checkgdesc(x,y,true);
			ScoresManager.AddPoints(PointsNormal*3 + _score);
			effect_showScore(x,y,PointsNormal*3 + _score);
			destroy_Pieces(x,y,true);
		}
		if (showEffect) {
			// isopenEffect is timed 0.5 s after the later of the two chains. With three queued
			// pieces above (0.15 s) and one below (0.05 s), it runs at 0.65 s. When showEffect is
			// false, nothing is scheduled here.
			float delayScale = delayScale2 > delayScale1 ? delayScale2 : delayScale1;
			Invoke ("isopenEffect",delayScale + 0.5f);
		}
	}
	
	/// <summary>
	/// Tween callback for horizontal line effects. point_arr[0] and point_arr[1] are the column and
	/// row, and a cell emptied since queuing is ignored.
	/// </summary>
	private void destroy_XPieces(int[] point_arr){
		
		if(PlayingPieces[point_arr[0],point_arr[1]]!=null){
			PieceDestroyEffect(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.transform.position);
			int _Pointchg = 0;
			// Bomb pieces add PointChange on top of the base PointsNormal*3.
			if(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.isBombPiece)
			{
				_Pointchg = PointChange;
			}
			// Each time piece lowers gameTimer by 5 and shows its label. There is no
			// addMoveNumOver2 check on this path.
			if(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.isAddTime)
			{
				gameTimer -=5.0f;
				addTimeLabel(point_arr[0], point_arr[1], PlayingPieces[point_arr[0], point_arr[1]].Type);
			}
			// Fires the piece's own special effect, if it has one, before scoring. This is how
			// line effects chain into wrapped, colour or other striped pieces.
			check_SpclType(point_arr[0],point_arr[1]);

			int _Score = 0;
			// The cell is read again after check_SpclType. Points and checkScore apply only if a
			// piece is still there.
			if(PlayingPieces[point_arr[0],point_arr[1]] != null){
				// Shale and cream pieces score only the base and bomb amounts, with no checkgdesc
				// bonus.
				if(PlayingPieces[point_arr[0],point_arr[1]].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[point_arr[0],point_arr[1]].Type)){
					_Score =checkgdesc(point_arr[0], point_arr[1],true); 
				}
				
				ScoresManager.AddPoints(PointsNormal*3+_Pointchg + _Score);
				
				effect_showScore(point_arr[0],point_arr[1],PointsNormal*3+_Pointchg + _Score);
				
				checkScore(point_arr[0],point_arr[1],false,true,false);
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Same scoring as destroy_XPieces, used as the completion callback of the tweens started in
	/// effectYstriped.
	/// </summary>
	private void destroy_YPieces(int[] point_arr){
		
		if(PlayingPieces[point_arr[0],point_arr[1]]!=null){
			PieceDestroyEffect(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.transform.position);
			int _Pointchg = 0;
			if(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.isBombPiece)
			{
				_Pointchg = PointChange;
			}
			if(PlayingPieces[point_arr[0],point_arr[1]].pieceScript.isAddTime)
			{
				gameTimer -=5.0f;
				addTimeLabel(point_arr[0], point_arr[1], PlayingPieces[point_arr[0], point_arr[1]].Type);
			}
			check_SpclType(point_arr[0],point_arr[1]);

			int _Score = 0;
			if(PlayingPieces[point_arr[0],point_arr[1]] != null){
				if(PlayingPieces[point_arr[0],point_arr[1]].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[point_arr[0],point_arr[1]].Type)){
					_Score = checkgdesc(point_arr[0], point_arr[1],true); 
				}
				
				ScoresManager.AddPoints(PointsNormal*3+_Pointchg + _Score);
				
				effect_showScore(point_arr[0],point_arr[1],PointsNormal*3+_Pointchg + _Score);
				
				checkScore(point_arr[0],point_arr[1],false,true,false);
			}
		}

	}
	
	/// <summary>
	/// Spawns a floating score label at the piece's position, tinted by its colour. An empty cell
	/// produces no label.
	/// </summary>
	public void effect_showScore(int x,int y,int _score){
		
		if(PlayingPieces[x,y] != null){
			string name = PlayingPieces[x,y].pieceScript.gameObject.name;
			GameObject ScoreEffect = (GameObject)Instantiate (ScoreLabel2);
			ScoreEffect.transform.localPosition = new Vector3 (PlayingPieces[x,y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[x,y].pieceScript.gameObject.transform.localPosition.y, -2.6f);
			ScoreEffect.transform.parent = GameTransform;
			UILabel pointLabel = ScoreEffect.GetComponent<UILabel>();
			pointLabel.text = _score.ToString ();
			
			// The six basic colours have their own tint, and every other type falls through to the
			// default tint also used by effect_showScore_pos.
			if (PlayingPieces[x,y].Type == PieceColour.Blue) {
				pointLabel.color = new Color(0.17647058823529413f,0.4627450980392157f,1.0f);
			} else if (PlayingPieces[x,y].Type == PieceColour.Green) {
				pointLabel.color = new Color(0.403921568627451f,0.8313725490196079f,0.1803921568627451f);
			} else if (PlayingPieces[x,y].Type == PieceColour.Orange) {
				pointLabel.color = new Color(0.996078431372549f,0.47843137254901963f,0.01568627450980392f);
			} else if (PlayingPieces[x,y].Type == PieceColour.Purple) {
				pointLabel.color = new Color(0.8f,0.14901960784313725f,1.0f);
			} else if (PlayingPieces[x,y].Type == PieceColour.Red) {
				pointLabel.color = new Color(0.792156862745098f,0.00392156862745098f,0.00392156862745098f);
			} else if (PlayingPieces[x,y].Type == PieceColour.Yellow) {
				pointLabel.color = new Color(1.0f,0.8f,0.17254901960784313f);
			} else {
				pointLabel.color = new Color(0.9764705882352941f,0.38823529411764707f,0.5294117647058824f);
			}
		}
		
	}
	
	/// <summary>
	/// Variant of effect_showScore for a position that has no piece, using the default tint.
	/// </summary>
	void effect_showScore_pos(float x,float y,int _score){
		GameObject ScoreEffect = (GameObject)Instantiate (ScoreLabel2);
		ScoreEffect.transform.localPosition = new Vector3 (x, y, -2.6f);
		ScoreEffect.transform.parent = GameTransform;
		UILabel pointLabel = ScoreEffect.GetComponent<UILabel>();
		pointLabel.text = _score.ToString ();
		pointLabel.color = new Color(0.9764705882352941f,0.38823529411764707f,0.5294117647058824f);
	}

	/// <summary>
	/// Runs once a line effect's tweens have finished. It closes the effect and asks FixedUpdate
	/// for a new slide-down pass.
	/// </summary>
	private void isopenEffect(){
		GameObject sound_color = GameObject.Find ("sound_color");
		sound_color.GetComponent<AudioSource>().Stop();
		// Clamped at zero so an extra call cannot drive the counter negative.
		openEffectNum --;
		if(openEffectNum <= 0)
		{
			openEffectNum = 0;
		}
		// Tells SlideDownFrame that pieces were removed, so that when falling ends it re-enables
		// player moves and resets hintTimer.
		destroyed = true;
		
		// Adds a pass request rather than setting a flag. SlideDownFrame takes one away per
		// finished pass.
		slideDownFlag = slideDownFlag + 1;
		effectOver = false;
		openEffect = false;
		_MovingPieces = false;
	}
	
	/// <summary>
	/// Triggers the special effect stored in the piece at (x,y). A plain piece or an empty cell
	/// does nothing.
	/// </summary>
	public void check_SpclType(int x, int y){
		
		if(PlayingPieces[x,y] != null){
				switch(PlayingPieces[x,y].pieceScript.spcl_type){
				case spclType.spTypewrapped:
                    // The fourth argument passed to effectWrapped is the inverse of isWrapped.
                    if (!PlayingPieces[x, y].pieceScript.isWrapped) {
						effectWrapped(x,y,3,true);
					} else {
						effectWrapped(x,y,3,false);
					}
					break;
				case spclType.spTypecolor:
					// Chooses the target colour from the first neighbour holding an ordinary
					// coloured piece, checked left (x-1), then y-1, then x+1, then y+1. Chompers,
					// hexapods, Null, Shale, cream and Vines are skipped.
					if (x - 1 >= 0 && PlayingPieces[x-1,y] != null && PlayingPieces[x-1,y].Type != PieceColour.Chomper && PlayingPieces[x-1,y].Type != PieceColour.hexapodPiece && PlayingPieces[x-1,y].Type != PieceColour.Null && PlayingPieces[x-1,y].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[x-1,y].Type) && PlayingPieces[x-1,y].Type != PieceColour.Vines ){
						effectColor(x,y, (int)PlayingPieces[x-1,y].Type,(int)PlayingPieces[x-1,y].pieceScript.spcl_type,0);
					}else if (y - 1 >= 0 && PlayingPieces[x,y-1] != null && PlayingPieces[x,y-1].Type != PieceColour.Chomper && PlayingPieces[x,y-1].Type != PieceColour.hexapodPiece && PlayingPieces[x,y-1].Type != PieceColour.Null && PlayingPieces[x,y-1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[x,y-1].Type) && PlayingPieces[x,y-1].Type != PieceColour.Vines ){
						effectColor(x,y, (int)PlayingPieces[x,y-1].Type,(int)PlayingPieces[x,y-1].pieceScript.spcl_type,0);
					}else if (x + 1 < columns && PlayingPieces[x+1,y] != null && PlayingPieces[x+1,y].Type != PieceColour.Chomper && PlayingPieces[x+1,y].Type != PieceColour.hexapodPiece && PlayingPieces[x+1,y].Type != PieceColour.Null && PlayingPieces[x+1,y].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[x+1,y].Type) && PlayingPieces[x+1,y].Type != PieceColour.Vines) {
						effectColor(x,y, (int)PlayingPieces[x+1,y].Type,(int)PlayingPieces[x+1,y].pieceScript.spcl_type,0);
					}else if (y + 1 < rows && PlayingPieces[x,y+1] != null && PlayingPieces[x,y+1].Type != PieceColour.Chomper && PlayingPieces[x,y+1].Type != PieceColour.hexapodPiece && PlayingPieces[x,y+1].Type != PieceColour.Null && PlayingPieces[x,y+1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[x,y+1].Type) && PlayingPieces[x,y+1].Type != PieceColour.Vines ) {
						effectColor(x,y, (int)PlayingPieces[x,y+1].Type,(int)PlayingPieces[x,y+1].pieceScript.spcl_type,0);
					} else {
				   // No usable neighbour, so a random colour from 0 to maxPieces-1 is used (the
				   // int Random.Range excludes the upper bound), with special type 0.
				   int pnum = UnityEngine.Random.Range(0, maxPieces);
				     effectColor(x,y,pnum,0,0);
					}
					break;
				case spclType.spTypeXstriped:
					effectXstriped(x,y,(int)PlayingPieces[x,y].Type,true);
					break;
				case spclType.spTypeYstriped:
					effectYstriped (x, y, (int)PlayingPieces [x, y].Type, true);
					break;
				}
		}
	}
	
	/// <summary>
	/// Counts how many grid steps a path covers by summing over consecutive waypoint pairs.
	/// Waypoints off the grid add nothing. For example, rows 1 to 4 in one straight hop count 3,
	/// and a hop into a cell whose movefrom type is 6 counts 1.
	/// </summary>
	private int SlidePathCnt(List<Vector3> movepath){
		GridPoint gfpoint;
		GridPoint gtpoint;
		int intCnt = 0;
		
		for(int i = 0; i < movepath.Count - 1; i++){
			gfpoint = GridPositions.GetGridPosition(new Vector2(movepath[i].x,movepath[i].y));
			gtpoint = GridPositions.GetGridPosition(new Vector2(movepath[i+1].x,movepath[i+1].y));
			if(gtpoint.x != -1){
				if(movefrom[gtpoint.x,gtpoint.y].type != 6){
					intCnt += (gtpoint.y - gfpoint.y);
				}else{
					intCnt ++;
				}
			}
		}
		return intCnt;
	}
	
	/// <summary>
	/// Returns true only when the destination cell is on the grid, its movefrom entry has type 6 or
	/// 8, and that entry records exactly the source cell as where it takes pieces from.
	/// </summary>
	private bool SlideCheckAppoint(Vector3 pfrom,Vector3 pto){
		GridPoint gfpoint;
		GridPoint gtpoint;
		gfpoint = GridPositions.GetGridPosition(new Vector2(pfrom.x,pfrom.y));
		gtpoint = GridPositions.GetGridPosition(new Vector2(pto.x,pto.y));
		if(gtpoint.x != -1){
			if((movefrom[gtpoint.x,gtpoint.y].type == 6 || movefrom[gtpoint.x,gtpoint.y].type == 8)
				&& movefrom[gtpoint.x,gtpoint.y].x == gfpoint.x 
				&& movefrom[gtpoint.x,gtpoint.y].y == gfpoint.y){
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// State machine driven by slideDownsta. In state 0 it waits for pending destroys, lets
	/// SlideDowny build movepaths and sets start heights and landing sounds. In state 1 it moves
	/// every piece along its path each tick. Falling follows constant acceleration slidegcoef up to
	/// slideTmax, then constant speed slideVmax, then one bounce.
	/// </summary>
	private void SlideDownFrame(){
		int i,j,k,l;
		int _turnY = 0;
		bool slid = true;
		
		// Collects the distinct fall lengths in steps, used below to time the landing sound.
		cntList = new List<int>();
		
		// Planning runs only in state 0, and state 1 is entered only after it finishes.
		if(slideDownsta == 0){
			// Repeats the sweep until one full sweep moves nothing. columns*rows bounds the number
			// of sweeps.
			for(k = 0;k < columns * rows; k++){
				if(slid){
					slid = false;
					for(l = 0;l < rows; l++){
						for(i = 0;i < columns; i++){
							int rdnum = 0;
							for(j = 0;j < rows; j++){
								// A piece still waiting for its destroy tween aborts the whole
								// call. slideDownsta stays 0, so planning is retried on a later
								// FixedUpdate.
								if(PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.isReDestroy && !PlayingPieces[i,j].pieceScript.isChangeEffectColor){
									rdnum ++;
									j = rows;
									return;
								}
							}
							if(rdnum == 0){
								bturnflag = false;
								for(j = l; j >= 0; j--){
									boneturnflag = false;
									// For each row limit l, rows l down to 0 of column i are
									// offered to SlideDowny in mode 1. Any success causes another
									// sweep.
									if(SlideDowny(i,j,1)) slid = true;
								}
							}
						}
					}
				}else{
					// Nothing slid, so all loop variables are pushed past their limits to end the
					// sweeping at once.
					k = columns * rows;
					l = rows;
					i = columns;
					j = -1;
				}
			}
			// Second round of the same sweep, calling SlideDowny in mode 0. It runs only after
			// mode 1 has settled.
			slid = true;
			for(k = 0;k < columns * rows; k++){
				if(slid){
					slid = false;
					for(l = 0;l < rows; l++){
						for(i = 0;i < columns; i++){
							int rdnum = 0;
							for(j = 0;j < rows; j++){
								if(PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.isReDestroy && !PlayingPieces[i,j].pieceScript.isChangeEffectColor){
									rdnum ++;
									j = rows;
									return;
								}
							}
							if(rdnum == 0){
								for(j = l; j >= 0; j--){
									if(SlideDowny(i,j,0)) slid = true;
								}
							}
						}
					}
				}else{
					k = columns * rows;
					l = rows;
					i = columns;
					j = -1;
				}
			}
					
			/* 重新计算每个牌的滑动路径 */
			for(i = 0;i < columns; i++){
				// The longest path in steps among this column's moving pieces. It is used to line
				// up pieces that enter from above.
				int intCnt = 0;
				for(j = 0;j < rows;j++){
					if(gdesc[i,j] != -1 && PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.movepath.Count != 0){
							// movefrom sits one step above the first waypoint, and phase 1 uses it
							// to decide when a piece has entered the board.
							PlayingPieces[i,j].pieceScript.movefrom = new Vector3(PlayingPieces[i,j].pieceScript.movepath[0].x,PlayingPieces[i,j].pieceScript.movepath[0].y + step,zPiecePosition);
							// The piece's final grid position is appended as the last waypoint,
							// which phase 1 treats as the landing point.
							PlayingPieces[i,j].pieceScript.movepath.Add(new Vector3(GridPositions.GetVector(i,j).x,GridPositions.GetVector(i,j).y,zPiecePosition));
						if(intCnt < SlidePathCnt(PlayingPieces[i,j].pieceScript.movepath)){
							intCnt = SlidePathCnt(PlayingPieces[i,j].pieceScript.movepath);
						}
					}

				}
				// Second pass over the column, now that intCnt is known.
				for(j = 0;j < rows;j++){
					if(gdesc[i,j] != -1 && PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.movepath.Count != 0){
						int intPath = SlidePathCnt(PlayingPieces[i,j].pieceScript.movepath);
						GridPoint gpoint = GridPositions.GetGridPosition(new Vector2(PlayingPieces[i,j].pieceScript.movepath[0].x,PlayingPieces[i,j].pieceScript.movepath[0].y));
						if(gpoint.x != -1){
							// For pieces whose first waypoint is an entry cell (type 0 or 8), the
							// matching slideDownSort entry decides the start height. For example,
							// with a column longest path of 4, a sort count of 3 and this piece's
							// path of 2, _turnY is 4 and the piece starts 2 steps above its first
							// waypoint.
							if(movefrom[gpoint.x,gpoint.y].type == 0 || movefrom[gpoint.x,gpoint.y].type == 8){
								for(k = 0;k < slideDownSort.Count; k++){
									if(gpoint.x == slideDownSort[k].x && gpoint.y == slideDownSort[k].y && PlayingPieces[i,j].pieceScript.gameObject.layer == 31 ){
										_turnY = slideDownSort[k].count;
										if(intCnt > slideDownSort[k].count){
											_turnY = intCnt;
										}
										PlayingPieces[i,j].pieceScript.transform.position = new Vector3(PlayingPieces[i,j].pieceScript.movepath[0].x,PlayingPieces[i,j].pieceScript.movepath[0].y + step * (_turnY - intPath),zTilePosition);
									}
								}
							}else{
								// Other pieces add their own path length to the distinct set of
								// fall lengths.
								if(!cntList.Contains(intPath)){
									cntList.Add(intPath);
								}
							}
						}else{
							if(!cntList.Contains(intPath)){
								cntList.Add(intPath);
							}
						}

						// BackFlag.count means falling toward the landing point. The start and
						// last times mark t = 0 for the acceleration formula.
						PlayingPieces[i,j].pieceScript.backflag = BackFlag.count;
						PlayingPieces[i,j].pieceScript.slidestartTime = Time.realtimeSinceStartup;
						PlayingPieces[i,j].pieceScript.slidelastTime = Time.realtimeSinceStartup;
					}
				}
			}
			// Only the last _turnY assigned in any column is added here.
			if(_turnY != 0 && !cntList.Contains(_turnY)){
				cntList.Add(_turnY);
			}
			cntList.Sort();
			for(i = 0;i < cntList.Count; i++){
				// Only the shortest and the longest fall get a landing sound, which is one sound
				// when every fall has the same length.
				if(i == 0 || (cntList.Count > 1 && cntList.Count - 1 == i)){
					/*计算音频播放时间*/
					float fTimer;
					// Fall time for a given length. Past slideSmax it is the acceleration time
					// slideTmax plus the rest at slideVmax, otherwise sqrt(2s/g) from rest. For
					// example, with step 1, a length of 2, slideSmax 1, slideVmax 10 and slideTmax
					// 0.2, the time is 0.1 + 0.2 = 0.3 s.
					float fLen = cntList[i] * step;
					if(fLen > slideSmax){
						fTimer = (fLen - slideSmax)/slideVmax + slideTmax;
						// The delay given to AudioSource.Play is in samples at 44100 Hz, so 0.3 s
						// becomes 13230.
						sound_newPiece.Play((ulong)(44100 * fTimer));
					}else{
						fTimer = Mathf.Sqrt((2*fLen)/slidegcoef);
						sound_newPiece.Play((ulong)(44100 * fTimer));
					}
				}
			}



			// One random slideDownSort cell gets a hexapod before the list is cleared for the next
			// pass.
			if(slideDownSort.Count != 0){
				_turnY = UnityEngine.Random.Range (0,slideDownSort.Count);
				CreateHexapod(slideDownSort[_turnY].x, slideDownSort[_turnY].y);
				board_true();
			}
			slideDownSort.Clear();
			slideDownsta = 1;
		}

		/* 处理每个牌的移动 */
		if(slideDownsta == 1){
			// Counts pieces that still have waypoints. When it stays 0, the pass ends.
			int _Pcnt = 0;
			// One timestamp is used for every piece in this tick, so pieces that started together
			// move identical distances.
			float _Timer = Time.realtimeSinceStartup;
			float _mytimer = _Timer;
			float _Smove;
			for(i = 0;i < columns; i++){
				for(j = 0;j < rows;j++){
					if(gdesc[i,j] != -1 && PlayingPieces[i,j] != null && PlayingPieces[i,j].pieceScript.movepath.Count > 0){
						float _startTime = PlayingPieces[i,j].pieceScript.slidestartTime;
						float _lastTime = PlayingPieces[i,j].pieceScript.slidelastTime;
						// count (the first fall) and down2 (falling after the bounce) use the
						// falling logic, and down1 (rising) uses the bounce branch below.
						if((PlayingPieces[i,j].pieceScript.backflag == BackFlag.count || PlayingPieces[i,j].pieceScript.backflag == BackFlag.down2)){
							GridPoint _gpoint = GridPositions.GetGridPosition(new Vector2(PlayingPieces[i,j].pieceScript.movefrom.x,PlayingPieces[i,j].pieceScript.movefrom.y - step));
							if(_gpoint.x != -1){
								// Once the piece drops below its entry point under an entry cell,
								// it leaves layer 31, which the start-height pass also checked.
								if(movefrom[_gpoint.x,_gpoint.y].type == 0 || movefrom[_gpoint.x,_gpoint.y].type == 8){
									if(PlayingPieces[i,j].pieceScript.transform.position.y < PlayingPieces[i,j].pieceScript.movefrom.y){
										PlayingPieces[i,j].pieceScript.gameObject.layer = 0;
									}
								}
							}
							// During acceleration, the distance covered since the last tick is
							// 0.5*g*(t² − tlast²). After slideTmax it is slideVmax times the tick
							// length.
							if(_Timer - _startTime <= slideTmax){
								_Smove = 0.5f * slidegcoef * ( (_Timer - _startTime) * (_Timer - _startTime) - (_lastTime - _startTime) * (_lastTime - _startTime) );
							}else{
								_Smove = slideVmax * Time.deltaTime;
							}
							// Several waypoints can be consumed in one tick. Each `continue`
							// re-runs the loop with the same _Smove against the new first
							// waypoint.
							bool checkPath = true;
							while(checkPath){
								checkPath = false;
								if(PlayingPieces[i,j].pieceScript.movepath.Count > 1){
									float _xMove = PlayingPieces[i,j].pieceScript.transform.position.x;
									// Horizontal motion moves toward the current waypoint's x at
									// the same speed as the fall and is clamped so it never passes
									// it.
									float _xTGrid = PlayingPieces[i,j].pieceScript.transform.position.x - PlayingPieces[i,j].pieceScript.movepath[0].x;
									if(Mathf.Abs(_xTGrid) > 0.0001f){
										if(_xTGrid > 0){
											_xMove = PlayingPieces[i,j].pieceScript.transform.position.x - _Smove;
											if(_xMove < PlayingPieces[i,j].pieceScript.movepath[0].x){
												_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
											}
										}else{
											_xMove = PlayingPieces[i,j].pieceScript.transform.position.x + _Smove;
											if(_xMove > PlayingPieces[i,j].pieceScript.movepath[0].x){
												_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
											}
										}
									}else{
										_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
									}
									// On a hop accepted by SlideCheckAppoint, the piece is stopped
									// half a step below the current waypoint and then jumps to
									// half a step above the next one.
									if(SlideCheckAppoint(PlayingPieces[i,j].pieceScript.movepath[0],PlayingPieces[i,j].pieceScript.movepath[1])){
										/* 运行轨迹在航路点范围之内 */
										float _gapTotarget = PlayingPieces[i,j].pieceScript.transform.position.y - (PlayingPieces[i,j].pieceScript.movepath[0].y - halfStep);
										// On that line, the piece snaps to the next waypoint and
										// the current one is dropped.
										if(Mathf.Abs(_gapTotarget) < 0.0001f){
											PlayingPieces[i,j].pieceScript.transform.position = new Vector3(PlayingPieces[i,j].pieceScript.movepath[1].x,PlayingPieces[i,j].pieceScript.movepath[1].y + halfStep,zPiecePosition);
											_xMove = PlayingPieces[i,j].pieceScript.movepath[1].x;
											PlayingPieces[i,j].pieceScript.movepath.RemoveAt(0);
										}else if(_gapTotarget < 0){
											// When the piece is already below the line, the
											// negative gap makes the move below lift it exactly
											// onto it. The next tick then sees a zero gap.
											_Smove = PlayingPieces[i,j].pieceScript.transform.position.y - (PlayingPieces[i,j].pieceScript.movepath[0].y - halfStep);
										}
									}else{
										// A level pair of waypoints means a sideways step, so the
										// first is dropped. If only the landing point is left, the
										// loop restarts in the single-waypoint branch.
										if(Mathf.Abs(PlayingPieces[i,j].pieceScript.movepath[0].y - PlayingPieces[i,j].pieceScript.movepath[1].y) < 0.0001f){
											PlayingPieces[i,j].pieceScript.movepath.RemoveAt(0);
											if(PlayingPieces[i,j].pieceScript.movepath.Count == 1){
												checkPath = true;
												continue;
											}
										}
										// A waypoint this tick's move would pass is consumed
										// without stopping there.
										if(PlayingPieces[i,j].pieceScript.movepath[0].y > PlayingPieces[i,j].pieceScript.transform.position.y - _Smove){
											PlayingPieces[i,j].pieceScript.movepath.RemoveAt(0);
											checkPath = true;
											continue;
										}
									}
									PlayingPieces[i,j].pieceScript.transform.position = new Vector3(_xMove, PlayingPieces[i,j].pieceScript.transform.position.y - _Smove,zPiecePosition);
								}else if(PlayingPieces[i,j].pieceScript.movepath.Count == 1){
									float _xMove = PlayingPieces[i,j].pieceScript.transform.position.x;
									float _xTGrid = PlayingPieces[i,j].pieceScript.transform.position.x - PlayingPieces[i,j].pieceScript.movepath[0].x;
									if(Mathf.Abs(_xTGrid) > 0.0001f){
										if(_xTGrid > 0){
											_xMove = PlayingPieces[i,j].pieceScript.transform.position.x - _Smove;
											if(_xMove < PlayingPieces[i,j].pieceScript.movepath[0].x){
												_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
											}
										}else{
											_xMove = PlayingPieces[i,j].pieceScript.transform.position.x + _Smove;
											if(_xMove > PlayingPieces[i,j].pieceScript.movepath[0].x){
												_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
											}
										}
									}else{
										_xMove = PlayingPieces[i,j].pieceScript.movepath[0].x;
									}
									float _gapTotarget = PlayingPieces[i,j].pieceScript.transform.position.y - PlayingPieces[i,j].pieceScript.movepath[0].y;
									// Landed on the cell. After the first fall (count), the piece
									// switches to down1 and restarts the clock for the bounce.
									// After the second fall, it is marked ok and its path is
									// emptied, so it stops being counted.
									if(Mathf.Abs(_gapTotarget) < 0.0001f){
										/* 运行到目的地 */										
										PlayingPieces[i,j].pieceScript.transform.position = PlayingPieces[i,j].pieceScript.movepath[0];
										_xMove = PlayingPieces[i,j].pieceScript.transform.position.x;
										_Smove = 0;
										if(PlayingPieces[i,j].pieceScript.backflag == BackFlag.count){
											PlayingPieces[i,j].pieceScript.backflag = BackFlag.down1;
											PlayingPieces[i,j].pieceScript.slidestartTime = _Timer;
											PlayingPieces[i,j].pieceScript.slidelastTime = _Timer;
										}else{
											PlayingPieces[i,j].pieceScript.backflag = BackFlag.ok;
											PlayingPieces[i,j].pieceScript.movepath.RemoveAt(0);
										}
									}else{
										// Cuts the move short so the piece lands exactly on the
										// cell and does not pass below it.
										_gapTotarget = PlayingPieces[i,j].pieceScript.transform.position.y - _Smove - PlayingPieces[i,j].pieceScript.movepath[0].y;
										if(_gapTotarget < 0){
											_Smove = PlayingPieces[i,j].pieceScript.transform.position.y - PlayingPieces[i,j].pieceScript.movepath[0].y;
										}
									}
									PlayingPieces[i,j].pieceScript.transform.position = new Vector3(_xMove, PlayingPieces[i,j].pieceScript.transform.position.y - _Smove,zPiecePosition);
								}
							}
						}else{
							// Rising bounce with launch speed slidebackV. This is the upward
							// distance since the last tick: v0·Δt − 0.5·g·(t² − tlast²).
							float _Sback = slidebackV * (_Timer - _lastTime) - 0.5f * slidegcoef * ( (_Timer - _startTime) * (_Timer - _startTime) - (_lastTime - _startTime) * (_lastTime - _startTime));
							// Velocity v0 − g·t has reached zero, which is the top of the bounce.
							// The piece is placed at the peak height v0²/(2g) above the cell and
							// starts its second fall as down2.
							if(slidebackV - slidegcoef * (_Timer - _startTime) <= 0){
								PlayingPieces[i,j].pieceScript.backflag = BackFlag.down2;
								PlayingPieces[i,j].pieceScript.slidestartTime = _mytimer;
								PlayingPieces[i,j].pieceScript.transform.position = new Vector3(PlayingPieces[i,j].pieceScript.transform.position.x,PlayingPieces[i,j].pieceScript.movepath[0].y + 0.5f * slidebackV * slidebackV / slidegcoef,zPiecePosition);
							}else{
								PlayingPieces[i,j].pieceScript.transform.position = new Vector3(PlayingPieces[i,j].pieceScript.transform.position.x, PlayingPieces[i,j].pieceScript.transform.position.y + _Sback,zPiecePosition);
							}
						}
						// Every moving piece stores this tick's time, so the next tick's distances
						// are measured from it.
						PlayingPieces[i,j].pieceScript.slidelastTime = _mytimer;
						_Pcnt ++;
					}
				}
			}
			// No piece moved, so this pass is over. slideDownsta becomes 2, where neither phase
			// runs until it returns to 0.
			if(_Pcnt == 0){
				slideDownFlag --;
																
				// After a removal, the player is allowed to move again and the hint countdown
				// restarts at 32.
				if(destroyed)
				{
					destroyed = false;

                    hintTimer = 32f;

                    PlayerCanMove = true;
					board_false();
					slideDownsta = 2;
					slidePlayAudio = false;
				}
				else
				{
					board_false();
					slideDownsta = 2;
					slidePlayAudio = false;
				}
				
				// With no line effect still open, extra queued pass requests collapse to one.
				if(openEffectNum==0 && slideDownFlag>1)
				{
					slideDownFlag = 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Drives the falling animation on the physics tick and waits while tweens are running or the
	/// game is paused, out of time or out of moves.
	/// </summary>
	void FixedUpdate()
	{
		// maxCount and ITweenmoveCount hold this back while other animations are in progress.
		if(maxCount != 0 || ITweenmoveCount>0)
		{
			return;
		}
        if (TimeOut || CleanSlate || GamePaused || MoveOut)
        {
            return;
        }

        // One SlideDownFrame call per tick while at least one pass is requested and the
        // isShowEnlargeYing display is not showing.
        if (slideDownFlag > 0 && !isShowEnlargeYing)
        {
			SlideDownFrame();
		}
	
	}
}
