using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

public partial class Board : MonoBehaviour {
    //初始化静态值
    private void InitStatic() {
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
                GameObject obj2 = GameObject.Find("BombLabel");
                obj2.GetComponent<UILabel>().text = Bomb_num + "";
                bombNumObj.GetComponent<UISprite>().spriteName = "shuzi0";
            }
        }
        if (GameObject.Find("BrushButton") != null) {
            Brush_num = PlayerPrefs.GetInt("Brush_num");
			if (Brush_num > 0){
                GameObject brushNumObj = GameObject.Find("BrushNum");
                brushNumObj.GetComponent<UISprite>().enabled = false;
            }
        }
        GameObject exchNumObj = GameObject.Find("ExchangeNum");
        if (GameObject.Find("ExchangeButton") != null) {
            Exchange_num = PlayerPrefs.GetInt("Exchange_num");
            if (Exchange_num <= 0) {
                GameObject obj4 = GameObject.Find("ExchangeLabel");
                obj4.GetComponent<UILabel>().text = " ";
                exchNumObj.GetComponent<UISprite>().spriteName = "shuzi01";
                exchNumObj.transform.localScale = new Vector3(30.1f, 29.24f, 1f);
            } else {
                GameObject obj7 = GameObject.Find("ExchangeLabel");
                obj7.GetComponent<UILabel>().text = Exchange_num + "";
                exchNumObj.GetComponent<UISprite>().spriteName = "shuzi0";
            }
        }
        int [] toolArr = myglobal.Tool_arr;
        List<GridPoint> list = new List<GridPoint>();
        GridPoint item;
        item = new GridPoint();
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
        if (list.Count <= 0) {
            return;
        }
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
                PlayingPieces[undo_x, undo_y].pieceScript.currentStrenght = (TileType) gdesc[undo_x, undo_y];
                iTween.MoveTo(PlayingPieces[undo_x, undo_y].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(undo_x, undo_y).x, GridPositions.GetVector(undo_x, undo_y).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                PlayingPieces[undo_x, undo_y].Piece.transform.localScale = candyScale;
                PlayingPieces[undo_x, undo_y].pieceScript.backflag = BackFlag.ok;
                int colorNum = PlayerPrefs.GetInt("Color_num");
                PlayerPrefs.SetInt("Color_num", colorNum - 1);
                list.Remove(item);
            }
        }
        if (toolArr[1] != 0) {
            int num5 = Random.Range(0, list.Count);
            int num6 = list[num5].x;
            int num7 = list[num5].y;
            item.x = num6;
            item.y = num7;
            if (PlayingPieces[num6, num7] != null) {
                int type = (int) PlayingPieces[num6, num7].Type;
                float num9 = PlayingPieces[num6, num7].pieceScript.gameObject.transform.localPosition.x;
                float num10 = PlayingPieces[num6, num7].pieceScript.gameObject.transform.localPosition.y;
                destroy_Pieces(num6, num7, true);
                int num11 = Random.Range(0, 2);
                if (num11 == 1) {
                    int num12 = Random.Range(0, 2);
                    if (num12 == 0) {
                        PlayingPieces[num6, num7] = new PlayingPiece(Instantiate(piecesToUseSpecialX[type], new Vector3(num9, num10, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                        PlayingPieces[num6, num7].pieceScript.spcl_type = spclType.spTypeXstriped;
                    }
                    else {
                        PlayingPieces[num6, num7] = new PlayingPiece(Instantiate(piecesToUseSpecialY[type], new Vector3(num9, num10, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                        PlayingPieces[num6, num7].pieceScript.spcl_type = spclType.spTypeYstriped;
                    }
                }
                else {
                    PlayingPieces[num6, num7] = new PlayingPiece(Instantiate(piecesToUseSpecialS[type], new Vector3(num9, num10, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) type);
                    PlayingPieces[num6, num7].pieceScript.spcl_type = spclType.spTypewrapped;
                }
                PlayingPieces[num6, num7].pieceScript.state = spclSta.spStaNormal;
                PlayingPieces[num6, num7].Selected = false;
                PlayingPieces[num6, num7].Piece.transform.localScale = generalScale;
                PlayingPieces[num6, num7].pieceScript.currentStrenght = (TileType) gdesc[num6, num7];
                iTween.MoveTo(PlayingPieces[num6, num7].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(num6, num7).x, GridPositions.GetVector(num6, num7).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                PlayingPieces[num6, num7].Piece.transform.localScale = candyScale;
                PlayingPieces[num6, num7].pieceScript.backflag = BackFlag.ok;
                int num13 = PlayerPrefs.GetInt("Bottled_num");
                PlayerPrefs.SetInt("Bottled_num", num13 - 1);
                list.Remove(item);
            }
        }
        if (toolArr[2] != 0) {
            int num14 = Random.Range(0, list.Count);
            int num15 = list[num14].x;
            int num16 = list[num14].y;
            item.x = num15;
            item.y = num16;
            if (PlayingPieces[num15, num16] != null) {
                int num17 = (int) PlayingPieces[num15, num16].Type;
                float num18 = PlayingPieces[num15, num16].pieceScript.gameObject.transform.localPosition.x;
                float num19 = PlayingPieces[num15, num16].pieceScript.gameObject.transform.localPosition.y;
                destroy_Pieces(num15, num16, true);
                PlayingPieces[num15, num16] = new PlayingPiece(Instantiate(piecesToUseKingPieces[num17], new Vector3(num18, num19, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour) num17);
                PlayingPieces[num15, num16].pieceScript.spcl_type = spclType.spTypeNormal;
                PlayingPieces[num15, num16].pieceScript.state = spclSta.spStaNormal;
                PlayingPieces[num15, num16].Selected = false;
                PlayingPieces[num15, num16].Piece.transform.localScale = generalScale;
                PlayingPieces[num15, num16].pieceScript.currentStrenght = (TileType) gdesc[num15, num16];
                iTween.MoveTo(PlayingPieces[num15, num16].pieceScript.gameObject, iTween.Hash(new object[] { "position", new Vector3(GridPositions.GetVector(num15, num16).x, GridPositions.GetVector(num15, num16).y, zPiecePosition), "time", 0.7f, "delay", 0.6f, "EaseType", iTween.EaseType.easeOutCubic }));
                PlayingPieces[num15, num16].Piece.transform.localScale = candyScale;
                PlayingPieces[num15, num16].pieceScript.isKing = true;
                PlayingPieces[num15, num16].pieceScript.backflag = BackFlag.ok;
                int num20 = PlayerPrefs.GetInt("King_num");
                PlayerPrefs.SetInt("King_num", num20 - 1);
                list.Remove(item);
            }
        }
        myglobal.Tool_arr = new int[3];
    }

    //蠕虫植物实例化
    private void InstantiateWorm(int x, int y) {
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
        GameObject obj2 = Instantiate(proper, new Vector3(GridPositions.GetVector(x, y).x + 40f, GridPositions.GetVector(x, y).y, zTilePosition + 0.01f), Quaternion.identity) as GameObject;
        obj2.transform.localScale = generalScale;
        wormObj[x, y] = obj2;
    }
    //检查蠕虫植物
    private void CheckWorm(int x, int y) {
        if (wormParam[x, y] != 0) {
            if (wormObj[x, y] != null) {
                wormObj[x, y].transform.localPosition = new Vector3(wormObj[x, y].transform.localPosition.x, wormObj[x, y].transform.localPosition.y, wormObj[x, y].transform.localPosition.z - 0.02f);
            }
            CheckWormOver();
        }
    }
    //蠕虫植物检查结束
    private void CheckWormOver() {
        List<List<int[]>> list = new List<List<int[]>>();
        for (int i =0; i < wormList.Count; i++) {
            List<int[]> arr = wormList[i];
            int num3 = 0;
            for (int j = 0; j < arr.Count; j++) {
                int x = arr[j][0];
                int y = arr[j][1];
                if (gdesc[x, y] != 6 && gdesc[x, y] != 7) {
                    num3++;
                }
            }
            if (num3 == arr.Count) {
                list.Add(arr);
            }
        }
        for (int k =0; k < list.Count; k++) {
            List<int[]> list3 = list[k];
            wormList.Remove(list3);
            WormMove(list3);
        }
    }

    //蠕虫植物移动
    private void WormMove(List<int[]> arr) {
        GameObject obj2 = new GameObject();
        for (int i =0; i < arr.Count; i++) {
            int x = arr[i][0];
            int y = arr[i][1];
            wormObj[x, y].transform.parent = obj2.transform;
        }
        Vector3 localPosition = obj2.transform.localPosition;
        Vector3 localScale = obj2.transform.localScale;
        float num5 = 0f;
        float num6 = 10f;
        if (obj2.transform.childCount > 0) {
            num5 = (obj2.transform.GetChild(0).localPosition.x >= 0f) ? -2f : 2f;
            if (obj2.transform.GetChild(0).localPosition.x > 5f) {
                num6 = 0f;
            }
        }
        GSTweenExtends.MoveTo(obj2, new object[] { "position", new Vector3(localPosition.x + num5, localPosition.y, localPosition.z - 2f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
        GSTweenExtends.ScaleTo(obj2, new object[] { "scale", new Vector3(localScale.x + 0.1f, localScale.y + 0.1f, localScale.z), "time", 0.8f, "EaseType", iTween.EaseType.linear });
        GSTweenExtends.MoveTo(obj2, new object[] { 
            "position", new Vector3(num6, 33f, localPosition.z - 2f), "delay", 1f, "time", 1.5f, "oncomplete", "WormMoveOver", "oncompleteparams", obj2, "oncompletetarget", base.gameObject
         });
    }

    //蠕虫植物移动结束
    private void WormMoveOver(GameObject go) {
        Destroy(go);
        go = null;
        AddWormScore();
    }
    private void AddWormScore() {
        hexapod_oneNum = wormList.Count;
        hexapod_oneLabel.GetComponent<UILabel>().text = string.Format(hex_oneStr, hexapod_one_start - hexapod_oneNum);
    }
    //延时1.3秒后显示数据
    IEnumerator showData() {
        yield return new WaitForSeconds(1.3f);
        _downArr.Clear();
        TunnelArr.Clear();
        if (levelStyle == LevelType.collectpass) {
            //在地形有障碍的地方生成路障
            for (int num3 = 0; num3 < columns; num3++) {
                for (int num4 = 0; num4 < rows; num4++) {
                    if (grid[num3, num4] != null && mapParam[num3, num4] == 1) {
                        GameObject blockObj = Instantiate(DownPrefabs2);
                        blockObj.transform.localPosition = new Vector3(grid[num3, num4].Tile.gameObject.transform.localPosition.x, grid[num3, num4].Tile.gameObject.transform.localPosition.y - 1.2f, grid[num3, num4].Tile.gameObject.transform.localPosition.z - 10f);
                        blockObj.transform.parent = GameObject.Find("GameObject").transform;
                                                      
                        blockObj.transform.localScale = candyScale * 0.4f;
                        _downArr.Add(blockObj);
                    }
                }
            }
        }
        for (int i = 0; i < columns; i++) {
            for (int j = 0; j < rows; j++) {
                if (movefrom[i, j].type == 6 || movefrom[i, j].type == 8) {
                    GameObject obj2 = Instantiate(UpTunnel2);
                    obj2.transform.localPosition = new Vector3(grid[i, j].Tile.gameObject.transform.localPosition.x, grid[i, j].Tile.gameObject.transform.localPosition.y + generalScale.y / 2f, grid[i, j].Tile.gameObject.transform.localPosition.z - 1.23f);
                    obj2.transform.localScale = candyScale;
                    TunnelArr.Add(obj2);
                    int num7 = movefrom[i, j].x;
                    int num8 = movefrom[i, j].y;
                    GameObject obj3 = Instantiate(DownTunnel2);
                    obj3.transform.localPosition = new Vector3(grid[num7, num8].Tile.gameObject.transform.localPosition.x, grid[num7, num8].Tile.gameObject.transform.localPosition.y - generalScale.y / 1.9f, grid[num7, num8].Tile.gameObject.transform.localPosition.z - 1.23f);
                    obj3.transform.localScale = candyScale;
                    TunnelArr.Add(obj3);
                }
            }
        }
        //点击暂停后显示数据
        if(gameController1.stop_Bool ){
           gameController1.stop_Click();
         }
        UIController_Game.showData();
    }
    public void teach() {
        //点击暂停后执行引导
        if (gameController1.stop_Bool) {
            gameController1.stop_Click();
        }
        this.teach_bg.SetActive(true);//显示引导蒙黑背景
          UIController_Game.BrushButton.GetComponent<Collider>().enabled = false;
          UIController_Game.BombButton.GetComponent<Collider>().enabled = false;
          UIController_Game.EcChangeButton.GetComponent<Collider>().enabled = false;
        //添游戏中的所有块不能随意移动
        for (int i = 0; i < columns; i++) {
            for (int j = 0; j < rows; j++) {
                if (PlayingPieces[i, j] != null) {
                    PlayingPieces[i, j].pieceScript.dragflag = true;
                }
            }
        }
        //只允许引导的两个块移动
        PlayingPieces[4, 4].pieceScript.dragflag = false;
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
        if (myglobal.mUIFactorOriginal > 1) {
            add_x = 0.8f;
            add_y = 1.5f;
        
        }
        //让手指和手指下的箭头走终点为5,5和5,4路线
        GSTweenExtends.MoveTo(body1, new object[] { 
            "position", new Vector3(4f + add_x, -47.6f - add_y, -13f), "time", 0.5f, "oncomplete", "MovePP", "oncompletetarget", base.gameObject
         });
    }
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
    private void GetPiecesToUse() {
        piecesToUseNormal.Clear();
        piecesToUseStrong.Clear();
        piecesToUseExtraStrong.Clear();
        piecesToUseSuperStrong.Clear();
        piecesToUseSpecialX.Clear();
        piecesToUseSpecialY.Clear();
        piecesToUseSpecialS.Clear();
        for (int i = 0; i < maxPieces; i++) {
            bool flag;
            int num2;
            do {
                flag = true;
                num2 = Random.Range(0, PiecesNormal.Count);
                GameObject item = PiecesNormal[i];
                if (!piecesToUseNormal.Contains(item)) {
                    piecesToUseNormal.Add(item);
                    flag = false;
                }
            } while (flag);
            if (i < PiecesStrong.Count) {
                piecesToUseStrong.Add(PiecesStrong[i]);
            }
            if (i < PiecesExtraStrong.Count) {
                piecesToUseExtraStrong.Add(PiecesExtraStrong[i]);
            }
            if (i < PiecesSuperStrong.Count) {
                piecesToUseSuperStrong.Add(PiecesSuperStrong[i]);
            }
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
        hintTimer = 32f;
        if (hintEffect != null) {
            PlayingPieces[x1, y1].pieceScript.hinEffect();
            PlayingPieces[x2, y2].pieceScript.hinEffect();
        }
    }
    internal bool CheckTileMatchX(int x, int y, int justCheck) {
        if (!isMatch4) {
            return CheckTileMatchX(x, y, x, y, justCheck);
        }
        return CheckTileMatchX4(x, y, x, y, justCheck);
    }

    //3个可消除方块检查
    internal bool CheckTileMatchX(int x1, int y1, int x2, int y2, int checkType) {
        bool flag = false;
        if ((((x1 < 0) || (x1 > (columns - 1))) || ((y1 < 0) || (y1 > (rows - 1)))) || (((x2 < 0) || (x2 > (columns - 1))) || ((y2 < 0) || (y2 > (rows - 1))))) {
            return false;
        }
        FillIntGrid();
        //给方块资源赋值，并让方块位置错位重排
        if (intGrid[x1, y1] == -1 || intGrid[x2, y2] == -1){
            return false;
        }
        int num = intGrid[x1, y1];
        intGrid[x1, y1] = intGrid[x2, y2];
        intGrid[x2, y2] = num;
        if (gdesc[x2, y2] != -1 && PlayingPieces[x2, y2] != null && PlayingPieces[x2, y2].Piece != null) {
            if ((((x2 + 2) < columns) && (intGrid[x2 + 1, y2] != -1)) && ((intGrid[x2 + 2, y2] != -1) && (gdesc[x2 + 1, y2] != -1))
                && ((gdesc[x2 + 2, y2] != -1) && (intGrid[x2, y2] == intGrid[x2 + 1, y2])) && (intGrid[x2, y2] == intGrid[x2 + 2, y2])) {
                if ((((PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece) || (PlayingPieces[x1, y1].Type == PieceColour.Vines) 
                    || (PlayingPieces[x1, y1].Type == PieceColour.Shale)) || IsCreamPiece(PlayingPieces[x1, y1].Type)) || (PlayingPieces[x1, y1].Type == PieceColour.Chomper)) {
                    return false;
                }
                if (((checkType == 0) && !PlayingPieces[x1, y1].Moving) && ((!PlayingPieces[x2 + 1, y2].Moving && 
                    !PlayingPieces[x2 + 2, y2].Moving))) {
                    PlayingPieces[x1, y1].Selected = true;
                    PlayingPieces[x2 + 1, y2].Selected = true;
                    PlayingPieces[x2 + 2, y2].Selected = true;
                    flag = true;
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
                        else {
                            return false;
                        }
                    }else {
                        return true;
                    }
                }
            }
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
                    flag = true;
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
                    flag = true;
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
        return flag;
    }
}
