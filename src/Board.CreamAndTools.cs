/*
 * Builds and damages layered cream and marmalade pieces, converts leftover moves into special
 * pieces at the end of a level, slides the board away on game over, and runs the brush, exchange
 * and bomb tools. A cream piece loses one layer each time isCream is called on a neighbouring
 * cell. Marmalade hides a randomly chosen special piece recorded in marArr and reveals it when
 * hit. Exchange needs two adjacent taps and then start_Exchange, and bomb waits 1.2 s before
 * _BombTool scores the hit. Both lower the local PlayerPrefs count and ask the server, through
 * deductProp, to deduct the same prop.
 */
using UnityEngine;

public partial class Board : MonoBehaviour
{
	/// <summary>
	/// Callers pass a type IsCreamPiece accepts, since InstantiateCreamPiece returns null for
	/// others. For Marmalade the instantiated prefab is the hidden special piece chosen by
	/// GetMarmaladePiece, and SetMarmaladePiece covers it with the marmalade overlay.
	/// </summary>
	private void InstPiece(int x,int y, Vector3 v3,PieceColour nType){
		PlayingPieces[x, y] = InstantiateCreamPiece(x, y, v3, nType);
		if(nType==PieceColour.Marmalade){
			SetMarmaladePiece (PlayingPieces [x, y]);
		}
		PlayingPieces [x, y].pieceScript.currentStrenght = TileType.TodoNormal;
	}

	/// <summary>
	/// Popcorn and Marmalade count as cream here, so the tool and end-of-level scans below skip
	/// them just like the four cream layers.
	/// </summary>
	public bool IsCreamPiece(PieceColour nType){
		switch(nType){
		case PieceColour.CreamOne:
			return true;
		case PieceColour.CreamTwo:
			return true;
		case PieceColour.CreamThree:
			return true;
		case PieceColour.CreamFour:
			return true;
		case PieceColour.Marmalade:
			return true;
		case PieceColour.Popcorn:
			return true;
		}
		return false;
	}
	PlayingPiece InstantiateCreamPiece(int x,int y,Vector3 ve, PieceColour nType){//cream piece instance
		GameObject pieceChoice =null;
		switch(nType){
		case PieceColour.CreamOne:
			pieceChoice = CreamOnePiece;
			break;
		case PieceColour.CreamTwo:
			pieceChoice = CreamTwoPiece;
			break;
		case PieceColour.CreamThree:
			pieceChoice = CreamThreePiece;
			break;
		case PieceColour.CreamFour:
			pieceChoice = CreamFourPiece;
			break;
		case PieceColour.Marmalade:
			pieceChoice =GetMarmaladePiece (x, y);
			break;
		case PieceColour.Popcorn:
			pieceChoice=PopcornPiece;
			break;
		}
		if(pieceChoice == null){
			return null;
		}
		return new PlayingPiece((GameObject)Instantiate (pieceChoice ,ve, Quaternion.identity), nType);
	}

	/// <summary>
	/// Random.Range(0, 4) with int arguments yields 0 to 3, giving a colour bomb, X striped, Y
	/// striped or wrapped piece with equal chance. The colour is the prefab index cast to
	/// PieceColour, so index i in each piecesToUseSpecial array pairs with PieceColour value i.
	/// </summary>
	GameObject GetMarmaladePiece(int x,int y){
		GameObject getPiece=null;
		PieceColour getColor=PieceColour.Normal;
		spclType  getSpcltype = spclType.spTypeNormal;
		int choice=Random.Range (0, 4);
		switch(choice){
		case 0:
			getPiece = specialPiece;
			getColor = PieceColour.Special;
			getSpcltype=spclType.spTypecolor;
			break;
		case 1:
			int piece1 = Random.Range (0, maxPieces);
			getPiece = piecesToUseSpecialX [piece1];
			getColor = (PieceColour)piece1;
			getSpcltype = spclType.spTypeXstriped;
			break;
		case 2:
			int piece2 = Random.Range (0, maxPieces);
			getPiece = piecesToUseSpecialY [piece2];
			getColor = (PieceColour)piece2;
			getSpcltype=spclType.spTypeYstriped;
			break;
		case 3:
			int piece3 = Random.Range (0, maxPieces);
			getPiece = piecesToUseSpecialS [piece3];
			getColor = (PieceColour)piece3;
			getSpcltype=spclType.spTypewrapped;
			break;
		}
		// Storing the choice in marArr lets MarmaladeChange rebuild the same piece, with its
		// colour and special type, when the marmalade breaks.
		marArr [x, y].marPiece = getPiece;
		marArr [x, y]._pieceColor = getColor;
		marArr [x, y]._tileType = TileType.TodoNormal;
		marArr [x, y]._spclType = getSpcltype;
		marArr [x, y]._spclSta = spclSta.spStaNormal;
		return getPiece;
	}

	void SetMarmaladePiece(PlayingPiece pp){
		GameObject MarScreen = (GameObject)Instantiate (MarmaladePiece);
		// Parenting the overlay to the piece makes it follow the piece's transform.
		MarScreen.transform.parent=pp.Piece.transform;
		MarScreen.transform.localPosition = new Vector3(0,0, -1f);
		MarScreen.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Damages each in-bounds orthogonal neighbour of (x, y) that is CreamOne to CreamFour or
	/// Marmalade, in the order y-1, y+1, x-1, x+1. Popcorn is not in these switches, so it is left
	/// alone.
	/// </summary>
	void isCream(int x,int y){
		if(y - 1 >= 0){
			if (PlayingPieces [x, y - 1] != null) {
				switch (PlayingPieces [x, y - 1].Type) {
				case PieceColour.CreamOne:
					CreamDestroy (x, y - 1, PieceColour.CreamOne);
					break;
				case PieceColour.CreamTwo:
					CreamDestroy (x, y - 1, PieceColour.CreamTwo);
					break;
				case PieceColour.CreamThree:
					CreamDestroy (x, y - 1, PieceColour.CreamThree);
					break;
				case PieceColour.CreamFour:
					CreamDestroy (x, y - 1, PieceColour.CreamFour);
					break;
				case PieceColour.Marmalade:
					CreamDestroy (x, y - 1, PieceColour.Marmalade);
					break;
				}
			}
		}
		if(y + 1 < rows){
			if (PlayingPieces [x, y + 1] != null) {
				switch (PlayingPieces [x, y + 1].Type) {
				case PieceColour.CreamOne:
					CreamDestroy (x, y + 1, PieceColour.CreamOne);
					break;
				case PieceColour.CreamTwo:
					CreamDestroy (x, y + 1, PieceColour.CreamTwo);
					break;
				case PieceColour.CreamThree:
					CreamDestroy (x, y + 1, PieceColour.CreamThree);
					break;
				case PieceColour.CreamFour:
					CreamDestroy (x, y + 1, PieceColour.CreamFour);
					break;
				case PieceColour.Marmalade:
					CreamDestroy (x, y + 1, PieceColour.Marmalade);
					break;
				}
			}
		}
		if(x - 1 >= 0){
			if (PlayingPieces [x - 1, y] != null) {
				switch (PlayingPieces [x - 1, y].Type) {
				case PieceColour.CreamOne:
					CreamDestroy (x - 1, y, PieceColour.CreamOne);
					break;
				case PieceColour.CreamTwo:
					CreamDestroy (x - 1, y, PieceColour.CreamTwo);
					break;
				case PieceColour.CreamThree:
					CreamDestroy (x - 1, y, PieceColour.CreamThree);
					break;
				case PieceColour.CreamFour:
					CreamDestroy (x - 1, y, PieceColour.CreamFour);
					break;
				case PieceColour.Marmalade:
					CreamDestroy (x - 1, y, PieceColour.Marmalade);
					break;
				}
			}
		}
		if(x + 1 < columns){
			if (PlayingPieces [x + 1, y] != null) {
				switch (PlayingPieces [x + 1, y].Type) {
				case PieceColour.CreamOne:
					CreamDestroy (x + 1, y, PieceColour.CreamOne);
					break;
				case PieceColour.CreamTwo:
					CreamDestroy (x + 1, y, PieceColour.CreamTwo);
					break;
				case PieceColour.CreamThree:
					CreamDestroy (x + 1, y, PieceColour.CreamThree);
					break;
				case PieceColour.CreamFour:
					CreamDestroy (x + 1, y, PieceColour.CreamFour);
					break;
				case PieceColour.Marmalade:
					CreamDestroy (x + 1, y, PieceColour.Marmalade);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Each hit removes one layer for 20 points: CreamFour becomes CreamThree, then CreamTwo, then
	/// CreamOne, and CreamOne is destroyed, so a CreamFour takes four hits and 80 points in all.
	/// Marmalade instead reveals its stored piece.
	/// </summary>
	void CreamDestroy(int x,int y,PieceColour type){
		Material mat = Mat_Cream;
		switch(type){
		case PieceColour.CreamOne:
			if (PlayingPieces [x, y] != null) {
				ScoresManager.AddPoints (20);
				effect_showScore(x,y,20);
				destroy_Pieces (x, y, true);
			}
			mat = Mat_Cream;
			break;
		case PieceColour.CreamTwo:
			CreamChange (x, y, CreamOnePiece, PieceColour.CreamOne);
			mat = Mat_Cream;
			break;
		case PieceColour.CreamThree:
			CreamChange (x, y, CreamTwoPiece, PieceColour.CreamTwo);
			mat = Mat_Cream;
			break;
		case PieceColour.CreamFour:
			CreamChange (x, y, CreamThreePiece, PieceColour.CreamThree);
			mat = Mat_Cream;
			break;
		case PieceColour.Marmalade:
			MarmaladeChange (x, y);
			mat = Mat_Marmalade;
			break;
		}
		// The fragment effect plays for the five handled types, with the marmalade material only
		// for Marmalade, and it plays even if the cell was already empty.
		if(type.Equals(PieceColour.CreamOne)|| type.Equals(PieceColour.CreamTwo)||type.Equals(PieceColour.CreamThree)||type.Equals(PieceColour.CreamFour)||type.Equals(PieceColour.Marmalade))
			FragmentEffect (x, y,mat);
	}
	/// <summary>
	/// An empty cell gives no points and no new piece. The replacement is placed at the cell's grid
	/// position with zPiecePosition and starts as a plain, unselected piece at candyScale.
	/// </summary>
	void CreamChange(int x,int y,GameObject piece,PieceColour type){
		if (PlayingPieces [x, y] != null) {
			ScoresManager.AddPoints (20);
			effect_showScore(x,y,20);
			destroy_Pieces (x, y, true);
			PlayingPieces [x, y] = new PlayingPiece ((GameObject)Instantiate (piece, new Vector3 (GridPositions.GetVector (x, y).x, GridPositions.GetVector (x, y).y, zPiecePosition),Quaternion.identity), type);
			PlayingPieces [x, y].pieceScript.currentStrenght = TileType.TodoNormal;
			PlayingPieces [x, y].pieceScript.spcl_type = spclType.spTypeNormal;
			PlayingPieces [x, y].pieceScript.state = spclSta.spStaNormal;
			PlayingPieces [x, y].Selected = false;
			PlayingPieces [x, y].Piece.transform.localScale = candyScale;
			PlayingPieces [x, y].pieceScript.backflag=BackFlag.ok;
		}
	}
	void MarmaladeChange(int x,int y){
		if (PlayingPieces [x, y] != null) {
			ScoresManager.AddPoints (20);
			effect_showScore(x,y,20);
			destroy_Pieces (x, y, true);

			PieceColour color = marArr [x, y]._pieceColor;
			GameObject pieces= marArr [x, y].marPiece;
			TileType type = marArr[x,y]._tileType;
			spclType spcl=marArr[x,y]._spclType;

			// Unlike CreamChange, the new piece keeps the stored special type, so
			// ForCheck_SpclType treats a revealed striped, wrapped or colour piece as special
			// right away.
			PlayingPieces [x, y] = new PlayingPiece ((GameObject)Instantiate (pieces, new Vector3 (GridPositions.GetVector (x, y).x, GridPositions.GetVector (x, y).y, zPiecePosition),Quaternion.identity), color);
			PlayingPieces [x, y].pieceScript.currentStrenght = type;
			PlayingPieces [x, y].pieceScript.spcl_type = spcl;
			PlayingPieces [x, y].pieceScript.state = spclSta.spStaNormal;
			PlayingPieces [x, y].Selected = false;
			PlayingPieces [x, y].Piece.transform.localScale = candyScale;
			PlayingPieces [x, y].pieceScript.backflag=BackFlag.ok;
		}
	}

	void FragmentEffect(int x,int y,Material mat){
		// The effect sits at the tile's local x and y with z -10. Its child named spark 08 gets
		// the given material, and layer 8 is set on the root object only.
		GameObject fragment = (GameObject)GameObject.Instantiate (IceDestroyedEffect, new Vector3( grid[x,y].Tile.gameObject.transform.localPosition.x,grid[x,y].Tile.gameObject.transform.localPosition.y,-10), Quaternion.identity);
		Transform spark=fragment.transform.Find ("spark 08");
		spark.GetComponent<Renderer> ().material = mat;
		fragment.transform.localScale = generalScale;
		fragment.layer = 8;
	}

	/// <summary>
	/// Returns true while the board is busy: a destroy animation, a slide in progress, or any
	/// wrapped or special piece on the board, and the scan stops at the first such piece. With win
	/// set and _OverNum still 0 it also sets that special off, so leftover specials fire one per
	/// call before any conversion. Once _OverNum is above 0, a special only holds conversion back.
	/// </summary>
	bool ForCheck_SpclType() {
		if (destroyed) {//destroy animation
			return true;
		} 
		if(slideDownFlag>0 ||slideDownsta != slideSta.slideNormal){
			return true;
		}
		for (int i = 0; i < columns; i++) {//destroy animation over
			for (int j = 0; j < rows; j++) {
				if(PlayingPieces[i,j]!=null && PlayingPieces[i,j].pieceScript!=null){
					if(PlayingPieces [i, j].pieceScript.isWrapped){
						// A wrapped piece raises CanSetclear_Bool, the same flag the tools raise
						// after changing the board.
						CanSetclear_Bool=true;
						return true;
					}else if (PlayingPieces [i, j].pieceScript.spcl_type != spclType.spTypeNormal) {//check special candy
						if (win && _OverNum<=0) {
							check_SpclType (i, j);
						}
						return true;
					} else if (PlayingPieces [i, j].pieceScript.isWrapped || PlayingPieces [i, j].pieceScript.isColor) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Each call converts at most one cell, and only when the board is idle and MoveNum is above 0.
	/// </summary>
	public void overChangePieces () {
		
		if(ForCheck_SpclType()){return;}
		
		if (MoveNum<= 0) {
			return;
		} else {
			int randomx = Random.Range (0, columns);
			int randomy = Random.Range (0, rows);
			// Setting i to -1 restarts the scan after the loop's i++, so the search repeats until
			// the random cell is not in overChange_list.
			for (int i = 0; i < overChange_list.Count; i++) {
				if (overChange_list [i] [0] == randomx && overChange_list [i] [1] == randomy) {
					i = -1;
					randomx = Random.Range (0, columns);
					randomy = Random.Range (0, rows);
				}
			}
			if(PlayingPieces[randomx,randomy]!=null){
				// A cell that fails these checks uses no move and is not recorded; a later call
				// draws a new cell.
				if (PlayingPieces [randomx, randomy].Type != PieceColour.Vines && PlayingPieces [randomx, randomy].Type != PieceColour.hexapodPiece && PlayingPieces [randomx, randomy].Type != PieceColour.Null
				    && PlayingPieces [randomx, randomy].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces [randomx, randomy].Type) && PlayingPieces [randomx, randomy].Type != PieceColour.Chomper && PlayingPieces [randomx, randomy].pieceScript.isCage != true
				    && !PlayingPieces [randomx, randomy].pieceScript.isBombPiece && PlayingPieces [randomx, randomy].pieceScript.spcl_type == spclType.spTypeNormal && !PlayingPieces [randomx, randomy].pieceScript.isReDestroy
				    && PlayingPieces [randomx, randomy].pieceScript.isChangeEffectColor == false) {
					overChange_list.Add (new int[] { randomx, randomy });
					PieceColour cheColor=PlayingPieces[randomx,randomy].Type;
					// cheType is 1 or 2 because the upper bound is exclusive, and it goes with the
					// colour to ChangeEffectColor when the scale tween ends.
					int cheType=Random.Range(1,3);
					int[] changeArr=new int[]{randomx, randomy,cheType,(int)cheColor,1};
					PlayingPieces [randomx, randomy].pieceScript.isChangeEffectColor = true;
					GSTweenExtends.ScaleTo(PlayingPieces[randomx,randomy].pieceScript.gameObject,"scale",new Vector3(2.85f,2.85f,2.85f),"time",0.111f,"delay",changeDelay,"oncomplete","ChangeEffectColor","oncompleteparams",changeArr,"oncompletetarget",this.gameObject);
					ScoresManager.AddPoints (PointChange);
					// Each conversion starts 0.25 s after the previous one. With MoveNum 3, three
					// successful calls schedule tweens at changeDelay, +0.25 and +0.5, add 3 ×
					// PointChange and leave MoveNum at 0.
					changeDelay+=0.25f;
					MoveNum = MoveNum - 1;
					_OverNum=_OverNum+1;
					if (MoveNum <=0) {
						MoveNum = 0;
					}
				}
			}

		}
	}


	/// <summary>
	/// Each tween starts from the object's current local position, so pieces and tiles keep their
	/// layout while sliding 40 units left; the drop and tunnel markers are destroyed instead of
	/// moved.
	/// </summary>
	public void GameOverBoardReturn () {
		
		for (int i = 0; i < columns; i++) {
			for (int j = 0; j < rows; j++) {
				if(PlayingPieces[i,j]!=null){
					Vector3 vecter = PlayingPieces [i, j].pieceScript.gameObject.transform.localPosition;
					GSTweenExtends.MoveTo (PlayingPieces [i, j].pieceScript.gameObject, "position", new Vector3 (vecter.x - 40f, vecter.y, vecter.z), "time", 0.7f, "EaseType", iTween.EaseType.linear);
				}
				if (grid [i, j] != null) {
					Vector3 veter2 = grid [i, j].Tile.gameObject.transform.localPosition;
					GSTweenExtends.MoveTo (grid [i, j].Tile.gameObject, "position", new Vector3 (veter2.x - 40f, veter2.y, veter2.z), "time", 0.7f, "EaseType", iTween.EaseType.linear);
				}
			}
		}
		for (int i = _downArr.Count - 1; i >= 0; i--) {
			GameObject _d = _downArr [i];
			Destroy (_d);
			_d = null;
		}
		for (int i = TunnelArr.Count - 1; i >= 0; i--) {
			GameObject _t= TunnelArr [i];
			Destroy (_t);
			_t = null;
		}
	}

	/// <summary>
	/// If the cell is empty, the fallback scan's break leaves only the row loop, so the target
	/// becomes the smallest-row piece of the highest-numbered column that has a piece. Example:
	/// with pieces only at (1,0) and (4,2), it picks (4,2).
	/// </summary>
	public void brushTool (int _x,int _y) {

		if (PlayingPieces [_x, _y] == null) {
			myglobal.GLlogError("brushTool "+_x+","+_y+" = null");
			for (int i = 0; i < columns; i++) {
				for (int j = 0; j < rows; j++) {
					if (PlayingPieces [i, j] != null) {
                        _x = i;
                        _y = j;
						break;
					}
				}
			}
		}
		if (PlayingPieces [_x, _y] == null) {
			return;
		}
		// The colour is read before destroy_Pieces clears the cell, and NewSpecialPieces rebuilds
		// the cell as a special of that colour with the state cast from cheType (1 or 2).
		PieceColour cheColor = PlayingPieces [_x, _y].Type;
		int cheType = Random.Range (1, 3);
		useBrush = true;
		clearCnt = 0;
		destroy_Pieces (_x, _y, true);
		GameObject sound=GameObject.Find("sound_tool");
		sound.GetComponent<AudioSource> ().Play ();
		NewSpecialPieces (_x, _y, (spclSta)cheType, (int)cheColor);
		Destroy (GameObject.Find ("Brush_spr(Clone)"));
		// Only plain, eligible pieces are set back to candyScale; excluded kinds keep their
		// current scale.
		for (int i = 0; i < columns; i++) {
			for (int j = 0; j < rows; j++) {
				if (PlayingPieces [i, j] != null && PlayingPieces [i, j].pieceScript.spcl_type == spclType.spTypeNormal && !PlayingPieces[i,j].pieceScript.isBombPiece
				    && !PlayingPieces [i, j].pieceScript.isCage && PlayingPieces [i, j].Type != PieceColour.hexapodPiece && PlayingPieces [i, j].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces [i, j].Type)
				    && PlayingPieces [i, j].Type != PieceColour.Vines && PlayingPieces [i, j].Type != PieceColour.Chomper && PlayingPieces [i, j].Type != PieceColour.Null && !PlayingPieces [i, j].pieceScript.isAddTime) {
					PlayingPieces [i, j].pieceScript.gameObject.transform.localScale = candyScale;
				}
			}
		}

		Brush_spr = (GameObject)GameObject.Instantiate (Brush_spr2);
		Brush_spr.transform.parent = GameTransform;
		Brush_spr.transform.localScale = new Vector3 (3.25f, 5, 0.4769606f);
		Brush_spr.transform.localPosition = new Vector3 (PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.y - 1f, -17);
		// The brush sprite moves 2.5 units down in 0.4 s, and the tween calls des_Brush_spr on
		// this object when it ends.
		GSTweenExtends.MoveTo (Brush_spr, "position", new Vector3 (PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.y - 3.5f, -17), "time", 0.4f, "EaseType", iTween.EaseType.linear,"oncomplete","des_Brush_spr","oncompletetarget",this.gameObject);

		int _num = PlayerPrefs.GetInt ("Brush_num");
		UIController_Game.BrushButton.GetComponent<GSUIClick>().MethodName="Brush_exp";
		GameObject bg=GameObject.Find("BrushBg");
		bg.GetComponent<UISprite>().spriteName="Dark_Brush";
	}
	/// <summary>
	/// With openBrush set, this also removes gameController1's brush sprite, clears the flag and
	/// calls board_false before button_set_true; otherwise only button_set_false runs.
	/// </summary>
	private void des_Brush_spr(){
		if (Brush_spr != null) {
			Destroy (Brush_spr);
			Brush_spr=null;
		}
		if (GameController1.openBrush == false) {
			UIController_Game.button_set_false ();
		} else {
			if(gameController1.Brush_spr!=null){
				Destroy(gameController1.Brush_spr);
				gameController1.Brush_spr=null;
			}
			GameController1.openBrush = false;
			board_false ();
			UIController_Game.button_set_true ();
		}
		gameController1._returnBar ();
	}
	/// <summary>
	/// Two-tap selection counted by exchangeNum, using the same empty-cell fallback as brushTool.
	/// The first tap records the cell, enlarges it and adds a pulsing frame. The second tap is
	/// accepted only if it is orthogonally adjacent; otherwise exchangeNum drops back to 1 and the
	/// next tap tries again. Example: after a first tap on (2,3), a tap on (4,3) is refused and a
	/// tap on (3,3) sets Exchange_Ready.
	/// </summary>
	public void ExchangeTool (int _x,int _y) {
		if (PlayingPieces [_x, _y] == null) {
			myglobal.GLlogError("ExchangeTool "+_x+","+_y+" = null");
			for (int i = 0; i < columns; i++) {
				for (int j = 0; j < rows; j++) {
					if (PlayingPieces [i, j] != null) {
						_x = i;
						_y = j;
						break;
					}
				}
			}
		}
		if (PlayingPieces [_x, _y] == null) {
			return;
		}
		if (exchangeNum == 0) {
			Exchange_x = _x;
			Exchange_y = _y;
			iTween.ScaleTo (PlayingPieces [_x, _y].pieceScript.gameObject, iTween.Hash ("scale", new Vector3 (candyScale.x + 0.5f, candyScale.y + 0.5f, candyScale.z), "time", 0.2f, "EaseType", iTween.EaseType.linear));
			PlayingPieces [_x, _y].pieceScript.ExChange = true;
			GameObject Light_frame = (GameObject)GameObject.Instantiate (Light_frame2);
			Light_frame.name="Light_frame1";
			Light_frame.transform.parent = GameTransform;
			Light_frame.transform.localPosition = new Vector3 (PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.y, -0.5f);
			Light_frame.transform.localScale = new Vector3(candyScale.x+0.5f, candyScale.y+0.5f);
			iTween.ScaleTo (Light_frame, iTween.Hash ("scale", new Vector3 (candyScale.x + 0.2f, candyScale.y + 0.2f), "time", 1, "LoopType", iTween.LoopType.pingPong, "EaseType", iTween.EaseType.linear));
		}
		// After a pair is accepted, further taps only raise exchangeNum past 2 until _Exchange
		// sets it back to 0.
		exchangeNum = exchangeNum + 1;
		if (exchangeNum == 2) {
			if (_x == Exchange_x - 1 && _y == Exchange_y || _x == Exchange_x + 1 && _y == Exchange_y || _x == Exchange_x && _y == Exchange_y - 1 || _x == Exchange_x && _y == Exchange_y + 1) {
				Exchange_Ready = true;
				GameObject Light_frame = (GameObject)GameObject.Instantiate (Light_frame2);
				// The frames are named Light_frame1 and Light_frame2 so _Exchange can find and
				// destroy them by name.
				Light_frame.name="Light_frame2";
				Light_frame.transform.parent = GameTransform;
				Light_frame.transform.localPosition = new Vector3 (PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces [_x, _y].pieceScript.gameObject.transform.localPosition.y, -0.5f);
				Light_frame.transform.localScale =  new Vector3(candyScale.x+0.5f, candyScale.y+0.5f);
				iTween.ScaleTo (Light_frame, iTween.Hash ("scale", new Vector3 (candyScale.x + 0.2f, candyScale.y + 0.2f), "time", 1, "LoopType", iTween.LoopType.pingPong, "EaseType", iTween.EaseType.linear));
				iTween.ScaleTo (PlayingPieces [_x, _y].pieceScript.gameObject, iTween.Hash ("scale", new Vector3 (candyScale.x + 0.5f, candyScale.y + 0.5f, candyScale.z), "time", 0.2f, "EaseType", iTween.EaseType.linear));
				Exchange_x2 = _x;
				Exchange_y2 = _y;
				GameObject lightfra = GameObject.Find ("Light_frame");
				if (lightfra != null) {
					Destroy (lightfra);
					lightfra = null;
				}
			} else {
				exchangeNum = exchangeNum - 1;
			}
		}
	}
	public void start_Exchange(){
		// Clearing Exchange_Ready first makes a repeat call do nothing until a new pair is chosen.
		// Both pieces shrink back to candyScale, and only the first cell's tween calls _Exchange,
		// passing the second cell.
		if(Exchange_Ready){
			Exchange_Ready = false;
			clearCnt = 0;
			useExchange = true;
			GameObject sound=GameObject.Find("sound_tool");
			sound.GetComponent<AudioSource> ().Play ();
			int[] _newArr=new int[]{Exchange_x2,Exchange_y2};
			iTween.ScaleTo (PlayingPieces [Exchange_x2, Exchange_y2].pieceScript.gameObject, iTween.Hash ("scale", new Vector3 (candyScale.x, candyScale.y, candyScale.z), "time", 0.2f, "EaseType", iTween.EaseType.linear));
			iTween.ScaleTo (PlayingPieces [Exchange_x, Exchange_y].pieceScript.gameObject, iTween.Hash ("scale", new Vector3 (candyScale.x, candyScale.y, candyScale.z), "time", 0.2f, "EaseType", iTween.EaseType.linear,"oncomplete","_Exchange","oncompleteparams",_newArr,"oncompletetarget",this.gameObject));
		
		}
	}
	private void _Exchange(int[] _arr){
		int _x=_arr[0];int _y=_arr[1];
		GSTweenExtends.MoveTo (PlayingPieces [Exchange_x, Exchange_y].pieceScript.gameObject, "position", new Vector3 (GridPositions.GetVector (_x, _y).x, GridPositions.GetVector (_x, _y).y, zPiecePosition), "time", 0.2f, "EaseType", iTween.EaseType.linear);
		GSTweenExtends.MoveTo (PlayingPieces [_x, _y].pieceScript.gameObject, "position", new Vector3 (GridPositions.GetVector (Exchange_x, Exchange_y).x, GridPositions.GetVector (Exchange_x, Exchange_y).y, zPiecePosition), "time", 0.2f, "EaseType", iTween.EaseType.linear);
		// The array entries swap at once while the pieces are still moving over 0.2 s. After the
		// swap, PlayingPieces[_x, _y] holds the first-tapped piece, the one ExchangeTool marked
		// with ExChange.
		PlayingPiece middleBlock = PlayingPieces [_x, _y];
		PlayingPieces [_x, _y] = PlayingPieces [Exchange_x, Exchange_y];
		PlayingPieces [Exchange_x, Exchange_y] = middleBlock;
		PlayingPieces [_x, _y].pieceScript.ExChange = false;
		CanSetclear_Bool = true;
		GameObject lightfra1 = GameObject.Find ("Light_frame2");
		if (lightfra1 != null) {
			Destroy (lightfra1);
			lightfra1 = null;
		}
		GameObject lightfra2 = GameObject.Find ("Light_frame1");
		if (lightfra2 != null) {
			Destroy (lightfra2);
			lightfra2 = null;
		}
		GameObject lightfra = GameObject.Find ("Light_frame");
		if (lightfra != null) {
			Destroy (lightfra);
			lightfra = null;
		}
		// The local count drops before the server deduction is sent, and prop 2101707 is the one
		// stored under Exchange_num.
		int _num = PlayerPrefs.GetInt ("Exchange_num");
		PlayerPrefs.SetInt ("Exchange_num", _num - 1);
		deductProp (2101707);
		exchangeNum = 0;
		gameController1._returnBar ();
		if (GameController1.openExchange == false) {
			UIController_Game.button_set_false ();
		} else {
			GameController1.openExchange = false;
			board_false ();
			UIController_Game.button_set_true ();
		}
		if (PlayerPrefs.GetInt ("Exchange_num") != 0) {//when exchange>0
			GameObject ExchangeLabel = GameObject.Find ("ExchangeLabel");
			ExchangeLabel.GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Exchange_num").ToString ();
		} else {//when exchange==0
			GameObject ExchangeLabel = GameObject.Find ("ExchangeLabel");
			ExchangeLabel.GetComponent<UILabel> ().text = " ";
			GameObject ExchangeNum = GameObject.Find ("ExchangeNum");
			ExchangeNum.GetComponent<UISprite> ().spriteName = "shuzi01";
		}

		useExchange = false;
		if (levelStyle == LevelType.collectpass) {
			checkHexapod ();
		}
	}

	/// <summary>
	/// Works in two steps: this call spends the prop, updates the UI and remembers the cell, and
	/// BombAnimationOver runs the explosion and scoring 1.2 s later through Invoke. The empty-cell
	/// fallback picks the same cell as in brushTool.
	/// </summary>
	public void BombTool(int x,int y){

		if (PlayingPieces [x, y] == null) {
			myglobal.GLlogError("BombTool "+x+","+y+" = null");
			for (int i = 0; i < columns; i++) {
				for (int j = 0; j < rows; j++) {
					if (PlayingPieces [i, j] != null) {
						x = i;
						y = j;
						break;
					}
				}
			}
		}
		if (PlayingPieces [x, y] == null) {
			return;
		}


		clearCnt = 0;
		GameObject bom = (GameObject)Instantiate (BombSprite2);
		bom.transform.localPosition =new Vector3 (PlayingPieces [x, y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces [x, y].pieceScript.gameObject.transform.localPosition.y, -10);
		bom.transform.parent = GameTransform;
		GameObject sound=GameObject.Find("sound_tool");
		sound.GetComponent<AudioSource> ().Play ();
		// Prop 2101703 is stored under Bomb_num, and the local count drops here whatever the
		// server later replies to deductProp.
		int num = PlayerPrefs.GetInt ("Bomb_num")-1;
		PlayerPrefs.SetInt ("Bomb_num",num);
		deductProp (2101703);
		if (num != 0) {
			GameObject BombLabel = GameObject.Find ("BombLabel");
			BombLabel.GetComponent<UILabel> ().text = num.ToString();
		} else {//when bomb is 0
			GameObject BombLabel = GameObject.Find ("BombLabel");
			BombLabel.GetComponent<UILabel> ().text = " ";
			GameObject BombNum = GameObject.Find ("BombNum");
			BombNum.GetComponent<UISprite>().spriteName= "shuzi01";
			BombNum.transform.localScale=new Vector3(30.1f,29.24f,1);
		}
		for (int i = 0; i < columns; i++) {
			for (int j = 0; j < rows; j++) {
				if (PlayingPieces [i, j] != null &&!PlayingPieces [i, j].pieceScript.isCage && PlayingPieces [i, j].Type != PieceColour.hexapodPiece && PlayingPieces [i, j].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces [i, j].Type)
				    && PlayingPieces [i, j].Type != PieceColour.Vines && PlayingPieces [i, j].Type != PieceColour.Chomper && PlayingPieces [i, j].Type != PieceColour.Null) {
					PlayingPieces [i, j].pieceScript.gameObject.transform.localScale = candyScale;
				}
			}
		}
		Destroy (GameObject.Find ("BombSprite(Clone)"));
		// Invoke cannot pass arguments, so the cell reaches BombAnimationOver through bomb_x and
		// bomb_y, which must stay unchanged until it runs.
		bomb_x = x;
		bomb_y = y;
		GameController1.BombOpen=false;
		BombOpen = false;
		GameObject aperture = GameObject.Find ("Aperture(Clone)");
		if (aperture != null) {
			Destroy (aperture);
			aperture = null;
		}
		Invoke ("BombAnimationOver",1.2f);
	}
	// 用掉的道具在服务器上扣除（PROPS_DEDUCT），重新进入游戏时不会回来
	void deductProp(int propsId){
		SeverInfo.MsgData msg = new SeverInfo.MsgData ();
		msg.type = SeverInfo.MsgType.PROPS_DEDUCT;
		msg.props_id = propsId;
		msg.num = 1;
		AFEngine.MsgDispatch.SendMsg ((int)ModuleID.UI, msg, false);
	}
	/// <summary>
	/// The explosion, sound, camera shake and vibration start first, and _BombTool scores the
	/// stored cell last, after count_bool has been cleared.
	/// </summary>
	void BombAnimationOver(){
		count_bool = false;
		GameObject Comic = (GameObject)Instantiate (FX_Comic_Explosion_2_Medium_KABOOM2);
		Comic.transform.localPosition = PlayingPieces [bomb_x, bomb_y].pieceScript.gameObject.transform.localPosition;
		Comic.layer = 8;
		GameObject sound_Bomb=GameObject.Find("sound_Bomb");
		sound_Bomb.GetComponent<AudioSource> ().Play ();
		Comic.transform.parent = GameTransform;
		Camera_shake = GameObject.Find ("Main Camera");
		CameraContrillers Camera_control = Camera_shake.GetComponent<CameraContrillers> ();
		Camera_control.ShakeOpen = true;
		Camera_control.Shake ();
		Handheld.Vibrate ();
		_BombTool (bomb_x, bomb_y);
	}
}
