/*
 * Sets up per-level board state, applies the pre-game boosters the player chose to random plain
 * pieces, runs the worm-plant obstacles, draws blockers and tunnel markers, drives a scripted
 * tutorial swipe, and tests whether a move makes a horizontal three-in-a-row. InitStatic resets
 * the shared grids and counters, and StartTool reads PlayerPrefs counts and myglobal.Tool_arr,
 * swaps in booster pieces and lowers the stored counts. A worm's cells pass through CheckWorm,
 * CheckWormOver, WormMove, WormMoveOver and AddWormScore, with the tween completion calling back
 * by method name on this object. CheckTileMatchX rebuilds the intGrid snapshot through FillIntGrid
 * on every call and swaps two entries in it, so the real PlayingPieces grid is touched only
 * through Selected flags and hint effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

public partial class Board : MonoBehaviour {
    //初始化静态值
    private void InitStatic() {
        // Restores every shared field to its start value before a level is built. The board
        // defaults to 5 rows by 8 columns, while each grid array is allocated 10 by 10 and indexed
        // [column, row], so loops bounded by rows and columns use only part of them, and sizes up
        // to 10 fit without reallocation.
        rows = 5;
        columns = 8;
        levelStyle = LevelType.collectpass;
        addHexapodRound = 0;
        _Lgp = new List<GridPoint>();
        step = 0f;
        halfStep = 0f;
        startPosition = Vector3.zero;
        PlayingPieces = new PlayingPiece[10, 10];
        grid = new BoardTile[10, 10];
        gdesc = new int[10, 10];
        intGrid = new int[10, 10];
        CleanSlate = false;
        TimeOut = false;
        GamePaused = false;
        generalScale = Vector3.one;
        candyScale = Vector3.one;
        ActivePiece = new GridPoint();
        PlayerCanMove = true;
        // Clearing instance leaves it null until other code assigns it again.
        instance = null;
        tap = false;
        Bomb_num = 0;
        BombOpen = false;
        MoveNum = 0;
        Brush_num = 0;
        Exchange_num = 0;
        effect_one_x = 0;
        effect_one_y = 0;
        effect_two_x = 0;
        effect_two_y = 0;
        movefrom = new SlideType[10, 10];
        targetScore = new int[3];
    }

    //开始选择的道具
    private void StartTool() {
        // Each booster block runs only when its button exists in the scene. A stored count of zero
        // or less blanks the label and shows the shuzi01 sprite at a fixed scale. Otherwise the
        // label shows the count over the shuzi0 sprite. PlayerPrefs.GetInt returns 0 for a key
        // never saved, so a first run shows the empty state.
        GameObject bombNumObj = GameObject.Find("BombNum");
        if (GameObject.Find("BombButton") != null) {
            BombOpen = false;
            Bomb_num = PlayerPrefs.GetInt("Bomb_num");
            if (Bomb_num <= 0) {
                GameObject uiLabel = GameObject.Find("BombLabel");
                uiLabel.GetComponent<UILabel>().text = " ";
                bombNumObj.GetComponent<UISprite>().spriteName = "shuzi01";
                bombNumObj.transform.localScale = new Vector3(30.1f, 29.24f, 1f);
            } else {
                GameObject bombLabel = GameObject.Find("BombLabel");
                bombLabel.GetComponent<UILabel>().text = Bomb_num + "";
                bombNumObj.GetComponent<UISprite>().spriteName = "shuzi0";
            }
        }
        // The brush block only loads the count and hides the BrushNum sprite when it is positive.
        // It writes no label text.
        if (GameObject.Find("BrushButton") != null) {
            Brush_num = PlayerPrefs.GetInt("Brush_num");
			if (Brush_num > 0){
                GameObject brushNumObj = GameObject.Find("BrushNum");
                brushNumObj.GetComponent<UISprite>().enabled = false;
            }
        }
        // The exchange block mirrors the bomb block, using the Exchange keys and objects.
        GameObject exchNumObj = GameObject.Find("ExchangeNum");
        if (GameObject.Find("ExchangeButton") != null) {
            Exchange_num = PlayerPrefs.GetInt("Exchange_num");
            if (Exchange_num <= 0) {
                GameObject exchLabel = GameObject.Find("ExchangeLabel");
                exchLabel.GetComponent<UILabel>().text = " ";
                exchNumObj.GetComponent<UISprite>().spriteName = "shuzi01";
                exchNumObj.transform.localScale = new Vector3(30.1f, 29.24f, 1f);
            } else {
                GameObject exchLabel = GameObject.Find("ExchangeLabel");
                exchLabel.GetComponent<UILabel>().text = Exchange_num + "";
                exchNumObj.GetComponent<UISprite>().spriteName = "shuzi0";
            }
        }
        // Tool_arr holds one flag per chosen booster: index 0 gives a colour special, 1 a striped
        // or wrapped special, and 2 a king piece. Any nonzero value means the booster is applied.
        int [] toolArr = myglobal.Tool_arr;
        List<GridPoint> list = new List<GridPoint>();
        GridPoint item;
        item = new GridPoint();
        // Collects every cell holding a plain coloured piece: occupied, of normal special type,
        // not caged, not a bomb piece, and not an obstacle colour, cream or Null. Only these cells
        // can be turned into boosters.
        for (int k = 0; k < columns; k++) {
            for (int r = 0; r < rows; r++) {
                //特殊颜色块条件判断
                if (PlayingPieces[k, r] != null && PlayingPieces[k, r].pieceScript.spcl_type == spclType.spTypeNormal && !PlayingPieces[k, r].pieceScript.isCage && !PlayingPieces[k, r].pieceScript.isBombPiece && PlayingPieces[k, r].Type != PieceColour.Chomper && PlayingPieces[k, r].Type != PieceColour.hexapodPiece && PlayingPieces[k, r].Type != PieceColour.Vines && PlayingPieces[k, r].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[k, r].Type) && PlayingPieces[k, r].Type != PieceColour.Null) {
                    item.x = k;
                    item.y = r;
                    list.Add(item);
                }
            }
        }
        // With no candidate cell the method returns before Tool_arr is reset, so the chosen flags
        // stay set.
        if (list.Count <= 0) {
            return;
        }
        // Picks a random candidate and remembers the old piece's local position. It then destroys
        // that piece and creates the colour special at the same spot. A tween moves the new piece
        // to its grid slot after 0.6 s, over 0.7 s, so it appears to slide in from where the old
        // piece stood.
        if (toolArr[0] != 0) {
            int index = Random.Range(0, list.Count);
            int undo_x = list[index].x;
            int undo_y = list[index].y;
            item.x = undo_x;
            item.y = undo_y;
            if (PlayingPieces[undo_x, undo_y] != null) {
                float localX1 = PlayingPieces[undo_x, undo_y].pieceScript.gameObject.transform.localPosition.x;
                float localY1 = PlayingPieces[undo_x, undo_y].pieceScript.gameObject.transform.localPosition.y;
                destroy_Pieces(undo_x, undo_y, true);
                PlayingPieces[undo_x, undo_y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(localX1, localY1, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
                PlayingPieces[undo_x, undo_y].pieceScript.spcl_type = spclType.spTypecolor;
                PlayingPieces[undo_x, undo_y].pieceScript.state = spclSta.spStaNormal;
                PlayingPieces[undo_x, undo_y].Selected = false;
                PlayingPieces[undo_x, undo_y].Piece.transform.localScale = generalScale;
                // currentStrenght takes the cell's gdesc value cast to TileType, so the new piece
                // carries the cell's value just as the old one did.
                PlayingPieces[undo_x, undo_y].pieceScript.currentStrenght = (TileType) gdesc[undo_x, undo_y];
                iTween.MoveTo(PlayingPieces[undo_x, undo_y].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(undo_x, undo_y).x, GridPositions.GetVector(undo_x, undo_y).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                // The scale written last, candyScale, is the one the piece keeps.
                PlayingPieces[undo_x, undo_y].Piece.transform.localScale = candyScale;
                PlayingPieces[undo_x, undo_y].pieceScript.backflag = BackFlag.ok;
                // Spends one booster from the saved stock by reading and rewriting the key, so a
                // stock of 3 becomes 2.
                int colorNum = PlayerPrefs.GetInt("Color_num");
                PlayerPrefs.SetInt("Color_num", colorNum - 1);
                // Removing the used cell keeps a later booster in this method from landing on the
                // same spot.
                list.Remove(item);
            }
        }
        if (toolArr[1] != 0) {
            int index = Random.Range(0, list.Count);
            int x = list[index].x;
            int y = list[index].y;
            item.x = x;
            item.y = y;
            if (PlayingPieces[x, y] != null) {
                // The PieceColour value is used as the index into the special prefab lists, so
                // position i in those lists must hold the prefab for colour i.
                int type = (int) PlayingPieces[x, y].Type;
                float posX = PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.x;
                float posY = PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.y;
                destroy_Pieces(x, y, true);
                // Random.Range(0, 2) on ints returns 0 or 1, so two coin flips pick the shape.
                // Half the time the piece is striped, with X and Y a quarter each, and half the
                // time it is wrapped from piecesToUseSpecialS.
                if (Random.Range(0, 2) == 1) {
                    if (Random.Range(0, 2) == 0) {
                        PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialX[type], new Vector3(posX, posY, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                        PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypeXstriped;
                    }
                    else {
                        PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialY[type], new Vector3(posX, posY, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                        PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypeYstriped;
                    }
                }
                else {
                    PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialS[type], new Vector3(posX, posY, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                    PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypewrapped;
                }
                PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
                PlayingPieces[x, y].Selected = false;
                PlayingPieces[x, y].Piece.transform.localScale = generalScale;
                PlayingPieces[x, y].pieceScript.currentStrenght = (TileType) gdesc[x, y];
                // Uses the same slide-in tween and final scale as the colour booster.
                iTween.MoveTo(PlayingPieces[x, y].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                // The striped or wrapped booster draws on the Bottled_num stock.
                int bottledNum = PlayerPrefs.GetInt("Bottled_num");
                PlayerPrefs.SetInt("Bottled_num", bottledNum - 1);
                list.Remove(item);
            }
        }
        if (toolArr[2] != 0) {
            int index = Random.Range(0, list.Count);
            int x = list[index].x;
            int y = list[index].y;
            item.x = x;
            item.y = y;
            if (PlayingPieces[x, y] != null) {
                int type = (int) PlayingPieces[x, y].Type;
                float posX = PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.x;
                float posY = PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.y;
                destroy_Pieces(x, y, true);
                // Swaps in the king prefab of the same colour. The piece stays spTypeNormal and is
                // marked only by isKing.
                PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseKingPieces[type], new Vector3(posX, posY, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypeNormal;
                PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
                PlayingPieces[x, y].Selected = false;
                PlayingPieces[x, y].Piece.transform.localScale = generalScale;
                PlayingPieces[x, y].pieceScript.currentStrenght = (TileType) gdesc[x, y];
                iTween.MoveTo(PlayingPieces[x, y].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                PlayingPieces[x, y].pieceScript.isKing = true;
                PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                int kingNum = PlayerPrefs.GetInt("King_num");
                PlayerPrefs.SetInt("King_num", kingNum - 1);
                list.Remove(item);
            }
        }
        // Replacing Tool_arr with a fresh zeroed array makes the chosen boosters apply once per
        // level.
        myglobal.Tool_arr = new int[3];
    }

    //蠕虫植物实例化
    private void InstantiateWorm(int x, int y) {
        // Picks the prefab from the cell's wormParam code. The four head directions map to
        // WormPieces 0 to 3 and the four bend shapes map to 4 to 7, so the WormPieces array must
        // follow that order.
        GameObject proper = null;
        switch (((WormBodyStyle) wormParam[x, y])) {
            case WormBodyStyle.headUP:
                proper = WormPieces[0];
                break;
            case WormBodyStyle.headDOWN:
                proper = WormPieces[1];
                break;
            case WormBodyStyle.headLEFT:
                proper = WormPieces[2];
                break;
            case WormBodyStyle.headRIGHT:
                proper = WormPieces[3];
                break;
            case WormBodyStyle.body_LEFT_UP:
                proper = WormPieces[4];
                break;
            case WormBodyStyle.body_LEFT_DOWN:
                proper = WormPieces[5];
                break;
            case WormBodyStyle.body_RIGHT_UP:
                proper = WormPieces[6];
                break;
            case WormBodyStyle.body_RIGHT_DOWN:
                proper = WormPieces[7];
                break;
        }
        // The sprite sits 40 units right of the grid point, 0.01 past the tile depth in z. It is
        // stored in wormObj so later steps can find it by cell.
        GameObject worm = Instantiate(proper, new Vector3(GridPositions.GetVector(x, y).x + 40f, GridPositions.GetVector(x, y).y, zTilePosition + 0.01f), Quaternion.identity) as GameObject;
        worm.transform.localScale = generalScale;
        wormObj[x, y] = worm;
    }
    //检查蠕虫植物
    private void CheckWorm(int x, int y) {
        // Only cells that belong to a worm react. The sprite is nudged 0.02 lower in z, and then
        // every worm is checked again for release.
        if (wormParam[x, y] != 0) {
            if (wormObj[x, y] != null) {
                wormObj[x, y].transform.localPosition = new Vector3(wormObj[x, y].transform.localPosition.x, wormObj[x, y].transform.localPosition.y, wormObj[x, y].transform.localPosition.z - 0.02f);
            }
            CheckWormOver();
        }
    }
    //蠕虫植物检查结束
    private void CheckWormOver() {
        // A worm is freed once none of its cells is ICE or ICE2 in gdesc. Each wormList entry is a
        // list of {x, y} pairs. For example, a worm over (2,1) and (2,2) with (2,2) still ICE2
        // gives freeCount 1 of 2, so it stays.
        List<List<int[]>> list = new List<List<int[]>>();
        for (int i =0; i < wormList.Count; i++) {
            List<int[]> arr = wormList[i];
            int freeCount = 0;
            for (int j = 0; j < arr.Count; j++) {
                int x = arr[j][0];
                int y = arr[j][1];
                if (gdesc[x, y] != GemDesc.ICE && gdesc[x, y] != GemDesc.ICE2) {
                    freeCount++;
                }
            }
            if (freeCount == arr.Count) {
                list.Add(arr);
            }
        }
        // Freed worms are gathered first and removed in a second loop, because removing from
        // wormList while the first loop indexes it would skip entries.
        for (int k =0; k < list.Count; k++) {
            List<int[]> worm = list[k];
            wormList.Remove(worm);
            WormMove(worm);
        }
    }

    //蠕虫植物移动
    private void WormMove(List<int[]> arr) {
        // Reparents every cell sprite of the worm under a new empty object so the whole worm moves
        // and scales as one. Every cell in the list needs a sprite in wormObj at this point.
        GameObject wormGroup = new GameObject();
        for (int i =0; i < arr.Count; i++) {
            int x = arr[i][0];
            int y = arr[i][1];
            wormObj[x, y].transform.parent = wormGroup.transform;
        }
        // A fresh GameObject has no parent, so these values are its world position and scale at
        // creation.
        Vector3 localPosition = wormGroup.transform.localPosition;
        Vector3 localScale = wormGroup.transform.localScale;
        float offsetX = 0f;
        float targetX = 10f;
        if (wormGroup.transform.childCount > 0) {
            // The first segment's local x picks the motion. An x of 0 or more nudges the worm 2
            // units left, and a negative x nudges it 2 right. The final x is 10 unless that
            // segment lies beyond 5, in which case it is 0. For example, x 3 gives -2 then 10, x 7
            // gives -2 then 0, and x -4 gives +2 then 10.
            offsetX = (wormGroup.transform.GetChild(0).localPosition.x >= 0f) ? -2f : 2f;
            if (wormGroup.transform.GetChild(0).localPosition.x > 5f) {
                targetX = 0f;
            }
        }
        // The first two tweens shift the worm 2 in z, nudge it sideways and grow it by 0.1. After
        // a 1 s delay the third flies it to (targetX, 33) over 1.5 s, then calls WormMoveOver on
        // this board with the group as its argument.
        GSTweenExtends.MoveTo(wormGroup, new object[] { "position", new Vector3(localPosition.x + offsetX, localPosition.y, localPosition.z - 2f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
        GSTweenExtends.ScaleTo(wormGroup, new object[] { "scale", new Vector3(localScale.x + 0.1f, localScale.y + 0.1f, localScale.z), "time", 0.8f, "EaseType", iTween.EaseType.linear });
        GSTweenExtends.MoveTo(wormGroup, new object[] { 
            "position", new Vector3(targetX, 33f, localPosition.z - 2f), "delay", 1f, "time", 1.5f, "oncomplete", "WormMoveOver", "oncompleteparams", wormGroup, "oncompletetarget", base.gameObject
         });
    }

    //蠕虫植物移动结束
    private void WormMoveOver(GameObject go) {
        // Destroying the group also destroys the segment sprites parented under it. Setting go to
        // null only clears the local parameter.
        Destroy(go);
        go = null;
        AddWormScore();
    }
    private void AddWormScore() {
        // The label shows how many worms have been freed: hexapod_one_start minus the worms still
        // in wormList, formatted through hex_oneStr. For example, a start of 3 with 1 worm left
        // shows 2.
        hexapod_oneNum = wormList.Count;
        hexapod_oneLabel.GetComponent<UILabel>().text = string.Format(hex_oneStr, hexapod_one_start - hexapod_oneNum);
    }
    //延时1.3秒后显示数据
    IEnumerator showData() {
        // Waits 1.3 s, then clears the two tracking lists before filling them with new blockers
        // and tunnel markers.
        yield return new WaitForSeconds(1.3f);
        _downArr.Clear();
        TunnelArr.Clear();
        if (levelStyle == LevelType.collectpass) {
            //在地形有障碍的地方生成路障
            for (int i = 0; i < columns; i++) {
                for (int j = 0; j < rows; j++) {
                    // In collectpass levels a blocker is drawn under each existing tile whose
                    // mapParam is 1.
                    if (grid[i, j] != null && mapParam[i, j] == 1) {
                        GameObject blockObj = Instantiate(DownPrefabs2);
                        // The position is copied from the tile, 1.2 lower in y and 10 lower in z.
                        // No parent is set yet, so these are world coordinates. Assigning
                        // transform.parent afterwards keeps that world position.
                        blockObj.transform.localPosition = new Vector3(grid[i, j].Tile.gameObject.transform.localPosition.x, grid[i, j].Tile.gameObject.transform.localPosition.y - 1.2f, grid[i, j].Tile.gameObject.transform.localPosition.z - 10f);
                        blockObj.transform.parent = GameObject.Find("GameObject").transform;
                                                      
                        blockObj.transform.localScale = candyScale * 0.4f;
                        _downArr.Add(blockObj);
                    }
                }
            }
        }
        for (int i = 0; i < columns; i++) {
            for (int j = 0; j < rows; j++) {
                // A cell whose movefrom type is Appoint or BeginorAppoint receives pieces from the
                // cell at (movefrom.x, movefrom.y). An up tunnel is drawn half a tile above the
                // receiving cell, and a down tunnel about half a tile below the source cell. Both
                // go into TunnelArr.
                if (movefrom[i, j].type == (int) MoveType.Appoint || movefrom[i, j].type == (int) MoveType.BeginorAppoint) {
                    GameObject upTunnel = Instantiate(UpTunnel2);
                    upTunnel.transform.localPosition = new Vector3(grid[i, j].Tile.gameObject.transform.localPosition.x, grid[i, j].Tile.gameObject.transform.localPosition.y + generalScale.y / 2f, grid[i, j].Tile.gameObject.transform.localPosition.z - 1.23f);
                    upTunnel.transform.localScale = candyScale;
                    TunnelArr.Add(upTunnel);
                    int fromX = movefrom[i, j].x;
                    int fromY = movefrom[i, j].y;
                    GameObject downTunnel = Instantiate(DownTunnel2);
                    downTunnel.transform.localPosition = new Vector3(grid[fromX, fromY].Tile.gameObject.transform.localPosition.x, grid[fromX, fromY].Tile.gameObject.transform.localPosition.y - generalScale.y / 1.9f, grid[fromX, fromY].Tile.gameObject.transform.localPosition.z - 1.23f);
                    downTunnel.transform.localScale = candyScale;
                    TunnelArr.Add(downTunnel);
                }
            }
        }
        //点击暂停后显示数据
        if(gameController1.stop_Bool ){
           gameController1.stop_Click();
         }
        // The game UI data is shown only after the markers exist, and after stop_Click has run
        // when stop_Bool was set.
        UIController_Game.showData();
    }
    public void teach() {
        //点击暂停后执行引导
        if (gameController1.stop_Bool) {
            gameController1.stop_Click();
        }
        this.teach_bg.SetActive(true);//显示引导蒙黑背景
          // The three booster buttons lose their colliders, so taps on them do nothing during the
          // guide.
          UIController_Game.BrushButton.GetComponent<Collider>().enabled = false;
          UIController_Game.BombButton.GetComponent<Collider>().enabled = false;
          UIController_Game.EcChangeButton.GetComponent<Collider>().enabled = false;
        //添游戏中的所有块不能随意移动
        for (int i = 0; i < columns; i++) {
            // Every occupied cell is locked with dragflag first. This must happen before the two
            // guide cells are unlocked below, or the loop would lock them again.
            for (int j = 0; j < rows; j++) {
                if (PlayingPieces[i, j] != null) {
                    PlayingPieces[i, j].pieceScript.dragflag = true;
                }
            }
        }
        //只允许引导的两个块移动
        PlayingPieces[4, 4].pieceScript.dragflag = false;
        // The guide requires pieces and tiles at (4,4), (5,3), (5,4) and (5,5), since none of
        // these cells is checked for null.
        PlayingPieces[5, 4].pieceScript.dragflag = false;
        //让所有三个块和他们下的块的位置变化下，为了防止在点击具生成的块不能让移动并且不和之前的块重叠在一起
        PlayingPieces[5, 5].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[5, 5].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[5, 5].pieceScript.gameObject.transform.localPosition.y, -4.5f);
        PlayingPieces[5, 4].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[5, 4].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[5, 4].pieceScript.gameObject.transform.localPosition.y, -4.5f);
        PlayingPieces[5, 3].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[5, 3].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[5, 3].pieceScript.gameObject.transform.localPosition.y, -4.5f);
        PlayingPieces[4, 4].pieceScript.gameObject.transform.localPosition = new Vector3(PlayingPieces[4, 4].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[4, 4].pieceScript.gameObject.transform.localPosition.y, -4.5f);
        grid[5, 5].Tile.transform.localPosition = new Vector3(grid[5, 5].Tile.transform.localPosition.x, grid[5, 5].Tile.transform.localPosition.y,-2.3f);
        grid[5, 4].Tile.transform.localPosition = new Vector3(grid[5, 4].Tile.transform.localPosition.x, grid[5, 4].Tile.transform.localPosition.y,-2.3f);
        grid[5, 3].Tile.transform.localPosition = new Vector3(grid[5, 3].Tile.transform.localPosition.x, grid[5, 3].Tile.transform.localPosition.y, -2.3f);
        grid[4, 4].Tile.transform.localPosition = new Vector3(grid[4, 4].Tile.transform.localPosition.x, grid[4, 4].Tile.transform.localPosition.y,-2.3f);
        float add_x =0;
        float add_y = 0;
        // When mUIFactorOriginal is above 1, the hand's target moves 0.8 right and 1.5 down.
        if (myglobal.mUIFactorOriginal > 1) {
            add_x = 0.8f;
            add_y = 1.5f;
        
        }
        //让手指和手指下的箭头走终点为5,5和5,4路线
        GSTweenExtends.MoveTo(body1, new object[] { 
            "position", new Vector3(4f + add_x, -47.6f - add_y, -13f), "time", 0.5f, "oncomplete", "MovePP", "oncompletetarget", base.gameObject
         });
    }
    /// <summary>
    /// Runs by name when the hand's first tween ends. A pingPong loop moves between the hand's
    /// current spot and the new x and repeats without end. With a factor of 1 the hand sweeps x 4
    /// to 6.6 at y -47.6. Above 1 it sweeps x 4.8 to 7.6 at y -49.1.
    /// </summary>
    void MovePP() {
        float add_x = 0;
        float add_y = 0;
        if (myglobal.mUIFactorOriginal > 1) {
            add_x = 1;
            add_y = 1.5f;

        }
        GSTweenExtends.MoveTo(body1, new object[] { 
            "position", new Vector3(6.6f + add_x, -47.6f - add_y, -13f), "time", 0.7f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear
         });
    }
    /// <summary>
    /// Builds the prefab lists for the level from the first maxPieces entries of each source list.
    /// Position i in every list is the prefab for colour i, which StartTool relies on when it
    /// indexes by PieceColour.
    /// </summary>
    private void GetPiecesToUse() {
        piecesToUseNormal.Clear();
        piecesToUseStrong.Clear();
        piecesToUseExtraStrong.Clear();
        piecesToUseSuperStrong.Clear();
        piecesToUseSpecialX.Clear();
        piecesToUseSpecialY.Clear();
        piecesToUseSpecialS.Clear();
        for (int i = 0; i < maxPieces; i++) {
            bool retry;
            int roll;
            // Each pass adds PiecesNormal[i] when it is not yet in piecesToUseNormal, so with
            // distinct prefabs the list ends as the first maxPieces entries in order.
            do {
                retry = true;
                roll = Random.Range(0, PiecesNormal.Count);
                GameObject item = PiecesNormal[i];
                if (!piecesToUseNormal.Contains(item)) {
                    piecesToUseNormal.Add(item);
                    retry = false;
                }
            } while (retry);
            // Strong variants are optional. A source list shorter than maxPieces leaves the later
            // colours without an entry.
            if (i < PiecesStrong.Count) {
                piecesToUseStrong.Add(PiecesStrong[i]);
            }
            if (i < PiecesExtraStrong.Count) {
                piecesToUseExtraStrong.Add(PiecesExtraStrong[i]);
            }
            if (i < PiecesSuperStrong.Count) {
                piecesToUseSuperStrong.Add(PiecesSuperStrong[i]);
            }
            // These source lists are indexed directly, so each needs at least maxPieces entries.
            // The last five target lists are not cleared at the top, so each call appends another
            // maxPieces entries to them.
            piecesToUseSpecialX.Add(PiecesSpecialX[i]);
            piecesToUseSpecialY.Add(PiecesSpecialY[i]);
            piecesToUseSpecialS.Add(PiecesSpecialS[i]);
            piecesToUseAddTime.Add(PiecesAddTime[i]);
            piecesToUseBombPieces.Add(PiecesBombPieces[i]);
            piecesToUseCageBombPieces.Add(PiecesCageBombPieces[i]);
            piecesToUseWenhaoPieces.Add(PiecesWenhaoPieces[i]);
            piecesToUseKingPieces.Add(PiecesKingPieces[i]);
        }
    }
    /// <summary>
    /// Takes a snapshot of piece colours into intGrid: the PieceColour value as an int, or -1 for
    /// an empty cell. Match checks read and swap this copy rather than PlayingPieces.
    /// </summary>
    private void FillIntGrid(){
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < columns; j++) {
                intGrid[j, i] = 0;
                if (PlayingPieces[j, i] != null) {
                    intGrid[j, i] = (int) PlayingPieces[j, i].Type;
                }
                else {
                    intGrid[j, i] = -1;
                }
            }
        }
    }
    //激活3个方块可消除的特殊颜色块
    private void ActivateHint(int x1, int y1, int x2, int y2){
        // Resets hintTimer to 32, the value that match checks compare with hintTime before calling
        // here. The hint effect plays on both cells of the move only when a hintEffect is
        // assigned.
        hintTimer = 32f;
        if (hintEffect != null) {
            PlayingPieces[x1, y1].pieceScript.hinEffect();
            PlayingPieces[x2, y2].pieceScript.hinEffect();
        }
    }
    /// <summary>
    /// Passing the same cell twice makes the swap change nothing, so this form asks whether the
    /// piece already lies in a horizontal line. When isMatch4 is set, the call goes to
    /// CheckTileMatchX4 instead.
    /// </summary>
    internal bool CheckTileMatchX(int x, int y, int justCheck) {
        if (!isMatch4) {
            return CheckTileMatchX(x, y, x, y, justCheck);
        }
        return CheckTileMatchX4(x, y, x, y, justCheck);
    }

    //3个可消除方块检查
    internal bool CheckTileMatchX(int x1, int y1, int x2, int y2, int checkType) {
        // Asks whether moving the piece at (x1, y1) into (x2, y2) makes three of a kind along row
        // y2. checkType 0 marks the three pieces Selected when none is moving. checkType 2 is the
        // hint probe, which also excludes cages and some obstacles. Any other value just reports a
        // match.
        bool result = false;
        // Either cell outside 0 to columns-1 by 0 to rows-1 means no match.
        if ((((x1 < 0) || (x1 > (columns - 1))) || ((y1 < 0) || (y1 > (rows - 1)))) || (((x2 < 0) || (x2 > (columns - 1))) || ((y2 < 0) || (y2 > (rows - 1))))) {
            return false;
        }
        // intGrid is refilled on each call because an earlier call left two of its entries
        // swapped.
        FillIntGrid();
        //给方块资源赋值，并让方块位置错位重排
        if (intGrid[x1, y1] == -1 || intGrid[x2, y2] == -1){
            return false;
        }
        // The swap happens only in the snapshot, so intGrid[x2, y2] now holds the colour of the
        // piece from (x1, y1). For example, with red at (2,3), blue at (3,3) and red at (4,3) and
        // (5,3), after the swap (3,3) reads red and the first pattern matches.
        int num = intGrid[x1, y1];
        intGrid[x1, y1] = intGrid[x2, y2];
        intGrid[x2, y2] = num;
        // A cell with gdesc -1 never counts, whether it is the target or a neighbour.
        if (gdesc[x2, y2] != -1 && PlayingPieces[x2, y2] != null && PlayingPieces[x2, y2].Piece != null) {
            // Pattern 1 is the target plus the two cells to its right, which needs x2 + 2 inside
            // the board.
            if ((((x2 + 2) < columns) && (intGrid[x2 + 1, y2] != -1)) && ((intGrid[x2 + 2, y2] != -1) && (gdesc[x2 + 1, y2] != -1))
                && ((gdesc[x2 + 2, y2] != -1) && (intGrid[x2, y2] == intGrid[x2 + 1, y2])) && (intGrid[x2, y2] == intGrid[x2 + 2, y2])) {
                // Obstacle kinds at (x1, y1) cannot be moved into a line, so they end the check
                // with false.
                if ((((PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece) || (PlayingPieces[x1, y1].Type == PieceColour.Vines) 
                    || (PlayingPieces[x1, y1].Type == PieceColour.Shale)) || IsCreamPiece(PlayingPieces[x1, y1].Type)) || (PlayingPieces[x1, y1].Type == PieceColour.Chomper)) {
                    return false;
                }
                // With checkType 0, this marks the moved piece and both neighbours Selected and
                // keeps going, so later patterns can mark more pieces. If any of those pieces is
                // Moving, control falls to the else branch, which returns true without marking.
                if (((checkType == 0) && !PlayingPieces[x1, y1].Moving) && ((!PlayingPieces[x2 + 1, y2].Moving && 
                    !PlayingPieces[x2 + 2, y2].Moving))) {
                    PlayingPieces[x1, y1].Selected = true;
                    PlayingPieces[x2 + 1, y2].Selected = true;
                    PlayingPieces[x2 + 2, y2].Selected = true;
                    result = true;
                }else {
                    if (checkType == 2){
                        if ((((!PlayingPieces[x1, y1].pieceScript.isCage && !PlayingPieces[x2, y2].pieceScript.isCage) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Chomper)) && ((PlayingPieces[x2, y2].Type != PieceColour.Chomper) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Shale))) && (((PlayingPieces[x2, y2].Type != PieceColour.Shale) && 
                            !IsCreamPiece(PlayingPieces[x1, y1].Type))) && ((!IsCreamPiece(PlayingPieces[x2, y2].Type)))) {
                            // The hint fires only once hintTimer has reached hintTime. The match
                            // is reported either way.
                            if (hintTimer >= hintTime) {
                                ActivateHint(x1, y1, x2, y2);
                            }
                            return true;
                        }
                        else {
                            return false;
                        }
                    }else {
                        return true;
                    }
                }
            }
            // Pattern 2 is the target between its left and right neighbours, which needs both x2 -
            // 1 and x2 + 1 on the board.
            if ((((((x2 + 1) < columns) && ((x2 - 1) >= 0)) && ((intGrid[x2 + 1, y2] != -1) && (intGrid[x2 - 1, y2] != -1))) && 
                ((gdesc[x2 + 1, y2] != -1) && (gdesc[x2 - 1, y2] != -1))) && ((intGrid[x2, y2] == intGrid[x2 + 1, y2]) && (intGrid[x2, y2] == intGrid[x2 - 1, y2]))) {
                if ((((PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece) || (PlayingPieces[x1, y1].Type == PieceColour.Vines) || 
                    (PlayingPieces[x1, y1].Type == PieceColour.Shale)) || IsCreamPiece(PlayingPieces[x1, y1].Type)) || (PlayingPieces[x1, y1].Type == PieceColour.Chomper)) {
                    return false;
                }
                if ((checkType == 0) && !PlayingPieces[x1, y1].Moving && (!PlayingPieces[x2 + 1, y2].Moving && !PlayingPieces[x2 - 1, y2].Moving)) {
                    PlayingPieces[x1, y1].Selected = true;
                    PlayingPieces[x2 + 1, y2].Selected = true;
                    PlayingPieces[x2 - 1, y2].Selected = true;
                    result = true;
                }else {
                    if (checkType == 2){
                        if ((((!PlayingPieces[x1, y1].pieceScript.isCage && !PlayingPieces[x2, y2].pieceScript.isCage) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Chomper)) && ((PlayingPieces[x2, y2].Type != PieceColour.Chomper) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Shale))) && (((PlayingPieces[x2, y2].Type != PieceColour.Shale) && 
                            !IsCreamPiece(PlayingPieces[x1, y1].Type))) && ((!IsCreamPiece(PlayingPieces[x2, y2].Type)))) {
                            if (hintTimer >= hintTime) {
                                ActivateHint(x1, y1, x2, y2);
                            }
                            return true;
                        }
                        else{
                            return false;
                        }
                    }else{
                        return true;
                    }
                }
            }
            // Pattern 3 is the target plus the two cells to its left, which needs x2 - 2 >= 0.
            if ((((x2 - 2) >= 0) && (intGrid[x2 - 1, y2] != -1)) && ((intGrid[x2 - 2, y2] != -1) && (gdesc[x2 - 1, y2] != -1)) && ((gdesc[x2 - 2, y2] != -1) 
                && (intGrid[x2, y2] == intGrid[x2 - 1, y2])) && (intGrid[x2, y2] == intGrid[x2 - 2, y2])) {
                if ((((PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece) || (PlayingPieces[x1, y1].Type == PieceColour.Vines) || 
                    (PlayingPieces[x1, y1].Type == PieceColour.Shale)) || IsCreamPiece(PlayingPieces[x1, y1].Type)) || (PlayingPieces[x1, y1].Type == PieceColour.Chomper)) {
                    return false;
                }
                if ((checkType == 0) && !PlayingPieces[x1, y1].Moving && (!PlayingPieces[x2 - 1, y2].Moving && !PlayingPieces[x2 - 2, y2].Moving)) {
                    PlayingPieces[x1, y1].Selected = true;
                    PlayingPieces[x2 - 1, y2].Selected = true;
                    PlayingPieces[x2 - 2, y2].Selected = true;
                    result = true;
                }else{
                    if (checkType == 2){
                        if ((((!PlayingPieces[x1, y1].pieceScript.isCage && !PlayingPieces[x2, y2].pieceScript.isCage) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Chomper)) && ((PlayingPieces[x2, y2].Type != PieceColour.Chomper) && 
                            (PlayingPieces[x1, y1].Type != PieceColour.Shale))) && (((PlayingPieces[x2, y2].Type != PieceColour.Shale) && 
                            !IsCreamPiece(PlayingPieces[x1, y1].Type))) && ((PlayingPieces[x2, y2].Type != PieceColour.Shale) && 
                            !IsCreamPiece(PlayingPieces[x2, y2].Type))) {
                            if (hintTimer >= hintTime) {
                                ActivateHint(x1, y1, x2, y2);
                            }
                            return true;
                        }else{
                            return false;
                        }
                    }else{
                        return true;
                    }
                }
            }
        }
        // Returns false when no pattern matched or the target cell's gdesc or piece ruled out the
        // check. Returns true when checkType 0 selected at least one line.
        return result;
    }
}
