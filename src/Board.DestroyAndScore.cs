using System;
using System.Collections;
using System.Collections.Generic;
using Sytle;
using UnityEngine;

public partial class Board : MonoBehaviour
{
    /// <summary>
    /// Removes the piece at (x, y) from the board and frees its slot in PlayingPieces. An empty
    /// cell, or a piece whose isChangeEffectColor is set, is left exactly as it is. Effect_bool
    /// only controls whether the white burst plays. The cell is left null, so callers that rebuild
    /// a piece must read its colour or bomb data before calling this.
    /// </summary>
    private void destroy_Pieces(int x, int y, bool Effect_bool = true)
    {
        // The static touch state is reset on every call, even when the cell turns out to be empty
        // or protected.
        OnTouchPiece.isMoveIng = false;
        OnTouchPiece.mouseState = 0;
        if (PlayingPieces[x, y] != null)
        {
            if (!PlayingPieces[x, y].pieceScript.isChangeEffectColor)
            {
                if (Effect_bool)
                {
                    // This has to run before the slot is cleared, because Destroy_PiecesEffect
                    // reads the piece's position through PlayingPieces[x, y].
                    this.Destroy_PiecesEffect(x, y);
                }
                UnityEngine.Object.Destroy(PlayingPieces[x, y].Piece);
                PlayingPieces[x, y].Piece = null;
                PlayingPieces[x, y].Selected = false;
                // The wrapper's Piece and Selected are cleared before the slot is nulled, so any
                // other holder of the same PlayingPiece sees it as emptied.
                PlayingPieces[x, y] = null;
            }
        }
    }

    /// <summary>
    /// Plays a white burst at the piece in cell (x, y). The cell must still hold a piece when this
    /// is called. The burst object comes from whiteEffectPool if one is waiting, and is cloned from
    /// Destroy_Pieces_xin2 otherwise.
    /// </summary>
    private void Destroy_PiecesEffect(int x, int y)
    {
        UnityEngine.GameObject effect;
        // With an empty pool a new instance is made. Because instances come back through
        // des_Save_Pieces_xin2, the pool grows to the largest number of bursts that play at the
        // same time.
        if (this.whiteEffectPool.Count <= 0)
        {
            effect = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.Destroy_Pieces_xin2);
        }
        else
        {
            effect = this.whiteEffectPool.Dequeue();
        }
        effect.SetActive(true);
        // The burst is parented to GameTransform so that the piece's local position can be copied
        // straight into it.
        effect.transform.parent = this.GameTransform;
        UnityEngine.Vector3 localPosition = PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition;
        // Only x and y are taken from the piece. z is fixed at -0.2 so every burst sits at the
        // same depth.
        effect.transform.localPosition = new UnityEngine.Vector3(localPosition.x, localPosition.y, -0.2f);
        effect.transform.localScale = UnityEngine.Vector3.one;
        // The burst starts at scale one and grows linearly to 1.1 times candyScale over 0.35
        // seconds; a candyScale of (0.8, 0.8, 1) ends at (0.88, 0.88, 1.1). iTween then calls
        // des_Save_Pieces_xin2 by name on this board object and passes the burst back, which is
        // how it gets returned to the pool.
        iTween.ScaleTo(effect, iTween.Hash(new object[]
        {
            "scale",
            candyScale * 1.1f,
            "time",
            0.35f,
            "EaseType",
            iTween.EaseType.linear,
            "oncomplete",
            "des_Save_Pieces_xin2",
            "oncompleteparams",
            effect,
            "oncompletetarget",
            base.gameObject
        }));
    }

    /// <summary>
    /// iTween's completion callback for Destroy_PiecesEffect. It hides the burst and queues it for
    /// reuse. Renaming this method breaks pooling, because it is referenced only by its string
    /// name.
    /// </summary>
    private void des_Save_Pieces_xin2(UnityEngine.GameObject go)
    {
        go.SetActive(false);
        this.whiteEffectPool.Enqueue(go);
    }

    /// <summary>
    /// Shows the piece-destroyed effect at pos and returns it to PieceDestroyEffectPool after one
    /// second. A new instance is placed at pos in world space. A reused one gets pos as its
    /// localPosition and keeps whatever parent it already had.
    /// </summary>
    public void PieceDestroyEffect(UnityEngine.Vector3 pos)
    {
        UnityEngine.GameObject gameObject;
        if (this.PieceDestroyEffectPool.Count <= 0)
        {
            gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.pieceDestroyedEffect, pos, UnityEngine.Quaternion.identity);
        }
        else
        {
            gameObject = this.PieceDestroyEffectPool.Dequeue();
            gameObject.transform.localPosition = pos;
        }
        gameObject.SetActive(true);
        gameObject.transform.localScale = generalScale;
        gameObject.layer = 8;
        // The one-second lifetime is run as a coroutine on this component, so it depends on this
        // MonoBehaviour staying active until the second has passed.
        base.StartCoroutine(this.des_Save_Pieces_xin(gameObject));
    }

    /// <summary>
    /// Waits one second, then hides the effect and puts it back in the queue that
    /// PieceDestroyEffect draws from.
    /// </summary>
    private IEnumerator des_Save_Pieces_xin(UnityEngine.GameObject go)
    {
        yield return new UnityEngine.WaitForSeconds(1f);
        go.SetActive(false);
        this.PieceDestroyEffectPool.Enqueue(go);
        yield break;
    }

    public void checkScore(int x, int y, bool _addScore, bool effect = true, bool isPopcorn = false)
    {
        // The cell's board position is saved because every rebuilt piece below is instantiated at
        // _CurrentPosition.
        this._CurrentPosition = GridPositions.GetVector(x, y);
        // flag becomes true when a question-mark piece has already been turned into a special
        // piece, which skips the cage and plain-destroy handling.
        bool flag = false;
        if (PlayingPieces[x, y] != null)
        {
            if (!PlayingPieces[x, y].pieceScript.isWrapped)
            {
                if (!PlayingPieces[x, y].pieceScript.isColor)
                {
                    // The switch is on the piece's own strength, not the grid tile. The downgrade
                    // cases keep both in step.
                    switch (PlayingPieces[x, y].pieceScript.currentStrenght)
                    {
                        case TileType.Stone:
                            {
                                if (_addScore)
                                {
                                    // The bomb bonus is added on top of the normal points. For
                                    // example, with PointsNormal at 60 and PointChange at 20, a
                                    // bomb piece adds 80 and any other piece adds 60.
                                    int bombBonus = 0;
                                    if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                    {
                                        bombBonus = this.PointChange;
                                    }
                                    ScoresManager.AddPoints(this.PointsNormal + bombBonus);
                                }
                                // Each add-time piece subtracts 5 from gameTimer and shows a
                                // label. Once CheckOver has set addMoveNumOver2, this no longer
                                // happens.
                                if (PlayingPieces[x, y].pieceScript.isAddTime && !this.addMoveNumOver2)
                                {
                                    this.gameTimer -= 5f;
                                    this.addTimeLabel(x, y, PlayingPieces[x, y].Type);
                                }
                                // KingEffect is only ever set to true here. It is never cleared in
                                // this method.
                                if (PlayingPieces[x, y].pieceScript.isKing)
                                {
                                    this.KingEffect = true;
                                }
                                if (PlayingPieces[x, y].pieceScript.isWenhao)
                                {
                                    // Random.Range with int arguments excludes the upper bound, so
                                    // the roll is 1 to 10. Values 1 to 4 pass, which is a 4 in 10
                                    // chance of turning the piece into a special one.
                                    int wenhaoRoll = UnityEngine.Random.Range(1, 11);
                                    if (wenhaoRoll < 5)
                                    {
                                        flag = true;
                                        int colour = (int)PlayingPieces[x, y].Type;
                                        // The colour is read before destroy_Pieces runs, because
                                        // that call leaves the cell null. This branch always plays
                                        // the burst, whatever the effect argument says.
                                        this.destroy_Pieces(x, y, true);
                                        // Gives 1 to 4, which is cast directly to spclSta. The new
                                        // special piece keeps the destroyed piece's colour.
                                        int specialKind = UnityEngine.Random.Range(1, 5);
                                        this.NewSpecialPieces(x, y, (spclSta)specialKind, colour);
                                    }
                                }
                                if (!flag)
                                {
                                    // A caged piece is not removed. Its object is destroyed and a
                                    // fresh piece of the same kind is built in the same cell,
                                    // which frees it from the cage.
                                    if (PlayingPieces[x, y].pieceScript.isCage)
                                    {
                                        if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                        {
                                            // BombMove and the colour are saved first, because
                                            // destroy_Pieces nulls the cell. They are then copied
                                            // onto the replacement so the bomb keeps its counter.
                                            int bombMove = PlayingPieces[x, y].pieceScript.BombMove;
                                            int bombColour = (int)PlayingPieces[x, y].pieceScript._color;
                                            this.destroy_Pieces(x, y, effect);
                                            // A bomb piece takes its prefab index from
                                            // pieceScript._color, while the non-bomb branch uses
                                            // Type. Both values index prefab arrays, so they must
                                            // be in range for those arrays.
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseBombPieces[bombColour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)bombColour);
                                            PlayingPieces[x, y].pieceScript.isBombPiece = true;
                                            PlayingPieces[x, y].pieceScript.BombMove = bombMove;
                                        }
                                        else
                                        {
                                            int colour = (int)PlayingPieces[x, y].Type;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                        }
                                        // The rebuilt piece is set to unselected, given the
                                        // standard candy scale, and has backflag set to ok.
                                        PlayingPieces[x, y].Selected = false;
                                        PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                        PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                                    }
                                    else
                                    {
                                        // A plain piece with no cage, and no special outcome, is
                                        // simply removed.
                                        this.destroy_Pieces(x, y, effect);
                                    }
                                }
                                // The score label shakes once per handled hit, whether or not
                                // points were actually added.
                                ScoreLabelShake._Shake();
                                break;
                            }
                        // Ice2 works like Stone, with two differences: a cream piece goes to
                        // NewElement_Destroy, and the question-mark removal follows the effect
                        // argument.
                        case TileType.Ice2:
                            {
                                if (_addScore)
                                {
                                    int bombBonus = 0;
                                    if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                    {
                                        bombBonus = this.PointChange;
                                    }
                                    ScoresManager.AddPoints(this.PointsNormal + bombBonus);
                                }
                                if (PlayingPieces[x, y].pieceScript.isAddTime && !this.addMoveNumOver2)
                                {
                                    this.gameTimer -= 5f;
                                    this.addTimeLabel(x, y, PlayingPieces[x, y].Type);
                                }
                                if (PlayingPieces[x, y].pieceScript.isKing)
                                {
                                    this.KingEffect = true;
                                }
                                if (PlayingPieces[x, y].pieceScript.isWenhao)
                                {
                                    int wenhaoRoll = UnityEngine.Random.Range(1, 11);
                                    if (wenhaoRoll < 5)
                                    {
                                        flag = true;
                                        int colour = (int)PlayingPieces[x, y].Type;
                                        this.destroy_Pieces(x, y, effect);
                                        int specialKind = UnityEngine.Random.Range(1, 5);
                                        this.NewSpecialPieces(x, y, (spclSta)specialKind, colour);
                                    }
                                }
                                if (!flag)
                                {
                                    if (PlayingPieces[x, y].pieceScript.isCage)
                                    {
                                        if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                        {
                                            int bombMove = PlayingPieces[x, y].pieceScript.BombMove;
                                            int bombColour = (int)PlayingPieces[x, y].pieceScript._color;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseBombPieces[bombColour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)bombColour);
                                            PlayingPieces[x, y].pieceScript.isBombPiece = true;
                                            PlayingPieces[x, y].pieceScript.BombMove = bombMove;
                                        }
                                        else
                                        {
                                            int colour = (int)PlayingPieces[x, y].Type;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                        }
                                        PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                                        PlayingPieces[x, y].Selected = false;
                                        PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                    }
                                    else if (this.IsCreamPiece(PlayingPieces[x, y].Type))
                                    {
                                        // Cream pieces are handed to NewElement_Destroy along with
                                        // their type, instead of being removed with
                                        // destroy_Pieces.
                                        this.NewElement_Destroy(x, y, PlayingPieces[x, y].Type);
                                    }
                                    else
                                    {
                                        this.destroy_Pieces(x, y, effect);
                                    }
                                }
                                ScoreLabelShake._Shake();
                                break;
                            }
                        // Ice has the same flow as Ice2. Its question-mark removal always plays
                        // the burst.
                        case TileType.Ice:
                            {
                                if (_addScore)
                                {
                                    int bombBonus = 0;
                                    if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                    {
                                        bombBonus = this.PointChange;
                                    }
                                    ScoresManager.AddPoints(this.PointsNormal + bombBonus);
                                }
                                if (PlayingPieces[x, y].pieceScript.isAddTime && !this.addMoveNumOver2)
                                {
                                    this.gameTimer -= 5f;
                                    this.addTimeLabel(x, y, PlayingPieces[x, y].Type);
                                }
                                if (PlayingPieces[x, y].pieceScript.isKing)
                                {
                                    this.KingEffect = true;
                                }
                                if (PlayingPieces[x, y].pieceScript.isWenhao)
                                {
                                    int wenhaoRoll = UnityEngine.Random.Range(1, 11);
                                    if (wenhaoRoll < 5)
                                    {
                                        flag = true;
                                        int colour = (int)PlayingPieces[x, y].Type;
                                        // The burst is forced on here, whatever the effect
                                        // argument says.
                                        this.destroy_Pieces(x, y, true);
                                        int specialKind = UnityEngine.Random.Range(1, 5);
                                        this.NewSpecialPieces(x, y, (spclSta)specialKind, colour);
                                    }
                                }
                                if (!flag)
                                {
                                    if (PlayingPieces[x, y].pieceScript.isCage)
                                    {
                                        if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                        {
                                            int bombMove = PlayingPieces[x, y].pieceScript.BombMove;
                                            int bombColour = (int)PlayingPieces[x, y].pieceScript._color;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseBombPieces[bombColour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)bombColour);
                                            PlayingPieces[x, y].pieceScript.isBombPiece = true;
                                            PlayingPieces[x, y].pieceScript.BombMove = bombMove;
                                        }
                                        else
                                        {
                                            int colour = (int)PlayingPieces[x, y].Type;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                        }
                                        PlayingPieces[x, y].Selected = false;
                                        PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                        PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                                    }
                                    else if (this.IsCreamPiece(PlayingPieces[x, y].Type))
                                    {
                                        this.NewElement_Destroy(x, y, PlayingPieces[x, y].Type);
                                    }
                                    else
                                    {
                                        this.destroy_Pieces(x, y, effect);
                                    }
                                }
                                ScoreLabelShake._Shake();
                                break;
                            }
                        case TileType.TodoNormal:
                            {
                                if (isPopcorn)
                                {
                                    break;
                                }
                                if (_addScore)
                                {
                                    int bombBonus = 0;
                                    if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                    {
                                        bombBonus = this.PointChange;
                                    }
                                    ScoresManager.AddPoints(this.PointsNormal + bombBonus);
                                }
                                if (PlayingPieces[x, y].pieceScript.isAddTime && !this.addMoveNumOver2)
                                {
                                    this.gameTimer -= 5f;
                                    this.addTimeLabel(x, y, PlayingPieces[x, y].Type);
                                }
                                if (PlayingPieces[x, y].pieceScript.isKing)
                                {
                                    this.KingEffect = true;
                                }
                                if (PlayingPieces[x, y].pieceScript.isWenhao)
                                {
                                    int wenhaoRoll = UnityEngine.Random.Range(1, 11);
                                    if (wenhaoRoll < 5)
                                    {
                                        flag = true;
                                        int colour = (int)PlayingPieces[x, y].Type;
                                        this.destroy_Pieces(x, y, true);
                                        int specialKind = UnityEngine.Random.Range(1, 5);
                                        this.NewSpecialPieces(x, y, (spclSta)specialKind, colour);
                                    }
                                }
                                if (!flag)
                                {
                                    if (PlayingPieces[x, y].pieceScript.isCage)
                                    {
                                        if (PlayingPieces[x, y].pieceScript.isBombPiece)
                                        {
                                            int bombMove = PlayingPieces[x, y].pieceScript.BombMove;
                                            int bombColour = (int)PlayingPieces[x, y].pieceScript._color;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseBombPieces[bombColour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)bombColour);
                                            PlayingPieces[x, y].pieceScript.isBombPiece = true;
                                            PlayingPieces[x, y].pieceScript.BombMove = bombMove;
                                        }
                                        else
                                        {
                                            int colour = (int)PlayingPieces[x, y].Type;
                                            this.destroy_Pieces(x, y, effect);
                                            PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                        }
                                        PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
                                        PlayingPieces[x, y].Selected = false;
                                        PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                    }
                                    else if (this.IsCreamPiece(PlayingPieces[x, y].Type))
                                    {
                                        this.NewElement_Destroy(x, y, PlayingPieces[x, y].Type);
                                    }
                                    else
                                    {
                                        this.destroy_Pieces(x, y, effect);
                                    }
                                }
                                ScoreLabelShake._Shake();
                                break;
                            }
                        case TileType.TodoStrong:
                            {
                                int colour = (int)PlayingPieces[x, y].Type;
                                this.destroy_Pieces(x, y, effect);
                                PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                // The new level is written to the piece script, to gdesc and to
                                // the grid tile. The three records must agree for later hits to
                                // pick the right case.
                                PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
                                PlayingPieces[x, y].Selected = false;
                                PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                ScoreLabelShake._Shake();
                                gdesc[x, y] = (int)TileType.TodoNormal;
                                grid[x, y].Type = TileType.TodoNormal;
                                if (_addScore)
                                {
                                    ScoresManager.AddPoints(this.PointsStrong);
                                    break;
                                }
                                break;
                            }
                        case TileType.TodoExtraStrong:
                            {
                                int colour = (int)PlayingPieces[x, y].Type;
                                this.destroy_Pieces(x, y, effect);
                                PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoStrong;
                                PlayingPieces[x, y].Selected = false;
                                PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                ScoreLabelShake._Shake();
                                gdesc[x, y] = (int)TileType.TodoStrong;
                                grid[x, y].Type = TileType.TodoStrong;
                                if (_addScore)
                                {
                                    ScoresManager.AddPoints(this.PointsExtraStrong);
                                    break;
                                }
                                break;
                            }
                        case TileType.TodoSuperStrong:
                            {
                                int colour = (int)PlayingPieces[x, y].Type;
                                this.destroy_Pieces(x, y, effect);
                                PlayingPieces[x, y] = new PlayingPiece(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.piecesToUseNormal[colour], new UnityEngine.Vector3(this._CurrentPosition.x, this._CurrentPosition.y, this.zPiecePosition), UnityEngine.Quaternion.identity), (PieceColour)colour);
                                PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoExtraStrong;
                                PlayingPieces[x, y].Selected = false;
                                PlayingPieces[x, y].Piece.transform.localScale = candyScale;
                                ScoreLabelShake._Shake();
                                gdesc[x, y] = (int)TileType.TodoExtraStrong;
                                grid[x, y].Type = TileType.TodoExtraStrong;
                                if (_addScore)
                                {
                                    ScoresManager.AddPoints(this.PointsSuperStrong);
                                    break;
                                }
                                break;
                            }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a coin popup above the piece at (x, y) and adds _num to the saved coin total. The cell
    /// must still hold a piece, and an object named coinLabel must exist in the scene.
    /// </summary>
    private void Addcoin(int x, int y, int _num)
    {
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.coinPanel2);
        gameObject.transform.parent = this.GameTransform;
        // The popup's z is fixed at -10, which puts it in front of the board at the piece's x and
        // y.
        gameObject.transform.localPosition = new UnityEngine.Vector3(PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.y, -10f);
        // The popup's x and y are a quarter of candyScale; a candyScale of (1, 1, 1) gives (0.25,
        // 0.25, 1).
        gameObject.transform.localScale = new UnityEngine.Vector3(candyScale.x * 0.25f, candyScale.y * 0.25f, candyScale.z);
        // The scale is multiplied by 10/8, so a 0.25 scale makes _y 0.3125.
        gameObject.GetComponent<coinPanel>()._y = gameObject.transform.localScale.y / 8f * 10f;
        gameObject.GetComponent<coinPanel>().up_y = 3f;
        // coinLabel is looked up by name on every call. If it is missing, Find returns null and
        // the next line throws.
        UnityEngine.GameObject gameObject2 = UnityEngine.GameObject.Find("coinLabel");
        gameObject2.GetComponent<UILabel>().text = "+" + _num;
        gameObject2.GetComponent<UILabel>().color = new UnityEngine.Color(0.9764706f, 0.3882353f, 0.5294118f);
        // The coin total is kept in PlayerPrefs under coinNum. A missing key reads as 0, so the
        // first award just stores _num.
        UnityEngine.PlayerPrefs.SetInt("coinNum", UnityEngine.PlayerPrefs.GetInt("coinNum") + _num);
    }

    /// <summary>
    /// Removes one ice layer from cell (x, y) and returns the points for that layer, or 0 when
    /// isAddScore is false or the cell has no ice. The points are returned, not added, so the
    /// caller decides whether to pass them to ScoresManager.
    /// </summary>
    private int checkgdesc(int x, int y, bool isAddScore)
    {
        int points = 0;
        switch (gdesc[x, y])
        {
            case GemDesc.ICE:
                gdesc[x, y] = (int)TileType.TodoNormal;
                grid[x, y].Tile.GetComponent<UnityEngine.Renderer>().material = this.tileTodoNormalMaterial;
                {
                    UnityEngine.GameObject iceEffect = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.IceDestroyedEffect, new UnityEngine.Vector3(grid[x, y].Tile.transform.position.x, grid[x, y].Tile.transform.position.y, -10f), UnityEngine.Quaternion.identity);
                    // The effect prefab must contain a child named spark 08. If it does not, Find
                    // returns null and the material line throws.
                    UnityEngine.Transform spark = iceEffect.transform.Find("spark 08");
                    spark.GetComponent<UnityEngine.Renderer>().material = this.Mat_Ice;
                    iceEffect.transform.localScale = generalScale;
                    iceEffect.layer = 8;
                }
                if (isAddScore)
                {
                    points += this.PointIce;
                }
                // Worms are checked only when the final layer breaks, and only on worm levels.
                if (levelStyle == LevelType.getworm)
                {
                    this.CheckWorm(x, y);
                }
                break;
            // A double layer drops to a single one. Its spark uses Mat_Ice2 rather than Mat_Ice.
            case GemDesc.ICE2:
                gdesc[x, y] = GemDesc.ICE;
                grid[x, y].Tile.GetComponent<UnityEngine.Renderer>().material = this.tileDoneMaterial;
                {
                    UnityEngine.GameObject iceEffect = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.IceDestroyedEffect, new UnityEngine.Vector3(grid[x, y].Tile.transform.position.x, grid[x, y].Tile.transform.position.y, -10f), UnityEngine.Quaternion.identity);
                    UnityEngine.Transform spark = iceEffect.transform.Find("spark 08");
                    spark.GetComponent<UnityEngine.Renderer>().material = this.Mat_Ice2;
                    iceEffect.transform.localScale = generalScale;
                    iceEffect.layer = 8;
                }
                if (isAddScore)
                {
                    points += this.PointIce;
                }
                break;
            // A triple layer drops to a double one. Only the tile material changes; no effect
            // plays at this step.
            case GemDesc.ICE3:
                gdesc[x, y] = GemDesc.ICE2;
                grid[x, y].Tile.GetComponent<UnityEngine.Renderer>().material = this.tileDoneMaterial2;
                if (isAddScore)
                {
                    points += this.PointIce;
                }
                break;
        }
        // Any other gdesc value leaves the cell unchanged and returns 0.
        return points;
    }

    /// <summary>
    /// Scans the board for hexapods standing on cells whose mapParam is 1 and sends each one off
    /// the board. For each one it updates the counters and labels and awards a one-time bonus.
    /// After the scan it sets canCheckGameOver only if no hexapod is being collected or has been
    /// collected. The tween's callback, killHexapod, finishes each removal.
    /// </summary>
    private void checkHexapod()
    {
        // next_ishex is cleared at the start of each scan. Only killHexapod sets it back to true.
        this.next_ishex = false;
        // anyCollected records whether any hexapod on the board already has hascollect set,
        // including hexapods from earlier scans that are still in flight.
        bool anyCollected = false;
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (PlayingPieces[i, j] != null)
                {
                    if (PlayingPieces[i, j].Type == PieceColour.hexapodPiece && PlayingPieces[i, j].pieceScript.hascollect)
                    {
                        anyCollected = true;
                    }
                    if (grid[i, j] != null)
                    {
                        // Only cells whose mapParam is 1 collect hexapods.
                        if (this.mapParam[i, j] == 1)
                        {
                            if (PlayingPieces[i, j] != null && PlayingPieces[i, j].Type == PieceColour.hexapodPiece)
                            {
                                if (!PlayingPieces[i, j].pieceScript.hascollect)
                                {
                                    // A hexapod still moving along its path, or one marked back,
                                    // waits for a later scan.
                                    if (PlayingPieces[i, j].pieceScript.movepath.Count == 0)
                                    {
                                        if (PlayingPieces[i, j].pieceScript.backflag != BackFlag.back)
                                        {
                                            // hascollect is set before the tween starts so that
                                            // later scans skip this hexapod instead of starting a
                                            // second tween.
                                            PlayingPieces[i, j].pieceScript.hascollect = true;
                                            // The cell coordinates travel with the tween, so
                                            // killHexapod can find the hexapod again when the move
                                            // ends.
                                            int[] _arr = new int[]
                                            {
                                                i,
                                                j
                                            };
                                            // ischeckHex is set here and is not cleared anywhere
                                            // in this method, so one collection keeps
                                            // canCheckGameOver from being set by this scan.
                                            this.ischeckHex = true;
                                            // The hexapod moves in a straight line to the fixed
                                            // point (8.5, 20, -0.05) over half a second.
                                            // killHexapod is then called by name on this board
                                            // object.
                                            GSTweenExtends.MoveTo(PlayingPieces[i, j].pieceScript.gameObject, new object[]
                                            {
                                                "position",
                                                new UnityEngine.Vector3(8.5f, 20f, -0.05f),
                                                "time",
                                                0.5f,
                                                "EaseType",
                                                iTween.EaseType.linear,
                                                "oncomplete",
                                                "killHexapod",
                                                "oncompleteparams",
                                                _arr,
                                                "oncompletetarget",
                                                base.gameObject
                                            });
                                            PlayingPieces[i, j].pieceScript.isCollect = true;
                                            // The kind is told apart by the clone name of the
                                            // instance. A hexapod with any other name only lowers
                                            // hexapodNum.
                                            if (PlayingPieces[i, j].pieceScript.gameObject.name == "hexapod_one(Clone)")
                                            {
                                                this.hexapod_oneNum--;
                                                // The label shows how many have been collected,
                                                // which is the start count minus the remaining
                                                // count. With a start of 3 and 2 left, it shows 1.
                                                this.hexapod_oneLabel.GetComponent<UILabel>().text = string.Format(this.hex_oneStr, this.hexapod_one_start - this.hexapod_oneNum);
                                            }
                                            else if (PlayingPieces[i, j].pieceScript.gameObject.name == "hexapod_two(Clone)")
                                            {
                                                this.hexapod_twoNum--;
                                                this.hexapod_twoLabel.GetComponent<UILabel>().text = string.Format(this.hex_twoStr, this.hexapod_two_start - this.hexapod_twoNum);
                                            }
                                            this.hexapodNum--;
                                            // Both hexapod kinds award 10000 points with a
                                            // floating label. The addScore flag on each piece
                                            // makes sure the bonus is paid only once.
                                            if (!PlayingPieces[i, j].pieceScript.addScore && PlayingPieces[i, j].pieceScript.gameObject.name == "hexapod_two(Clone)")
                                            {
                                                UnityEngine.GameObject scoreLabel = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.ScoreLabel2);
                                                scoreLabel.transform.parent = this.GameTransform;
                                                scoreLabel.transform.localPosition = new UnityEngine.Vector3(PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.z - 5f);
                                                scoreLabel.GetComponent<UILabel>().text = "10000";
                                                scoreLabel.GetComponent<UILabel>().color = new UnityEngine.Color(0.9764706f, 0.3882353f, 0.5294118f);
                                                ScoresManager.AddPoints(10000);
                                                PlayingPieces[i, j].pieceScript.addScore = true;
                                            }
                                            else if (!PlayingPieces[i, j].pieceScript.addScore && PlayingPieces[i, j].pieceScript.gameObject.name == "hexapod_one(Clone)")
                                            {
                                                UnityEngine.GameObject scoreLabel = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.ScoreLabel2);
                                                scoreLabel.transform.parent = this.GameTransform;
                                                scoreLabel.transform.localPosition = new UnityEngine.Vector3(PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[i, j].pieceScript.gameObject.transform.localPosition.z - 5f);
                                                scoreLabel.GetComponent<UILabel>().text = "10000";
                                                scoreLabel.GetComponent<UILabel>().color = new UnityEngine.Color(0.9764706f, 0.3882353f, 0.5294118f);
                                                ScoresManager.AddPoints(10000);
                                                PlayingPieces[i, j].pieceScript.addScore = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // This end-of-scan check sits outside the null test, so it runs even when the last
                // cell is empty. It never runs when columns or rows is zero.
                if (i == columns - 1 && j == rows - 1)
                {
                    if (!this.ischeckHex && !anyCollected)
                    {
                        // canCheckGameOver is only set to true here, never back to false.
                        this.canCheckGameOver = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Completion callback of the hexapod tween. _arr holds the cell's column and row. It marks the
    /// hexapod's cell as selected and records the move count. It also flags whether another hexapod
    /// collection should follow.
    /// </summary>
    private void killHexapod(int[] _arr)
    {
        int x = _arr[0];
        int y = _arr[1];
        PlayingPieces[x, y].Selected = true;
        // next_ishex is set when the cell at y - 1 holds a hexapod that has not been collected
        // yet, when no hexapods remain, or when no moves remain. The y >= 1 test keeps the y - 1
        // index inside the array.
        if ((y - 1 >= 0 && grid[x, y - 1] != null && PlayingPieces[x, y - 1] != null && PlayingPieces[x, y - 1].Type == PieceColour.hexapodPiece && !PlayingPieces[x, y - 1].pieceScript.hascollect) || (this.hexapodNum == 0 || MoveNum == 0))
        {
            this.next_ishex = true;
        }
        // The move count at the moment the hexapod is removed is stored in hexmoveNum.
        this.hexmoveNum = MoveNum;
        this.CanSetclear_Bool = true;
    }

    /// <summary>
    /// Disables the add-move button's collider so it can no longer be clicked, then shows the time
    /// banner a quarter of a second later.
    /// </summary>
    public void ShowTimeInReWard()
    {
        // The button is found by its clone name. If it is not in the scene, the collider step is
        // skipped.
        UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("addMoveButton(Clone)");
        if (gameObject != null)
        {
            gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
        }
        // Invoke finds showTime by its string name, so the delayed call depends on that method
        // keeping its name.
        base.Invoke("showTime", 0.25f);
    }

    /// <summary>
    /// Runs after a move. It shows or removes the low-move indicator, offers the add-move button
    /// once, and, when no effects are running, hands a cleared or out-of-moves board to CheckOver.
    /// </summary>
    public void CheckGameOver()
    {
        // The indicator appears below 6 moves and is removed only at 10 or more. Between 6 and 9,
        // whatever state it is in stays.
        if (this.Ap == null && MoveNum < 6)
        {
            // Timepass levels never get the indicator. Ap therefore stays null and this block is
            // entered again on every call while moves are below 6.
            if (this.Ap == null && levelStyle != LevelType.timepass)
            {
                this.Ap = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.Aperture2);
                this.Ap.transform.parent = UnityEngine.GameObject.Find("ScorePanel").transform;
                this.Ap.transform.localPosition = new UnityEngine.Vector3(this.MoveNumLabel.transform.localPosition.x, this.MoveNumLabel.transform.localPosition.y, this.MoveNumLabel.transform.localPosition.z);
                this.Ap.GetComponent<Aperture_Scripts>().MoveNum();
            }
            // The add-move offer happens at most once per game, because addMoveNumOver is set
            // right after it. It also requires that no reward has started and that loadBoardNum is
            // not 1.
            if (!this.addMoveNumOver && this.reward.state == RewardState.NoReWard && myglobal.loadBoardNum != 1)
            {
                UnityEngine.GameObject scorePanel = UnityEngine.GameObject.Find("ScorePanel");
                UnityEngine.GameObject addMoveButton = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.addMoveButton2);
                addMoveButton.transform.parent = this.MainPanel;
                // The button starts at a fixed y of -656.75. It slides to 87.2 units above the
                // score panel over 0.8 seconds, with the x offset and the target height scaled by
                // mUIFactor.
                addMoveButton.transform.localPosition = new UnityEngine.Vector3(scorePanel.transform.localPosition.x - 284.6853f * myglobal.mUIFactor, -656.7543f, 0f);
                addMoveButton.transform.localScale = new UnityEngine.Vector3(0.53f * myglobal.mUIFactor, 0.53f * myglobal.mUIFactor, 0.53f);
                GSTweenExtends.MoveTo(addMoveButton, new object[]
                {
                    "position",
                    new UnityEngine.Vector3(scorePanel.transform.localPosition.x - 284.6853f * myglobal.mUIFactor, scorePanel.transform.localPosition.y + 87.2029f * myglobal.mUIFactor, 0f),
                    "time",
                    0.8f
                });
                UnityEngine.Transform ring = addMoveButton.transform.Find("ring 24");
                GSExtends.SetActive(ring, false);
                UnityEngine.GameObject addMoveNum = null;
                UnityEngine.GameObject addMoveLabel = null;
                // The number sprite and the count label are found by child name. If either child
                // is missing while a stored count exists, the lines below throw.
                UnityEngine.Transform[] componentsInChildren = addMoveButton.GetComponentsInChildren<UnityEngine.Transform>();
                foreach (UnityEngine.Transform child in componentsInChildren)
                {
                    if (child.gameObject.name == "addMoveNum")
                    {
                        addMoveNum = child.gameObject;
                    }
                    else if (child.gameObject.name == "addMoveLabel")
                    {
                        addMoveLabel = child.gameObject;
                    }
                }
                // A stored addMove_num above zero is shown on the button along with its sprite.
                // Otherwise the prefab's own text is kept.
                if (UnityEngine.PlayerPrefs.GetInt("addMove_num") > 0)
                {
                    addMoveLabel.GetComponent<UILabel>().text = UnityEngine.PlayerPrefs.GetInt("addMove_num").ToString();
                    addMoveNum.GetComponent<UISprite>().spriteName = "shuzi0";
                }
                this.addMoveNumOver = true;
                // Set_Click is called only if the controller's SetClick flag is still false.
                if (!this.gameController1.SetClick)
                {
                    this.gameController1.Set_Click();
                }
            }
        }
        else if (this.Ap != null && MoveNum >= 10)
        {
            // Destroy removes the indicator object, and clearing Ap lets the next low-move call
            // create a new one.
            UnityEngine.Object.Destroy(this.Ap);
            this.Ap = null;
        }
        // Nothing ends while openEffectNum is non-zero, which keeps the game from ending in the
        // middle of running effects.
        if (this.openEffectNum == 0)
        {
            if (this.IsLevelClear())
            {
                this.win = true;
                // A cleared moveOrder level with openBombPieces still counts as a win, but win2 is
                // set to false, so CheckOver skips the reward.
                if (levelStyle == LevelType.moveOrder && this.openBombPieces)
                {
                    this.win2 = false;
                }
                this.CheckOver();
            }
            else if (MoveNum <= 0)
            {
                // Running out of moves on collectpass or deletepass levels clears win2.
                if (levelStyle == LevelType.collectpass || levelStyle == LevelType.deletepass)
                {
                    this.win2 = false;
                }
                this.CheckOver();
            }
        }
    }

    /// <summary>
    /// Destroys the given object.
    /// </summary>
    private void destroyaddMoveButton(UnityEngine.GameObject obj)
    {
        UnityEngine.Object.Destroy(obj);
        // Only the local parameter is set to null; the caller's reference stays unchanged.
        obj = null;
    }

    /// <summary>
    /// Ends play. It removes the indicator and blocks the add-move offer and add-time pieces. It
    /// then either starts the move reward or, with no moves left, decides whether to show the brush
    /// button.
    /// </summary>
    public void CheckOver()
    {
        if (this.Ap != null)
        {
            UnityEngine.Object.Destroy(this.Ap);
            this.Ap = null;
        }
        // These two flags stop CheckGameOver from offering moves and stop checkScore from granting
        // time from now on.
        this.addMoveNumOver = true;
        this.addMoveNumOver2 = true;
        // The reward runs only when the reward object allows it for this board size and win2 is
        // still true.
        if (this.reward.getCanReWard(columns, rows) && this.win2)
        {
            this.reward.MoveNumber = MoveNum;
            // King_des_num is three per remaining move; 4 moves left gives 12.
            this.King_des_num = MoveNum * 3;
            this.reward.ShowReward();
        }
        else
        {
            if (MoveNum <= 0)
            {
                // noSptyNormalState becomes 1 when no special piece is left on the board or the
                // level is not a win. Otherwise it becomes 0.
                if (!this.ForCheck_SpclType() || !this.win2)
                {
                    this.noSptyNormalState = 1;
                }
                else
                {
                    this.noSptyNormalState = 0;
                }
            }
            // The brush button needs several conditions: pieces must have stopped sliding, no
            // moves may be left, the state must be 1 or more, no _OverNum may be pending, and the
            // board must be neither destroyed nor already showing time-over.
            if (this.slideDownFlag == 0 && MoveNum <= 0 && this.noSptyNormalState >= 1 && this._OverNum <= 0)
            {
                if (!this.destroyed && !this.showTimeOverBo)
                {
                    this.ShowBrushButton();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Marks the time banner as shown and puts a ShowTime2 instance under MainPanel at a fixed
    /// position and scale.
    /// </summary>
    public void showTime()
    {
        this.isShowTime = true;
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.ShowTime2);
        gameObject.transform.parent = this.MainPanel;
        gameObject.transform.localPosition = new UnityEngine.Vector3(68f, 1f, 0f);
        gameObject.transform.localScale = new UnityEngine.Vector3(382.80002f, 74.4f, 1f);
    }

    /// <summary>
    /// Scans the board after a turn to decide the next end-of-game step. A wrapped piece stops the
    /// scan at once. The first special piece is triggered and also stops it. If neither is found,
    /// the last cell either starts overChangePieces during the reward, while moves remain, or shows
    /// the brush button when moves are gone. noSptyNormalState is reset to 0 at the end, except on
    /// the early returns.
    /// </summary>
    public void check_over_candy()
    {
        int spclCount = 0;
        // board_true runs before the scan on every call.
        this.board_true();
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (PlayingPieces[i, j] != null)
                {
                    if (PlayingPieces[i, j].pieceScript != null)
                    {
                        // Finding a wrapped piece only sets CanSetclear_Bool and returns.
                        // noSptyNormalState keeps its value and the cells after it are not looked
                        // at.
                        if (PlayingPieces[i, j].pieceScript.isWrapped)
                        {
                            this.CanSetclear_Bool = true;
                            return;
                        }
                        if (PlayingPieces[i, j].pieceScript.spcl_type != spclSta.null_)
                        {
                            if (this._OverNum <= 0)
                            {
                                // The special piece is triggered only when no _OverNum is pending.
                                // Either way, the scan stops at this cell.
                                this.check_SpclType(i, j);
                            }
                            // Setting both loop variables to their limits makes the inner and
                            // outer loops exit after the current step. It also makes the last-cell
                            // test below fail.
                            i = columns;
                            j = rows;
                            spclCount++;
                        }
                    }
                }
                // Because a special piece ends the scan before this point, this block runs only
                // when none was found, and spclCount is then still 0. The test below comes down to
                // MoveNum > 0.
                if (i == columns - 1 && j == rows - 1)
                {
                    if (MoveNum > 0 || spclCount != 0)
                    {
                        // While the reward is running and the board is still, overChangePieces is
                        // called for each remaining move.
                        if (this.reward.state == RewardState.ReWarding && this.slideDownFlag == 0 && this.openEffectNum == 0 && !this.destroyed)
                        {
                            this.overChangePieces();
                        }
                    }
                    else
                    {
                        if (this._OverNum > 0)
                        {
                            // A pending _OverNum returns without the reset at the end, so
                            // noSptyNormalState keeps its value for the next call.
                            return;
                        }
                        // Starting from 0, this gives 1. The brush button then needs only that no
                        // special piece exists and that no effect is running.
                        this.noSptyNormalState++;
                        if (this.noSptyNormalState >= 1 && !this.ForCheck_SpclType() && this.openEffectNum == 0)
                        {
                            this.ShowBrushButton();
                        }
                    }
                }
            }
        }
        // Reached after a full scan, or after a scan that stopped at a special piece. The state
        // counter starts again from zero for the next call.
        this.noSptyNormalState = 0;
    }

    /// <summary>
    /// Opens the game-over panel for this board with the current score. The third argument is
    /// always true.
    /// </summary>
    private void true_ShowOverPanel()
    {
        int currentPoints = ScoresManager.CurrentPoints;
        UIController_Game.ShowOverPanel(this.boardNumber, currentPoints, true);
    }
}
