/*
 * Scores each clear of three or more pieces, marks pieces for promotion to striped, wrapped or
 * colour specials, and spawns those specials with their sounds. It also runs the timed bomb
 * countdown, the two-stage row/column blast effect, and the "king" sequence that slashes random
 * pieces. showScore reads scoreList after checkRemove and only changes piece states;
 * NewSpecialPieces takes the same spclSta values and builds the actual special pieces. Several
 * effects chain themselves through tween oncomplete callbacks or Invoke: startBombPieces calls
 * itself, showEnlargeX hands off to showEnlargeY, and king_Effect polls until the board is idle.
 * These paths share Board fields such as PlayingPieces, grid, openEffectNum, King_Effecting and
 * King_arr.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ４列以上一手ごとの点数計算と特殊アイテム等
/// 特殊アイテム（帽子）：４列以上消すとドロップ
/// </summary>
public partial class Board : MonoBehaviour
{
    /// <summary>
    /// Scores this move's clears. For each clear it may mark special states, adds a chain bonus,
    /// and spawns a coloured floating score label. At the end it clears every piece's per-move swap
    /// and score marks.
    /// </summary>
    void showScore()
    {//3列以上消すとき
        // The list is emptied before checkRemove runs, and the loop then reads whatever entries
        // scoreList holds, so entries from an earlier pass are never scored twice.
        scoreList.Clear();
        checkRemove();
        foreach (var item in scoreList)
        {
            // clearCnt is never reset in this method, so it keeps growing across successive clears
            // and is the chain multiplier used below.
            clearCnt++;
            // Only clears of four or more pieces make a special. Shorter clears just set
            // count_bool to true.
            if (item.count > 3)
            {
                int swappedFound = 0;
                // A run of five in either direction outranks a cross. Each swapped piece in the
                // run becomes a colour-special marker and earns 100 points. If no piece was
                // swapped, the first piece in lgp is marked.
                if (item.xNum >= 5 || item.yNum >= 5)
                {
                    swappedFound = 0;
                    foreach (var point in item.lgp)
                    {
                        // If several pieces in the run are in the swapped state, each one is
                        // marked and each adds 100, so the bonus grows with the number of swapped
                        // pieces.
                        if (PlayingPieces[point.x, point.y] != null && PlayingPieces[point.x, point.y].pieceScript.state == spclSta.spStaswapped)
                        {
                            swappedFound = 1;
                            PlayingPieces[point.x, point.y].pieceScript.state = spclSta.spStacolor;
                            item.addscore(100);
                            ScoresManager.AddPoints(100);
                        }
                    }
                    // With no swapped piece, as after a cascade, the first entry of lgp gets the
                    // state instead, provided that cell still holds a piece.
                    if (swappedFound == 0)
                    {
                        if (PlayingPieces[item.lgp[0].x, item.lgp[0].y] != null)
                            PlayingPieces[item.lgp[0].x, item.lgp[0].y].pieceScript.state = spclSta.spStacolor;
                    }
                }
                else if (item.xNum > 1 && item.yNum > 1)
                {//十字　MAX点数
                    if (item.crossgp.x != -1 && item.crossgp.y != -1 && PlayingPieces[item.crossgp.x, item.crossgp.y] != null)
                    {
                        PlayingPieces[item.crossgp.x, item.crossgp.y].pieceScript.state = spclSta.spStawrapped;
                    }
                    item.addscore(100);
                    ScoresManager.AddPoints(100);
                }
                else if (item.xNum > 1)
                {
                    swappedFound = 0;
                    foreach (var point in item.lgp)
                    {
                        if (PlayingPieces[point.x, point.y] != null && PlayingPieces[point.x, point.y].pieceScript.state == spclSta.spStaswapped)
                        {
                            swappedFound = 1;
                            PlayingPieces[point.x, point.y].pieceScript.state = spclSta.spStaXstriped;
                            item.addscore(40);
                            ScoresManager.AddPoints(40);
                        }
                    }
                    if (swappedFound == 0)
                    {
                        if (PlayingPieces[item.lgp[0].x, item.lgp[0].y] != null)
                            PlayingPieces[item.lgp[0].x, item.lgp[0].y].pieceScript.state = spclSta.spStaXstriped;
                    }
                }
                else if (item.yNum > 1)
                {
                    swappedFound = 0;
                    foreach (var point in item.lgp)
                    {
                        if (PlayingPieces[point.x, point.y] != null && PlayingPieces[point.x, point.y].pieceScript.state == spclSta.spStaswapped)
                        {
                            swappedFound = 1;
                            PlayingPieces[point.x, point.y].pieceScript.state = spclSta.spStaYstriped;
                            item.addscore(40);
                            ScoresManager.AddPoints(40);
                        }
                    }
                    if (swappedFound == 0)
                    {
                        if (PlayingPieces[item.lgp[0].x, item.lgp[0].y] != null)
                            PlayingPieces[item.lgp[0].x, item.lgp[0].y].pieceScript.state = spclSta.spStaYstriped;
                    }
                }
                count_bool = false;
            }
            else
            {
                count_bool = true;
            }

            // The label goes at the centre of the run. For a horizontal run, the y value comes
            // from the leftmost tile. For an odd length the label sits on the middle tile; for
            // example xNum=5 uses gpminx.x+2. For an even length it uses the average of the two
            // end tiles' x values.
            float x_pos;
            float y_pos;
            if (item.xNum > 1)
            {
                y_pos = grid[item.gpminx.x, item.gpminx.y].Tile.gameObject.transform.localPosition.y;
                if ((item.xNum & 1) == 1 && grid[item.gpminx.x + (item.xNum - 1) / 2, item.gpminx.y] != null)
                {
                    x_pos = grid[item.gpminx.x + (item.xNum - 1) / 2, item.gpminx.y].Tile.gameObject.transform.localPosition.x;
                }
                else
                {
                    x_pos = (grid[item.gpminx.x, item.gpminx.y].Tile.gameObject.transform.localPosition.x + grid[item.gpmaxx.x, item.gpmaxx.y].Tile.gameObject.transform.localPosition.x) / 2;
                }
            }
            else
            {
                // Vertical runs mirror the horizontal case. The x value comes from gpminy's tile,
                // and y comes from the middle tile (odd length) or the midpoint of the end tiles
                // (even length).
                x_pos = grid[item.gpminy.x, item.gpminy.y].Tile.gameObject.transform.localPosition.x;
                if ((item.yNum & 1) == 1)
                {
                    y_pos = grid[item.gpminy.x, item.gpminy.y + (item.yNum - 1) / 2].Tile.gameObject.transform.localPosition.y;
                }
                else
                {
					y_pos = (grid[item.gpminy.x, item.gpminy.y].Tile.gameObject.transform.localPosition.y + grid[item.gpmaxy.x, item.gpmaxy.y].Tile.gameObject.transform.localPosition.y) / 2;
                }
            }
            //連続消しを行ったら得点が倍になる　2016.06.28
            ScoresManager.AddPoints(item.score * (clearCnt - 1));

            // The colour defaults to Special when the piece at item.gp is already gone, so those
            // labels fall to the default colour branch.
            PieceColour pieceColor = PieceColour.Special;
            if (PlayingPieces[item.gp.x, item.gp.y] != null)
            {
                pieceColor = PlayingPieces[item.gp.x, item.gp.y].Type;
            }

            GameObject tmp = UnityEngine.Object.Instantiate(ScoreLabel2) as GameObject;
            tmp.transform.localPosition = new Vector3(x_pos, y_pos, -2.6f);
            // The parent is set after localPosition, so the coordinates taken from the tiles are
            // reinterpreted under GameTransform.
            tmp.transform.parent = GameTransform;

            UILabel label = tmp.GetComponent<UILabel>();
            label.text = (item.score * clearCnt).ToString();
            switch (pieceColor)
            {
                case PieceColour.Blue:
                    label.color = new Color(0f, 0.5019608f, 1f);
                    break;
                case PieceColour.Green:
                    label.color = new Color(0.25882354f, 0.8392157f, 0.03137255f);
                    break;
                case PieceColour.Orange:
                    label.color = new Color(1f, 0.5019608f, 0f);
                    break;
                case PieceColour.Purple:
                    label.color = new Color(0f, 0.9882353f, 1f);
                    break;
                case PieceColour.Red:
                    label.color = new Color(1f, 0f, 0f);
                    break;
                case PieceColour.Yellow:
                    label.color = new Color(1f, 0.8980392f, 0f);
                    break;
                default:
                    label.color = new Color(0.9764706f, 0.3882353f, 0.5294118f);
                    break;
            }
        }
        // Clears the per-move marks on the whole board. scoreType goes to 0, and any piece still
        // in the swapped state, which was not used by a special above, returns to normal, so swap
        // marks last only one scoring pass.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (PlayingPieces[j, i] != null)
                {
                    PlayingPieces[j, i].pieceScript.scoreType = 0;
                    if (PlayingPieces[j, i].pieceScript.state == spclSta.spStaswapped)
                    {
                        PlayingPieces[j, i].pieceScript.state = spclSta.spStaNormal;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a special piece at (x,y) of the given state. It acts only if the cell is inside the
    /// board, is currently empty, and has a gdesc value other than -1; otherwise it does nothing.
    /// tmp_color indexes the striped and wrapped prefab arrays and is cast to PieceColour, so it
    /// must be a valid index there. The colour special ignores tmp_color and uses
    /// PieceColour.Special.
    /// </summary>
    void NewSpecialPieces(int x, int y, spclSta type, int tmp_color)
    {
        if (x < columns && x >= 0 && y < rows && y >= 0 && PlayingPieces[x, y] == null && gdesc[x, y] != -1)
        {
            switch (type)
            {
                case spclSta.spStacolor:
                    // The world position comes from GridPositions at the fixed zPiecePosition
                    // depth. Every branch resets strength, selection, scale and backflag the same
                    // way, so a new special starts in the same state as any other piece.
                    PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
                    PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
                    PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;
                    PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
                    PlayingPieces[x, y].Selected = false;
                    PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                    PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;

                    // GameObject.Find looks up the sound object by name each time, so a scene
                    // without that object would make the Play call fail.
                    GameObject sound_changeColor = GameObject.Find("sound_changeColor");//sound 2015.12.17
                    sound_changeColor.GetComponent<AudioSource>().Play();
                    break;
                case spclSta.spStaXstriped:
                    PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialX[tmp_color], new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)tmp_color);
                    PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
                    PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypeXstriped;
                    PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
                    PlayingPieces[x, y].Selected = false;
                    PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                    PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;

                    GameObject sound_Four = GameObject.Find("sound_Four");//sound 2015.12.17
                    sound_Four.GetComponent<AudioSource>().Play();
                    break;
                case spclSta.spStaYstriped:
                    PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialY[tmp_color], new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)tmp_color);
                    PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
                    PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypeYstriped;
                    PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
                    PlayingPieces[x, y].Selected = false;
                    PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                    PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;

                    GameObject changeColumn = GameObject.Find("sound_Four");//sound 2015.12.17
                    changeColumn.GetComponent<AudioSource>().Play();
                    break;
                // The wrapped case sets the same fields as the others, only in a different order,
                // and plays its own sound.
                case spclSta.spStawrapped:
                    PlayingPieces[x, y] = new PlayingPiece(Instantiate(piecesToUseSpecialS[tmp_color], new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), Quaternion.identity) as GameObject, (PieceColour)tmp_color);
                    PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
                    PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypewrapped;
                    PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;


                    PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                    PlayingPieces[x, y].Selected = false;
                    PlayingPieces[x, y].Piece.transform.localScale = candyScale;

                    GameObject changeBottled = GameObject.Find("sound_changebottled");//sound 2015.12.17
                    changeBottled.GetComponent<AudioSource>().Play();
                    break;
            }
        }
    }

    public void board_true()
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (PlayingPieces[j, i] != null)
                {
                    if (PlayingPieces[j, i].pieceScript.currentStrenght != TileType.NoTile && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoStrong
                        && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoExtraStrong && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoSuperStrong)
                    {
                        PlayingPieces[j, i].pieceScript.dragflag = true;
                    }
                }
            }
        }
        myglobal.GLlogError("board_true");
    }

    /// <summary>
    /// The inverse of board_true, but it returns early and changes nothing while slideDownFlag is
    /// nonzero or reward.MoveNumber is anything other than -1.
    /// </summary>
    public void board_false()
    {
        if (slideDownFlag != 0)
            return;
        if (reward.MoveNumber != -1)
        {
            return;
        }
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (PlayingPieces[j, i] != null)
                {
                    if (PlayingPieces[j, i].pieceScript.currentStrenght != TileType.NoTile && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoStrong
                        && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoExtraStrong && PlayingPieces[j, i].pieceScript.currentStrenght != TileType.TodoSuperStrong)
                    {
                        PlayingPieces[j, i].pieceScript.dragflag = false;
                    }
                }
            }
        }
        myglobal.GLlogError("board_false");
    }

    /// <summary>
    /// Spawns the add-time label prefab over the piece at (x,y) and passes it the colour. It needs
    /// a piece at that cell, because the position is read from it.
    /// </summary>
    void addTimeLabel(int x, int y, PieceColour _color)
    {
        GameObject effect = Instantiate(addTimeLabel2) as GameObject;
        // Parenting comes first, so the local position set next is relative to GameTransform.
        // z=-10 places the label in front of the pieces.
        effect.transform.parent = GameTransform;//Add at 8/20
        effect.transform.localPosition = new Vector3(PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.x,
            PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.y, -10);
        effect.GetComponent<addTimeLabel>().color_set(_color);
    }

    /// <summary>
    /// Static. It calls cutBombMove on every bomb piece on the board, scanning column by column.
    /// </summary>
    public static void FindBomb()
    {
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (PlayingPieces[i, j] != null) if (PlayingPieces[i, j].pieceScript.isBombPiece) PlayingPieces[i, j].pieceScript.cutBombMove();
            }
        }
    }

    /// <summary>
    /// Returns {column,row} of the first bomb whose BombMove has reached zero or below, scanning
    /// columns left to right and rows within each column. If no bomb qualifies it returns {20,20},
    /// which callers can compare against.
    /// </summary>
    private int[] checkBombPieces()
    {
        int[] return_pos = new int[2];
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (PlayingPieces[i, j] != null)
                {
                    if (PlayingPieces[i, j].pieceScript.isBombPiece && PlayingPieces[i, j].pieceScript.BombMove <= 0)
                    {
                        return_pos = new int[2] { i, j };
                        return return_pos;
                    }
                }
            }
        }
        return_pos = new int[2] { 20, 20 };
        return return_pos;
    }

    /// <summary>
    /// Blasts a square centred on _arr and then re-arms itself. The tween below scales the tile to
    /// its current scale for 0.1 s and calls this method again with the same array on completion.
    /// The square grows each round until the over panel is open or cutBomb passes 25.
    /// </summary>
    private void startBombPieces(int[] _arr)
    {
        if (UIController_Game._isOverPanel)
        {
            return;
        }

        openBombPieces = true;
        int mid_x = _arr[0];
        int mid_y = _arr[1];
        // cutBomb is the side length of the square. For example cutBomb=3 gives radius 1, a 3×3
        // area; after cutBomb+=2 the next round uses 5, a 5×5 area. Starting from 3, the rounds
        // run through 25, and the step to 27 ends the game.
        int radius = (cutBomb - 1) / 2;
        for (int i = mid_x - radius; i <= mid_x + radius; i++)
        {
            for (int j = mid_y - radius; j <= mid_y + radius; j++)
            {
                // Cells outside the board or without a piece are skipped, so the square can extend
                // past the board edge safely.
                if (i >= 0 && i < columns && j >= 0 && j < rows && PlayingPieces[i, j] != null)
                {
                    PieceDestroyEffect(PlayingPieces[i, j].pieceScript.transform.position);//消えるパーティクル
                    destroy_Pieces(i, j, true);
                }
            }
        }
        cutBomb += 2;

        //2016.03.26 ボード数が26になったらゲームオーバー
        if (cutBomb > 25)
        {
            // The game-over panel gets the current total score, and MoveOut is set before
            // returning, so no further round is scheduled.
            int _total = ScoresManager.CurrentPoints;
            UIController_Game.ShowOverPanel(boardNumber, _total, false);
            MoveOut = true;
            return;
        }

        GSTweenExtends.ScaleTo(grid[mid_x, mid_y].Tile, new object[] { "scale", grid[mid_x, mid_y].Tile.transform.localScale, "time", 0.1f,
            "oncomplete", "startBombPieces",
            "oncompleteparams", _arr, "oncompletetarget", this.gameObject });
    }

    /// <summary>
    /// Stage one of the cross blast, with _arr = {x, y, colour}. It stripes the centre row and one
    /// row on each side, places XorYEffect2 visuals on those three rows, then tweens an enlarge
    /// board whose completion calls showEnlargeY with the same array. isShowEnlargeYing stays true
    /// until isopenEffect2 runs after stage two.
    /// </summary>
    private void showEnlargeX(int[] _arr)
    {
        openEffect = true;
        isShowEnlargeYing = true;
        int mid_x = _arr[0];
        int mid_y = _arr[1];
        int tmp_color = _arr[2];

        // Removes any leftover "EnlargeBoard(Clone)" object before a new effect starts. The
        // enlarge board created below is renamed, and showEnlargeY is the one that removes it.
        GameObject gameobj = GameObject.Find("EnlargeBoard(Clone)");
        if (gameobj != null)
        {
            Destroy(gameobj);
            gameobj = null;
        }

        effectXstriped(mid_x, mid_y, _arr[2], false);
        GameObject effect = Instantiate(XorYEffect2) as GameObject;
        effect.transform.parent = GameObject.Find("GameObject").transform;
        // The effect sits at the tile's local position scaled by (1 − effectMul), and 5 units
        // closer in z.
        Vector3 pos = grid[mid_x, mid_y].Tile.gameObject.transform.localPosition - grid[mid_x, mid_y].Tile.gameObject.transform.localPosition * effectMul;
        effect.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 5);
        effect.transform.eulerAngles = new Vector3(0, 180, 0);
        GSExtends.SetActive(effect.transform, true);
        // interval is the fallback spacing between effect rows. It is used when the neighbouring
        // cell has no grid tile, so the effect is offset from the centre by the effect's own
        // scaled height instead.
        float interval = effect.transform.localScale.y * 2.4f * XorYEffect2UIFactor;
        if (mid_y > 0)
        {
            if (grid[mid_x, mid_y - 1] != null)
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = grid[mid_x, mid_y - 1].Tile.gameObject.transform.localPosition - grid[mid_x, mid_y - 1].Tile.gameObject.transform.localPosition * effectMul;
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 180, 0);

                GSExtends.SetActive(tmp.transform, true);
            }
            else
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = new Vector3(pos.x, pos.y + interval, pos.z);
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 180, 0);

                GSExtends.SetActive(tmp.transform, true);
            }
        }
        if (mid_y + 1 < rows)
        {
            if (grid[mid_x, mid_y + 1] != null)
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = grid[mid_x, mid_y + 1].Tile.gameObject.transform.localPosition - grid[mid_x, mid_y + 1].Tile.gameObject.transform.localPosition * effectMul;
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 180, 0);

                GSExtends.SetActive(tmp.transform, true);
            }
            else
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = new Vector3(pos.x, pos.y - interval, pos.z);
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 180, 0);

                GSExtends.SetActive(tmp.transform, true);
            }
        }

        GameObject sound_Move_am = GameObject.Find("sound_Move_am");//sound 2015.12.17
        sound_Move_am.GetComponent<AudioSource>().Play();

        GameObject enlargeBoard = Instantiate(EnlargeBoard2) as GameObject;
        enlargeBoard.name = "EnlargeBoard2";
        enlargeBoard.transform.localPosition = new Vector3(grid[mid_x, mid_y].Tile.transform.localPosition.x, grid[mid_x, mid_y].Tile.transform.localPosition.y, -10);
        enlargeBoard.GetComponent<showEnlarge>().changeColorUp(tmp_color);
        // After a 0.8 s delay the board scales to 8.4 over 0.8 s. Only then does showEnlargeY run,
        // so the two stages are about 1.6 s apart.
        GSTweenExtends.ScaleTo(enlargeBoard, new object[] { "scale", new Vector3(8.4f, 8.4f, 0), "time", 0.8f, "delay", 0.8f,
            "oncomplete", "showEnlargeY", "oncompleteparams", _arr, "oncompletetarget", this.gameObject });

        // Stripes the row at mid_y+1. If the cell directly in line has no tile, it searches
        // outward by distance i, checking right before left, for the nearest column that has a
        // tile in that row. Setting i = columns ends the search after the first hit.
        if (mid_y + 1 < rows)
        {
            if (grid[mid_x, mid_y + 1] != null)
            {
                effectXstriped(mid_x, mid_y + 1, tmp_color, false);
            }
            else
            {
                for (int i = 0; i < columns; i++)
                {
                    if (mid_x + i < columns && grid[mid_x + i, mid_y + 1] != null)
                    {
                        effectXstriped(mid_x + i, mid_y + 1, tmp_color, false);
                        i = columns;
                    }
                    else if (mid_x - i >= 0 && grid[mid_x - i, mid_y + 1] != null)
                    {
                        effectXstriped(mid_x - i, mid_y + 1, tmp_color, false);
                        i = columns;
                    }
                }
            }
        }
        // Does the same for the row at mid_y−1.
        if (mid_y - 1 >= 0)
        {
            if (grid[mid_x, mid_y - 1] != null)
            {
                effectXstriped(mid_x, mid_y - 1, tmp_color, false);
            }
            else
            {
                for (int i = 0; i < columns; i++)
                {
                    if (mid_x + i < columns && grid[mid_x + i, mid_y - 1] != null)
                    {
                        effectXstriped(mid_x + i, mid_y - 1, tmp_color, false);
                        i = columns;
                    }
                    else if (mid_x - i >= 0 && grid[mid_x - i, mid_y - 1] != null)
                    {
                        effectXstriped(mid_x - i, mid_y - 1, tmp_color, false);
                        i = columns;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stage two of the cross blast. It removes the enlarged board from stage one, places vertical
    /// effects on the centre column and one column on each side, and stripes those three columns,
    /// using the same nearest-tile search along each column.
    /// </summary>
    private void showEnlargeY(int[] _arr)
    {
        GameObject gameobj = GameObject.Find("EnlargeBoard2");
        if (gameobj != null)
        {
            Destroy(gameobj);
            gameobj = null;
        }
        int mid_x = _arr[0];
        int mid_y = _arr[1];
        int tmp_color = _arr[2];

        GameObject effect = Instantiate(XorYEffect2) as GameObject;
        effect.transform.parent = GameObject.Find("GameObject").transform;
        Vector3 pos = grid[mid_x, mid_y].Tile.gameObject.transform.localPosition - grid[mid_x, mid_y].Tile.gameObject.transform.localPosition * effectMul;
        effect.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 5);
        // The 90° z rotation turns the same XorYEffect2 prefab to lie along a column. interval
        // here uses the x scale for the sideways fallback offset.
        effect.transform.eulerAngles = new Vector3(0, 0, 90);
        GSExtends.SetActive(effect.transform, true);
        float interval = effect.transform.localScale.x * 2.4f * XorYEffect2UIFactor;
        if (mid_x > 0)
        {
            if (grid[mid_x - 1, mid_y] != null)
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = grid[mid_x - 1, mid_y].Tile.gameObject.transform.localPosition - grid[mid_x - 1, mid_y].Tile.gameObject.transform.localPosition * effectMul;
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 0, 90);

                GSExtends.SetActive(tmp.transform, true);
            }
            else
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = new Vector3(pos.x - interval, pos.y, pos.z);
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 0, 90);

                GSExtends.SetActive(tmp.transform, true);
            }
        }
        if (mid_x + 1 < columns)
        {
            if (grid[mid_x + 1, mid_y] != null)
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = grid[mid_x + 1, mid_y].Tile.gameObject.transform.localPosition - grid[mid_x + 1, mid_y].Tile.gameObject.transform.localPosition * effectMul;
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 0, 90);

                GSExtends.SetActive(tmp.transform, true);
            }
            else
            {
                GameObject tmp = Instantiate(XorYEffect2) as GameObject;
                tmp.transform.parent = GameObject.Find("GameObject").transform;
                Vector3 tmppos = new Vector3(pos.x + interval, pos.y, pos.z);
                tmp.transform.localPosition = new Vector3(tmppos.x, tmppos.y, tmppos.z - 5);
                tmp.transform.eulerAngles = new Vector3(0, 0, 90);

                GSExtends.SetActive(tmp.transform, true);
            }
        }

        GameObject sound_Move_am2 = GameObject.Find("sound_Move_am");//sound 2015.12.17
        sound_Move_am2.GetComponent<AudioSource>().Play();

        effectYstriped(mid_x, mid_y, tmp_color, false);
        if (mid_x + 1 < columns)
        {
            if (grid[mid_x + 1, mid_y] != null)
            {
                effectYstriped(mid_x + 1, mid_y, tmp_color, false);
            }
            else
            {
                for (int i = 0; i < rows; i++)
                {
                    if (mid_y + i < rows && grid[mid_x + 1, mid_y + i] != null)
                    {
                        effectYstriped(mid_x + 1, mid_y + i, tmp_color, false);
                        i = rows;
                    }
                    else if (mid_y - i >= 0 && grid[mid_x + 1, mid_y - i] != null)
                    {
                        effectYstriped(mid_x + 1, mid_y - i, tmp_color, false);
                        i = rows;
                    }
                }
            }
        }
        if (mid_x - 1 >= 0)
        {
            if (grid[mid_x - 1, mid_y] != null)
            {
                effectYstriped(mid_x - 1, mid_y, tmp_color, false);
            }
            else
            {
                for (int i = 0; i < rows; i++)
                {
                    if (mid_y + i < rows && grid[mid_x - 1, mid_y + i] != null)
                    {
                        effectYstriped(mid_x - 1, mid_y + i, tmp_color, false);
                        i = rows;
                    }
                    else if (mid_y - i >= 0 && grid[mid_x - 1, mid_y - i] != null)
                    {
                        effectYstriped(mid_x - 1, mid_y - i, tmp_color, false);
                        i = rows;
                    }
                }
            }
        }
        // openEffectNum drops by 5 here. king_Effect waits while it is above zero, so this gates
        // other effects. After 1.4 s, isopenEffect and isopenEffect2 run; the second clears the
        // flag set in stage one.
        openEffectNum -= 5;
        timeStop = true;
        Invoke("isopenEffect", 1.4f);
        Invoke("isopenEffect2", 1.4f);
    }

    private void isopenEffect2()
    {
        isShowEnlargeYing = false;
    }

    /// <summary>
    /// Runs the king sequence once the board is idle. It pauses the game, crossfades the music, and
    /// picks up to King_des_num random plain pieces, each slashed after a 1.2 s tween. des_King is
    /// scheduled 3 s later.
    /// </summary>
    public void king_Effect()//追加
    {
        myglobal.GLlogError(11111111);
        // Because && binds tighter than ||, this retries every 0.1 s while openEffectNum is
        // positive, or while ForCheck_SpclType() is true and the effect was not started by the
        // king tool.
        if (ForCheck_SpclType() && isking_tool == false || openEffectNum > 0)
        {
            myglobal.GLlogError(2222222);
            Invoke("king_Effect", 0.1f);
            return;
        }

        // A second call while one sequence is running keeps polling instead of starting a parallel
        // sequence.
        if (King_Effecting)
        {
            myglobal.GLlogError(3333333);
            Invoke("king_Effect", 0.1f);
            return;
        }
        if (isking_tool == false)
        {
            // When not started by the tool, MoveNum is set to 0.
            MoveNum = 0;
        }

        King_Effecting = true;
        GamePaused = true;
        board_true();
        List<GridPoint> tmp = new List<GridPoint>();

        GameObject King = GameObject.Instantiate(jiese2) as GameObject;
        King.transform.parent = GameTransform;
        King.transform.localPosition = new Vector3(0, 0, -20);
        King.transform.localScale = new Vector3(1f, 1f, 1f);
        King_arr.Add(King);

        GameObject kingBg = GameObject.Find("sound_kingBg");
        kingBg.GetComponent<AudioSource>().volume = 0.2f;
        kingBg.GetComponent<AudioSource>().Play();

        GameObject gameBg = GameObject.Find("sound_Gamebg");
        GameObject gameBg2 = GameObject.Find("sound_Gamebg2");
        // Only one background track is faded out and stopped: the first one found, with
        // sound_Gamebg checked before sound_Gamebg2. The king track starts at 0.2 volume and fades
        // up to 0.7 over 1 s.
        if (gameBg != null)
        {
            iTween.AudioTo(gameBg, iTween.Hash("volume", 0f, "pitch", 1, "time", 1f, "EaseType", iTween.EaseType.easeOutCubic));
            gameBg.GetComponent<sound_delay>().stop = true;

        }
        else if (gameBg2 != null)
        {
            iTween.AudioTo(gameBg2, iTween.Hash("volume", 0f, "pitch", 1, "time", 1f, "EaseType", iTween.EaseType.easeOutCubic));
            gameBg2.GetComponent<sound_delay>().stop = true;
        }

        iTween.AudioTo(kingBg, iTween.Hash("volume", 0.7f, "pitch", 1, "time", 1f, "EaseType", iTween.EaseType.easeOutCubic));

        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                // Candidates are plain pieces only. Blockers, cream, cages, bombs and any piece
                // already special are excluded, so the king never consumes special pieces.
                if (PlayingPieces[i, j] != null
                    && PlayingPieces[i, j].Type != PieceColour.Vines
                    && PlayingPieces[i, j].Type != PieceColour.hexapodPiece
                    && PlayingPieces[i, j].Type != PieceColour.Null
                    && PlayingPieces[i, j].Type != PieceColour.Shale
                    && IsCreamPiece(PlayingPieces[i, j].Type) == false
                    && PlayingPieces[i, j].Type != PieceColour.Chomper
                    && PlayingPieces[i, j].pieceScript.isCage == false
                    && PlayingPieces[i, j].pieceScript.isBombPiece == false
                    && PlayingPieces[i, j].pieceScript.spcl_type == spclType.spTypeNormal)
                {
                    GridPoint gp; gp = new GridPoint(); gp.x = i; gp.y = j;
                    tmp.Add(gp);
                }
            }
        }

        // The count is min(King_des_num, ⌊20% of candidates⌋). For example, 23 candidates give
        // ⌊4.6⌋=4, so even with King_des_num=10 only 4 pieces are hit. With fewer than 5
        // candidates nothing is hit.
        int destroy_pos_num = King_des_num > (int)(tmp.Count * 0.2f) ? (int)(tmp.Count * 0.2f) : King_des_num;//des_num to adapt to some boards which pieces are less

        for (int i = 0; i < destroy_pos_num; i++)
        {
            float recovery_time = 1.2f;

            // The int overload of Random.Range excludes its upper bound, so the index is always
            // valid, and the chosen point is removed from the list to avoid picking it twice.
            int random_num = UnityEngine.Random.Range(0, tmp.Count);
            GridPoint gp; gp = new GridPoint();
            gp.x = tmp[random_num].x; gp.y = tmp[random_num].y;
            // The tween is used for its 1.2 s completion callback, which calls Effect_Move with
            // this grid point.
            iTween.ScaleTo(PlayingPieces[gp.x, gp.y].pieceScript.gameObject, iTween.Hash("position", PlayingPieces[gp.x, gp.y].pieceScript.gameObject.transform.localScale,
                "time", recovery_time, "oncomplete", "Effect_Move", "oncompleteparams", gp, "oncompletetarget", this.gameObject));

            tmp.Remove(gp);
        }

        Invoke("des_King", 3);
    }

    /// <summary>
    /// Plays a knife sound and launches the Slash06 resource along a CurveMovement toward the piece
    /// at _gp. The slash is added to King_arr with the king object.
    /// </summary>
    private void Effect_Move(GridPoint _gp)
    {
        int mid_x = _gp.x;
        int mid_y = _gp.y;

        // The int overload of Random.Range excludes the upper bound, so sound_num is always 0 and
        // sound_Knife0 is the one played.
        int sound_num = UnityEngine.Random.Range(0, 1);
        GameObject sound_Knife = GameObject.Find("sound_Knife" + sound_num.ToString());

        sound_Knife.GetComponent<AudioSource>().Play();
        int num = 6;
        // num is fixed at 6, so this always loads "king/Slash06" and the curve setup below always
        // runs.
        GameObject slash = UnityEngine.Object.Instantiate(Resources.Load("king/Slash0" + num.ToString())) as GameObject;
        slash.transform.parent = GameTransform;

        if (num == 6)
        {
            Vector3 target = new Vector3(PlayingPieces[mid_x, mid_y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[mid_x, mid_y].pieceScript.gameObject.transform.localPosition.y,
                PlayingPieces[mid_x, mid_y].pieceScript.gameObject.transform.localPosition.z);
            slash.GetComponent<CurveMovement>().target = target;
            slash.GetComponent<CurveMovement>().t = 0.5f;
            slash.GetComponent<CurveMovement>()._Start(_gp);
        }

        slash.transform.localScale = new Vector3(1, 1, 1);
        King_arr.Add(slash);
    }

    /// <summary>
    /// Destroys and scores one king-hit cell. It adds PointsNormal + PointIce + the checkgdesc
    /// result, shows that same total as a label, then runs the special-type and score checks for
    /// the cell. The cell must still hold a piece.
    /// </summary>
    public void _kingeffect(GridPoint _gp)
    {
        int mid_x = _gp.x;
        int mid_y = _gp.y;

        PieceDestroyEffect(PlayingPieces[mid_x, mid_y].pieceScript.transform.position);//消えるパーティクル
        int cutnum = checkgdesc(mid_x, mid_y, true);//gdesc表記

        ScoresManager.AddPoints(PointsNormal + PointIce + cutnum);
        effect_showScore(mid_x, mid_y, PointsNormal + PointIce + cutnum);
        check_SpclType(mid_x, mid_y);
        checkScore(mid_x, mid_y, false, true, false);
    }
}
