/*
 * Runs the board's special-candy effects: the colour ball in three modes, the wrapped blast, the
 * striped row blast, and turning popcorn into a colour ball. effectColor, effectWrapped and
 * effectXstriped each raise openEffectNum, set openEffect and call board_true, then hand later
 * work to tween oncomplete callbacks (named as strings and sent to this.gameObject) and Invoke
 * timers. Scoring and removal therefore mostly happen in later frames, not in the entry call.
 * Pooled travelling and lightning objects ride in a ColorEffectParam from launch to the final
 * callback, which returns them to colorEffect2Pool and colorEffect3Pool. The fields
 * colorMode_two_x and colorMode_two_y carry a cursor between calls for the cell and column sweeps,
 * and isReDestroy marks claimed pieces so that later scans which test it skip them.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using snow;
public partial class Board : MonoBehaviour
{
    /// <summary>
    /// Entry for a colour ball at (_x,_y) that targets pieces whose Type equals _type. Mode 0
    /// strikes them with lightning, mode 1 turns them into specials, and mode 2 starts the tornado
    /// column sweep. openEffectNum is raised once per call, and in mode 1 startSpc lowers it again.
    /// </summary>
    private void effectColor(int _x, int _y, int _type, int _state, int mode)
    {
        #region 类型一
        openEffectNum++;
        openEffect = true;
        _MovingPieces = true;
        board_true();
        if (mode == 0)
        {
            GameObject soundObj = GameObject.Find("sound_color");
            soundObj.GetComponent<AudioSource>().Play();
            for (int b = 0; b < rows; b++)
            {
                for (int a = 0; a < columns; a++)
                {
                    // Pieces already flagged isReDestroy are skipped, so a piece claimed by
                    // another effect gets no second bolt. The flag is set below before the tween
                    // starts.
                    if (PlayingPieces[a, b] != null && (int)PlayingPieces[a, b].Type == _type && PlayingPieces[a, b].pieceScript.isReDestroy == false)
                    {
                        //特效
                        GameObject anim;
                        // Reuses a waiting pooled travelling effect when there is one.
                        // LightningMode_one or colorMode_one puts it back in colorEffect2Pool
                        // after the hit.
                        if (colorEffect2Pool.Count > 0)
                        {
                            anim = colorEffect2Pool.Dequeue();
                        }
                        else
                        {
                            anim = Instantiate(colorEffect2) as GameObject;
                        }
                        //彩虹特效开始位置，和彩球一样
                        anim.transform.localPosition = PlayingPieces[_x, _y].pieceScript.gameObject.transform.localPosition;
                        anim.SetActive(true);
                        int[] arr = new int[] { a, b };
                        ColorEffectParam cep1;
                        cep1 = new ColorEffectParam();
                        cep1.go1 = anim;
                        cep1.arr = arr;
                        PlayingPieces[a, b].pieceScript.isReDestroy = true;
                        // The effect flies from the ball to the target in 0.3 s, 2 units nearer
                        // the camera on z. When it lands, iTween calls LightningMode_one on this
                        // object with cep1, which carries the target cell and the pooled object to
                        // return.
                        GSTweenExtends.MoveTo(anim, new object[] { "position", new Vector3(PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.z - 2.0f), "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "LightningMode_one", "oncompleteparams", cep1, "oncompletetarget", this.gameObject });
                    }
                }
            }

            // isopenEffect runs one second after launch, by which time the 0.3 s flights and 0.4 s
            // lightning scale-ups have ended.
            Invoke("isopenEffect", 1f);
        }
        #endregion 类型一

        #region 类型二
        else if (mode == 1)
        {
            GameObject soundObj = GameObject.Find("sound_color");
            soundObj.GetComponent<AudioSource>().Play();
            // Saved for startSpc, which runs later through Invoke and can take no parameters, so
            // it reads the colour from this field.
            effectColor_type = _type;
            for (int b = 0; b < rows; b++)
            {
                for (int a = 0; a < columns; a++)
                {
                    if (PlayingPieces[a, b] != null && ((int)PlayingPieces[a, b].Type == _type) && PlayingPieces[a, b].pieceScript.isReDestroy == false)
                    {

                        //特效
                        GameObject anim;
                        if (colorEffect2Pool.Count > 0)
                        {
                            anim = colorEffect2Pool.Dequeue();
                        }
                        else
                        {
                            anim = Instantiate(colorEffect2) as GameObject;
                        }
                        anim.SetActive(true);
                        //彩虹特效开始位置，和彩球一样
                        anim.transform.localPosition = PlayingPieces[_x, _y].pieceScript.gameObject.transform.localPosition;
                        // This flight has no callback. The follow-up is chained off the piece's
                        // own scale tween below, whose 0.25 s delay plus 0.1 s duration ends just
                        // after the 0.3 s flight.
                        GSTweenExtends.MoveTo(anim, new object[] { "position", new Vector3(PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[a, b].pieceScript.gameObject.transform.localPosition.z - 2.0f), "time", 0.3f, "EaseType", iTween.EaseType.linear });
                        // The incoming _state is overwritten. Random.Range with int arguments
                        // excludes the upper bound, so each struck piece gets 1 or 2, which
                        // ChangeEffectColor2 casts to spclSta.
                        _state = Random.Range(1, 3);
                        // Layout read back by ChangeEffectColor2: [0] column, [1] row, [2] special
                        // state, [3] colour for the new piece, [4] popup flag. The flag is left at
                        // 0 here, so no PointChange popup is shown.
                        int[] arr = new int[] { a, b, _state, _type, 0 };
                        ColorEffectParam cep;
                        cep = new ColorEffectParam();
                        cep.go1 = anim;
                        cep.arr = arr;
                        // isChangeEffectColor keeps effectXstriped from claiming this piece while
                        // it waits to be converted. ChangeEffectColor2 clears it just before the
                        // swap.
                        PlayingPieces[a, b].pieceScript.isChangeEffectColor = true;
                        PlayingPieces[a, b].pieceScript.isReDestroy = true;

                        GSTweenExtends.ScaleTo(PlayingPieces[a, b].pieceScript.gameObject, new object[] { "scale", candyScale * 1.2f, "time", 0.1f, "delay", 0.25f, "oncomplete", "LightningMode_two", "oncompleteparams", cep, "oncompletetarget", this.gameObject });
                    }
                }
            }

            // startSpc starts 1.5 s later, after the conversions (0.35 s tween plus 0.4 s
            // lightning) are done. It then sets off striped pieces of this colour one at a time.
            Invoke("startSpc", 1.5f);
        }
        #endregion 类型二

        #region 类型三
        else if (mode == 2)
        {
            // Spawned at the ball and renamed so that des_FX_Weather_Tornado_Big can find it by
            // name when its 6 s timer fires.
            GameObject FX_Weather_Tornado_Big = (GameObject)Instantiate(Resources.Load("FX Weather Tornado Small"));
            FX_Weather_Tornado_Big.name = "FX_Weather_Tornado_Big";
            FX_Weather_Tornado_Big.transform.localPosition = PlayingPieces[_x, _y].pieceScript.gameObject.transform.localPosition;
            Invoke("des_FX_Weather_Tornado_Big", 6f);

            GameObject soundObj = GameObject.Find("sound_blizzard3");
            soundObj.GetComponent<AudioSource>().Play();
            GameObject soundObj1 = GameObject.Find("sound_color");
            soundObj1.GetComponent<AudioSource>().Play();

            // Every piece the sweep pulls in flies to this point.
            wind_pos = (PlayingPieces[_x, _y].pieceScript.gameObject.transform.localPosition);
            // CreateItem sets this back to true when the sweep ends.
            timeStop = false;
            // Starts the column sweep from the current colorMode_two_x, which _colorMode_two wraps
            // to 0 if an earlier sweep left it at columns.
            _colorMode_two();
        }
        #endregion 类型三

        // After modes 0 and 1, the ball itself is removed here in the same call, but only if it is
        // still a colour special that is not isColor; in mode 2 it is left in place. It scores
        // PointsNormal*3 plus checkgdesc's value, e.g. 60 with PointsNormal 20 and a cheese value
        // of 0.
        if (mode != 2 && PlayingPieces[_x, _y] != null)
        {
            if (PlayingPieces[_x, _y].pieceScript.spcl_type == spclType.spTypecolor && !PlayingPieces[_x, _y].pieceScript.isColor)
            {
                PieceDestroyEffect(PlayingPieces[_x, _y].pieceScript.transform.position);

                // Lowers gameTimer by 5 and shows the time label. This is skipped once
                // addMoveNumOver2 is set.
                if (PlayingPieces[_x, _y].pieceScript.isAddTime && !addMoveNumOver2)
                {
                    gameTimer -= 5f;
                    addTimeLabel(_x, _y, PlayingPieces[_x, _y].Type);
                }
                int score_cheese = checkgdesc(_x, _y, true);
                ScoresManager.AddPoints(PointsNormal * 3 + score_cheese);

                effect_showScore(_x, _y, PointsNormal * 3 + score_cheese);

                this.destroy_Pieces(_x, _y, true);
            }
        }
    }
    /// <summary>
    /// One step of a cell-by-cell sweep in column-major order (row index fastest), driven by
    /// colorMode_two_x and colorMode_two_y. Each call scores the cell before the cursor and
    /// advances the cursor. It then sends an effect to the new cell with itself as the oncomplete,
    /// or calls itself at once if the cell is ineligible. _arr is the origin cell, which the sweep
    /// skips and scores at the end; a cursor row of -1 means no cell has been visited yet.
    /// </summary>
    private void colorMode_two(int[] _arr)
    {
        // Scoring lags one step: the cursor still holds the cell the last effect flew to, so the
        // cell before it is scored. With rows 3, cursor (0,1) scores (0,0), cursor (1,0) wraps
        // back and scores (0,2), and cursor (0,0) gives tx -1 and scores nothing.
        if (colorMode_two_y >= 0)
        {
            int tx = colorMode_two_x;
            int ty = colorMode_two_y;

            ty--;
            if (ty < 0)
            {
                tx--;
                ty = (rows - 1);
            }
            if (tx >= 0)
            {
                if (PlayingPieces[tx, ty] != null)
                {
                    if (PlayingPieces[tx, ty].Type != PieceColour.Null)
                    {
                        // This filter checks type and the origin only, not isReDestroy.
                        if (PlayingPieces[tx, ty].Type != PieceColour.hexapodPiece && PlayingPieces[tx, ty].Type != PieceColour.Chomper && PlayingPieces[tx, ty].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[tx, ty].Type))
                        {
                            if (tx != _arr[0] || ty != _arr[1])
                            {
                                int score_cheese = 0;
                                if (PlayingPieces[tx, ty].pieceScript.isBombPiece)
                                {
                                    score_cheese = PointChange;
                                }
                                PlayingPieces[tx, ty].pieceScript.isReDestroy = true;
                                ScoresManager.AddPoints(PointsNormal * 3 + score_cheese);


                                effect_showScore(tx, ty, PointsNormal * 3 + score_cheese);
                                if (PlayingPieces[tx, ty].pieceScript.isAddTime && !addMoveNumOver2)
                                {
                                    gameTimer -= 5f;
                                    addTimeLabel(tx, ty, PlayingPieces[tx, ty].Type);
                                }
                                checkScore(tx, ty, false, true, false);
                                //爆芝士
                                checkgdesc(tx, ty, false);
                            }
                        }
                    }
                }
            }
        }
        // Moves the cursor down the column, and to row 0 of the next column after row rows-1.
        colorMode_two_y++;
        if (colorMode_two_y >= rows)
        {
            colorMode_two_y = 0;
            colorMode_two_x++;
        }
        // The cursor has passed the last column. It scores the origin, then the last cell
        // (columns-1, rows-1), which has no later step to score it. It then closes the effect and
        // resets the cursor to (0,-1) for the next sweep.
        if (colorMode_two_x >= columns)
        {
            int score_cheese = 0;
            if (PlayingPieces[_arr[0], _arr[1]] != null)
            {
                if (PlayingPieces[_arr[0], _arr[1]] != null)
                {
                    if (PlayingPieces[_arr[0], _arr[1]].Type != PieceColour.Null)
                    {
                        if (PlayingPieces[_arr[0], _arr[1]].Type != PieceColour.hexapodPiece && PlayingPieces[_arr[0], _arr[1]].Type != PieceColour.Chomper && PlayingPieces[_arr[0], _arr[1]].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[_arr[0], _arr[1]].Type))
                        {
                            if (PlayingPieces[_arr[0], _arr[1]].pieceScript.isBombPiece)
                            {
                                score_cheese = PointChange;
                            }
                            ScoresManager.AddPoints(PointsNormal * 3 + score_cheese);
                            effect_showScore(_arr[0], _arr[1], PointsNormal * 3 + score_cheese);
                            if (PlayingPieces[_arr[0], _arr[1]].pieceScript.isAddTime && !addMoveNumOver2)
                            {
                                gameTimer -= 5f;
                                addTimeLabel(_arr[0], _arr[1], PlayingPieces[_arr[0], _arr[1]].Type);
                            }
                            checkScore(_arr[0], _arr[1], false, true, false);
                            checkgdesc(_arr[0], _arr[1], false);
                        }
                    }
                }
            }
            score_cheese = 0;
            // colorMode_two_x equals columns here, so colorMode_two_x - 1 is the last column.
            if (PlayingPieces[colorMode_two_x - 1, rows - 1] != null && PlayingPieces[colorMode_two_x - 1, rows - 1].Type != PieceColour.Null && PlayingPieces[colorMode_two_x - 1, rows - 1].Type != PieceColour.hexapodPiece && PlayingPieces[colorMode_two_x - 1, rows - 1].Type != PieceColour.Chomper && PlayingPieces[colorMode_two_x - 1, rows - 1].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[colorMode_two_x - 1, rows - 1].Type) && (colorMode_two_x - 1 != _arr[0] || rows - 1 != _arr[1]))
            {
                if (PlayingPieces[colorMode_two_x - 1, rows - 1].pieceScript.isBombPiece)
                {
                    score_cheese = PointChange;
                }
                ScoresManager.AddPoints(PointsNormal * 3 + score_cheese);
                effect_showScore(colorMode_two_x - 1, rows - 1, PointsNormal * 3 + score_cheese);
                if (PlayingPieces[colorMode_two_x - 1, rows - 1].pieceScript.isAddTime && !addMoveNumOver2)
                {
                    gameTimer -= 5f;
                    addTimeLabel(colorMode_two_x - 1, rows - 1, PlayingPieces[colorMode_two_x - 1, rows - 1].Type);
                }
                checkScore(colorMode_two_x - 1, rows - 1, false, true, false);
                checkgdesc(colorMode_two_x - 1, rows - 1, false);
            }
            isopenEffect();
            colorMode_two_x = 0;
            colorMode_two_y = -1;
        }
        else
        {
            // Only unclaimed cells get an effect. isReDestroy is set first, so nothing else claims
            // the cell during the 0.3 s flight.
            if (PlayingPieces[colorMode_two_x, colorMode_two_y] != null && PlayingPieces[colorMode_two_x, colorMode_two_y].Type != PieceColour.Null && PlayingPieces[colorMode_two_x, colorMode_two_y].Type != PieceColour.hexapodPiece && PlayingPieces[colorMode_two_x, colorMode_two_y].Type != PieceColour.Chomper && PlayingPieces[colorMode_two_x, colorMode_two_y].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[colorMode_two_x, colorMode_two_y].Type) && !PlayingPieces[colorMode_two_x, colorMode_two_y].pieceScript.isReDestroy)
            {
                PlayingPieces[colorMode_two_x, colorMode_two_y].pieceScript.isReDestroy = true;
                // This path instantiates instead of drawing from colorEffect2Pool, and sets the
                // colorEffect component's over_time to 0.6.
                GameObject anim = Instantiate(colorEffect2) as GameObject;
                anim.GetComponent<colorEffect>().over_time = 0.6f;
                // Starts at the origin tile's position, read from grid rather than from the piece
                // in that cell.
                anim.transform.localPosition = grid[_arr[0], _arr[1]].Tile.gameObject.transform.localPosition;
                GSTweenExtends.MoveTo(anim, new object[] { "position", new Vector3(PlayingPieces[colorMode_two_x, colorMode_two_y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[colorMode_two_x, colorMode_two_y].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[colorMode_two_x, colorMode_two_y].pieceScript.gameObject.transform.localPosition.z - 2.0f), "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "colorMode_two", "oncompleteparams", _arr, "oncompletetarget", this.gameObject });
            }
            else
            {
                // An ineligible cell is passed over without waiting for a tween, and a run of such
                // cells recurses once per cell.
                colorMode_two(_arr);
            }
        }
    }
    /// <summary>
    /// Tornado sweep: each call takes one column and flies every eligible piece in it to wind_pos,
    /// with removeItem as the oncomplete. It re-schedules itself until all columns are done. The
    /// delay 2f/columns spreads the sweep over about 2 s, e.g. 8 columns give 0.25 s between
    /// columns.
    /// </summary>
    private void _colorMode_two()
    {
        // The reset happens on entry, because the final call leaves colorMode_two_x equal to
        // columns.
        if (colorMode_two_x >= columns)
        {
            colorMode_two_x = 0;
        }
        for (int b = 0; b < rows; b++)
        {
            if (PlayingPieces[colorMode_two_x, b] != null)
            {
                // Chomper, Shale, cream, Vines, Null and hexapodPiece cells stay in place. Vines
                // are excluded here but not in colorMode_two.
                if (PlayingPieces[colorMode_two_x, b].Type != PieceColour.Chomper && PlayingPieces[colorMode_two_x, b].Type != PieceColour.Shale && !IsCreamPiece(PlayingPieces[colorMode_two_x, b].Type) && PlayingPieces[colorMode_two_x, b].Type != PieceColour.Vines)
                {
                    if (PlayingPieces[colorMode_two_x, b].Type != PieceColour.Null)
                    {
                        if (PlayingPieces[colorMode_two_x, b].Type != PieceColour.hexapodPiece)
                        {
                            int[] arr = new int[] { colorMode_two_x, b };
                            // arr fixes the cell at launch, so removeItem scores that cell when
                            // the piece arrives 0.2 s later.
                            GSTweenExtends.MoveTo(PlayingPieces[colorMode_two_x, b].pieceScript.gameObject, new object[] { "position", wind_pos, "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "removeItem", "oncompleteparams", arr, "oncompletetarget", this.gameObject });
                        }
                    }
                }
            }
        }
        colorMode_two_x++;
        if (colorMode_two_x < columns)
        {
            Invoke("_colorMode_two", 2f / columns);
        }
        else
        {
            // CreateItem closes the effect 0.8 s after the last column is launched, while the
            // blizzard sound fades to silence over 1 s.
            Invoke("CreateItem", 0.8f);
            GameObject soundObj = GameObject.Find("sound_blizzard3");
            iTween.AudioTo(soundObj, iTween.Hash("volume", 0f, "pitch", 1, "time", 1f, "EaseType", iTween.EaseType.easeOutCubic));
        }
    }
    /// <summary>
    /// Called when a piece reaches the tornado. It awards PointsNormal*3 plus checkgdesc's value
    /// for the cell, then hands the cell to checkScore.
    /// </summary>
    private void removeItem(int[] arr)
    {
        int tx = arr[0];
        int ty = arr[1];
        int score_cheese = checkgdesc(tx, ty, true);


        effect_showScore(tx, ty, score_cheese + PointsNormal * 3);
        ScoresManager.AddPoints(score_cheese + PointsNormal * 3);
        checkScore(tx, ty, false, true, false);
    }
    /// <summary>
    /// Ends the tornado effect: calls isopenEffect and restores timeStop, which effectColor mode 2
    /// set to false.
    /// </summary>
    private void CreateItem()
    {
        isopenEffect();
        timeStop = true;
    }
    /// <summary>
    /// Find returns a single object with this name, so one tornado is removed per call.
    /// </summary>
    private void des_FX_Weather_Tornado_Big()
    {
        Destroy(GameObject.Find("FX_Weather_Tornado_Big"));
    }

    /// <summary>
    /// Landing callback for mode 0. If the target cell was emptied during the flight, the
    /// travelling effect goes back to its pool and no lightning is shown. Otherwise a lightning
    /// object, pooled or new, is stored in cep.go2 so colorMode_one can return it.
    /// </summary>
    private void LightningMode_one(ColorEffectParam cep)
    {
        int[] arr = cep.arr;
        if (PlayingPieces[arr[0], arr[1]] == null)
        {
            cep.go1.SetActive(false);
            colorEffect2Pool.Enqueue(cep.go1);
            return;
        }
        GameObject anim;
        if (colorEffect3Pool.Count > 0)
        {
            anim = colorEffect3Pool.Dequeue();
        }
        else
        {
            anim = Instantiate(lightingEffect) as GameObject;
        }
        //特效
        anim.SetActive(true);
        cep.go2 = anim;//特效的游戏对象赋值给cep ，用于回收特效
        // Placed 3 units toward the camera, in front of the travelling effect at z - 2.
        anim.transform.localPosition = new Vector3(PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.z - 3.0f);
        // The 0.4 s scale-up times the call to colorMode_one while the particle system plays.
        GSTweenExtends.ScaleTo(anim.gameObject, new object[] { "scale", anim.transform.localScale * 1.1f, "time", 0.4f, "oncomplete", "colorMode_one", "oncompleteparams", cep, "oncompletetarget", this.gameObject });
        anim.gameObject.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Final step of mode 0. Both effects are deactivated and pooled first, so they are recycled
    /// even if the target is gone. A remaining piece scores PointsNormal*3, plus PointChange if it
    /// is a bomb, plus checkgdesc's value. check_SpclType runs its special before checkScore.
    /// </summary>
    private void colorMode_one(ColorEffectParam cep)
    {
        cep.go1.SetActive(false);
        colorEffect2Pool.Enqueue(cep.go1);
        cep.go2.SetActive(false);
        colorEffect3Pool.Enqueue(cep.go2);
        int[] arr = cep.arr;
        if (PlayingPieces[arr[0], arr[1]] != null)
        {
            PieceDestroyEffect(PlayingPieces[arr[0], arr[1]].pieceScript.transform.position);
            int score_cheese = 0;
            if (PlayingPieces[arr[0], arr[1]].pieceScript.isBombPiece)
            {
                score_cheese = PointChange;
            }
            // Unlike most time bonuses in this class, this one does not test addMoveNumOver2.
            if (PlayingPieces[arr[0], arr[1]].pieceScript.isAddTime)
            {
                gameTimer -= 5f;
                addTimeLabel(arr[0], arr[1], PlayingPieces[arr[0], arr[1]].Type);
            }
            check_SpclType(arr[0], arr[1]);
            int score_chesses = checkgdesc(arr[0], arr[1], true);
            ScoresManager.AddPoints(PointsNormal * 3 + score_cheese + score_chesses);

            effect_showScore(arr[0], arr[1], PointsNormal * 3 + score_cheese + score_chesses);
            checkScore(arr[0], arr[1], false, true, false);
        }
    }

    /// <summary>
    /// Landing callback for mode 1, reached from the piece's scale tween. It reads the cell from
    /// cep2.arr without a null check and chains ChangeEffectColor2 after the 0.4 s lightning
    /// scale-up.
    /// </summary>
    private void LightningMode_two(ColorEffectParam cep2)
    {
        int[] arr = cep2.arr;
        GameObject anim;
        if (colorEffect3Pool.Count > 0)
        {
            anim = colorEffect3Pool.Dequeue();
        }
        else
        {
            anim = Instantiate(lightingEffect) as GameObject;
        }
        cep2.go2 = anim;
        //特效
        anim.SetActive(true);
        anim.transform.localPosition = new Vector3(PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.y, PlayingPieces[arr[0], arr[1]].pieceScript.gameObject.transform.localPosition.z - 3.0f);
        GSTweenExtends.ScaleTo(anim.gameObject, new object[] { "scale", anim.transform.localScale * 1.1f, "time", 0.4f, "oncomplete", "ChangeEffectColor2", "oncompleteparams", cep2, "oncompletetarget", this.gameObject });
        anim.gameObject.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Final step of mode 1. It returns both pooled effects, then replaces the struck piece with a
    /// special of state arr[2] and colour arr[3].
    /// </summary>
    private void ChangeEffectColor2(ColorEffectParam cep2)
    {
        cep2.go1.SetActive(false);
        colorEffect2Pool.Enqueue(cep2.go1);
        cep2.go2.SetActive(false);
        colorEffect3Pool.Enqueue(cep2.go2);
        int[] arr = cep2.arr;
        // _OverNum is lowered once per call while addMoveNumOver2 is set, even when the cell is
        // empty.
        if (addMoveNumOver2)
        {
            _OverNum--;
        }
        if (PlayingPieces[arr[0], arr[1]] != null)
        {
            spclSta sta = (spclSta)arr[2];
            GSTweenExtends.ScaleTo(PlayingPieces[arr[0], arr[1]].pieceScript.gameObject, new object[] { "scale", new Vector3(candyScale.x * 1.1f, candyScale.y * 1.1f, 0), "time", 0.1f, "delay", 1.0f });//小变大变回原样
            if (PlayingPieces[arr[0], arr[1]].pieceScript.isAddTime && !addMoveNumOver2)
            {
                gameTimer -= 5f;
                addTimeLabel(arr[0], arr[1], PlayingPieces[arr[0], arr[1]].Type);
            }
            // A PointChange popup is shown only when the caller put 1 in arr[4], and only in the
            // four level types listed.
            if (arr[4] == 1)
            {
                if (levelStyle == LevelType.timepass || levelStyle == LevelType.collectpass || levelStyle == LevelType.getworm || levelStyle == LevelType.deletepass)
                {
                    effect_showScore(arr[0], arr[1], PointChange);
                }
            }
            // isChangeEffectColor is cleared, and the old isReDestroy value is copied onto the
            // piece NewSpecialPieces places in the cell. The new special is therefore claimed the
            // same way as the piece it replaces.
            bool wasReDestroy = PlayingPieces[arr[0], arr[1]].pieceScript.isReDestroy;
            PlayingPieces[arr[0], arr[1]].pieceScript.isChangeEffectColor = false;

            destroy_Pieces(arr[0], arr[1], true);

            NewSpecialPieces(arr[0], arr[1], sta, arr[3]);
            PlayingPieces[arr[0], arr[1]].pieceScript.isReDestroy = wasReDestroy;
        }
    }
    /// <summary>
    /// Same conversion as ChangeEffectColor2, for a bare int array in the same layout, with no
    /// pooled effects to return.
    /// </summary>
    private void ChangeEffectColor(int[] _arr)
    {
        if (addMoveNumOver2)
        {
            _OverNum--;
        }
        if (PlayingPieces[_arr[0], _arr[1]] != null)
        {
            spclSta _state = (spclSta)_arr[2];
            GSTweenExtends.ScaleTo(PlayingPieces[_arr[0], _arr[1]].pieceScript.gameObject, new object[] { "scale", new Vector3(candyScale.x * 1.1f, candyScale.y * 1.1f, 0), "time", 0.1f, "delay", 1.0f });//小变大变回原样
            if (PlayingPieces[_arr[0], _arr[1]].pieceScript.isAddTime && !addMoveNumOver2)
            {
                gameTimer -= 5f;
                addTimeLabel(_arr[0], _arr[1], PlayingPieces[_arr[0], _arr[1]].Type);
            }
            if (_arr[4] == 1)
            {
                if (levelStyle == LevelType.timepass || levelStyle == LevelType.collectpass || levelStyle == LevelType.getworm || levelStyle == LevelType.deletepass)
                {
                    effect_showScore(_arr[0], _arr[1], PointChange);
                }
            }
            bool wasReDestroy = PlayingPieces[_arr[0], _arr[1]].pieceScript.isReDestroy;
            PlayingPieces[_arr[0], _arr[1]].pieceScript.isChangeEffectColor = false;

            destroy_Pieces(_arr[0], _arr[1], true);

            NewSpecialPieces(_arr[0], _arr[1], _state, _arr[3]);
            PlayingPieces[_arr[0], _arr[1]].pieceScript.isReDestroy = wasReDestroy;
        }
    }
    /// <summary>
    /// Polls every 0.5 s. Each call finds the first striped (X or Y) piece of the saved colour in
    /// row-major order and triggers it with check_SpclType. When a full scan finds none, it lowers
    /// openEffectNum to balance the raise in effectColor, and stops.
    /// </summary>
    private void startSpc()
    {
        DoubleColor = false;
        PieceColour pc = (PieceColour)effectColor_type;
        for (int b = 0; b < rows; b++)
        {
            for (int a = 0; a < columns; a++)
            {
                if (PlayingPieces[a, b] != null)
                {
                    if (PlayingPieces[a, b].Type == pc)
                    {
                        if (PlayingPieces[a, b].pieceScript.spcl_type == spclType.spTypeXstriped || PlayingPieces[a, b].pieceScript.spcl_type == spclType.spTypeYstriped)
                        {
                            // Setting a and b past their bounds ends both loops and makes the test
                            // below false, so the call reaches the next Invoke. With a 2×2 board
                            // and a striped piece at (1,0): it fires, a and b become 2, 2 == 1
                            // fails, both loops exit, and startSpc is scheduled again.
                            check_SpclType(a, b);
                            a = columns;
                            b = rows;
                        }
                    }
                }
                // Reached only when the scan arrives at the last cell without a match. If the last
                // cell is itself a striped match, the block above runs first and this test fails.
                if (a == columns - 1 && b == rows - 1)
                {
                    openEffectNum--;
                    return;
                }
            }
        }
        Invoke("startSpc", .5f);
    }

    /// <summary>
    /// Wrapped blast of cnt×cnt cells centred on (x,y). The centre piece is scored with a fixed
    /// bonus and removed. The other pieces in range are scored, triggered with check_SpclType and
    /// passed to checkScore. With isaddWrapped, a new wrapped piece of the centre's colour is then
    /// placed at the centre. The total reaches ScoresManager exactly once, along one of three
    /// paths.
    /// </summary>
    private void effectWrapped(int x, int y, int cnt, bool isaddWrapped)
    {
        openEffectNum++;
        openEffect = true;

        board_true();
        // -2 marks a centre with no usable piece, and it also blocks the new wrapped piece at the
        // end.
        int wrappedColour = -2;
        int allscore = 0;
        // Fallback position for the score popup when the centre is empty. It is replaced by the
        // piece's own position when there is a piece.
        float[] _pos_temp = new float[] { GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y };
        bool scoreShown = false;
        GameObject soundObj1 = GameObject.Find("sound_destroyBottled");
        soundObj1.GetComponent<AudioSource>().Play();

        _VPosition = GridPositions.GetVector(x, y);
        GameObject anim1 = Instantiate(destroyBottled2) as GameObject;
        anim1.transform.localPosition = new Vector3(_VPosition.x, _VPosition.y, -10f);
        GameObject anim2 = Instantiate(destroyBottled3) as GameObject;
        anim2.transform.localPosition = new Vector3(_VPosition.x, _VPosition.y, -10f);
        myglobal.GLlogError("玻璃球 ---> cnt = " + cnt + "  isaddWrapped = " + isaddWrapped);
        myglobal.GLlogError("玻璃球 ---> x = " + x + "  y = " + y);
        if (PlayingPieces[x, y] != null && PlayingPieces[x, y].Type != PieceColour.hexapodPiece)
        {
            if (PlayingPieces[x, y].pieceScript.isAddTime && !addMoveNumOver2)
            {
                gameTimer -= 5f;
                addTimeLabel(x, y, PlayingPieces[x, y].Type);
            }
            wrappedColour =(int)PlayingPieces[x, y].Type;
            int score_cheese = checkgdesc(x, y, true);
            allscore = allscore + score_cheese;
            // A 3×3 blast adds 540 to the total, and any other size adds 1500.
            if (cnt == 3)
            {
                allscore = allscore + 540;
            }
            else
            {
                allscore = allscore + 1500;
            }
            _pos_temp = new float[] { PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.x, PlayingPieces[x, y].pieceScript.gameObject.transform.localPosition.y };
            destroy_Pieces(x, y, false);
        }

        int i = 0;
        int j = 0;
        // m centres the square: cnt 3 gives m 1 and offsets -1..1, and cnt 5 gives m 2 and offsets
        // -2..2. An even cnt such as 4 gives offsets -1..2.
        int m = (cnt - 1) / 2;
        for (i = 0; i < cnt; i++)
        {
            for (j = 0; j < cnt; j++)
            {
                int tempX = x + i - m;
                int tempY = y + j - m;
                // Cells off the board are skipped, so a blast at an edge covers fewer cells.
                if (tempX >= 0 && tempY >= 0 && tempX < columns && tempY < rows)
                {
                    if (PlayingPieces[tempX, tempY] != null && PlayingPieces[tempX, tempY].Type != PieceColour.hexapodPiece)
                    {
                        if (tempX == x && tempY == y)
                        {

                        }
                        else
                        {
                            if (PlayingPieces[tempX, tempY] != null)
                            {
                                int score_cheese1 = 0;
                                if (PlayingPieces[tempX, tempY].pieceScript.isBombPiece)
                                {
                                    score_cheese1 = PointChange;
                                }
                                if (PlayingPieces[tempX, tempY].pieceScript.isAddTime)
                                {
                                    gameTimer -= 5f;
                                    addTimeLabel(tempX, tempY, PlayingPieces[tempX, tempY].Type);
                                }
                                //爆芝士
                                int score_chesses = checkgdesc(tempX, tempY, true);
                                allscore = allscore + score_chesses + score_cheese1;
                                // The total is added at the far corner (x+cnt-1-m, y+cnt-1-m),
                                // e.g. (x+1,y+1) for cnt 3, but only when no new wrapped piece
                                // will be made. This test is the exact negation of the one
                                // guarding the wrapped block below, so the two never both add. If
                                // that corner is off the board or empty, the fallback at the end
                                // adds the total.
                                if (j == cnt - 1 && i == cnt - 1)//最后一个球加爆球的分数
                                {
                                    if (!isaddWrapped || wrappedColour == -2)
                                    {
                                        ScoresManager.AddPoints(allscore);
                                        effect_showScore(tempX, tempY, allscore);
                                        scoreShown = true;
                                    }
                                }
                                check_SpclType(tempX, tempY);
                                // After check_SpclType the cell may hold a cream piece. Popcorn
                                // turns into a colour ball and other cream is broken, and creamHit
                                // tells checkScore that one of these happened.
                                bool creamHit = false;
                                if (PlayingPieces[tempX, tempY] != null)
                                {
                                    if (IsCreamPiece(PlayingPieces[tempX, tempY].Type))
                                    {
                                        if (PlayingPieces[tempX, tempY].Type == PieceColour.Popcorn)
                                        {
                                            InstantiateSpecial(tempX, tempY);
                                            creamHit = true;
                                        }
                                        else
                                        {
                                            CreamDestroy(tempX, tempY, PlayingPieces[tempX, tempY].Type);
                                            creamHit = true;
                                        }
                                    }
                                }
                                checkScore(tempX, tempY, false, false, creamHit);
                            }
                        }
                    }
                }
            }
        }

        //create wrapped XXX
        if (isaddWrapped && wrappedColour != -2)
        {
            // The new wrapped piece records the blast size in isWrapped_range and grows to
            // generalScale + 0.5 over 0.6 s.
            NewSpecialPieces(x, y, spclSta.spStawrapped, wrappedColour);
            PlayingPieces[x, y].pieceScript.isWrapped = true;
            PlayingPieces[x, y].pieceScript.isWrapped_range = cnt;
            GSTweenExtends.ScaleTo(PlayingPieces[x, y].pieceScript.gameObject, new object[] { "scale", new Vector3(generalScale.x + 0.5f, generalScale.y + 0.5f, generalScale.z + 0.5f), "time", 0.6f, "EaseType", iTween.EaseType.linear });
            ExAddWrapped = true;
            ScoresManager.AddPoints(allscore);
            effect_showScore(x, y, allscore);
            scoreShown = true;
        }
        // Covers every case where the total has not been added yet, e.g. when the far corner was
        // off the board.
        if (!scoreShown)
        {
            ScoresManager.AddPoints(allscore);
            effect_showScore_pos(_pos_temp[0], _pos_temp[1], allscore);
        }
        Invoke("isopenEffect", 0.9f);
    }
    #region 横竖特效
    /// <summary>
    /// Striped blast along row _y from (_x,_y). Pieces to the left and right are claimed and scaled
    /// in a ripple, each delayed 0.05 s more than the one before, and destroy_XPieces removes each
    /// one when its tween ends. Cream in the row is broken at once, Chomper cells get only a
    /// destroy effect, and the centre piece is scored and destroyed immediately.
    /// </summary>
    private void effectXstriped(int _x, int _y, int _color, bool showEffect)
    {
        openEffectNum++;
        openEffect = true;

        board_true();
        int[] _pos;
        float mul1 = 0;
        float mul2 = 0;
        if (showEffect)
        {
            //横竖特效
            GameObject anim = Instantiate(XorYEffect2) as GameObject;
            anim.transform.parent = GameObject.Find("GameObject").transform;

            // Equals the tile position scaled by (1 - effectMul), e.g. with effectMul 0.1 a tile
            // at x 2 puts the effect at x 1.8.
            Vector3 posA = grid[_x, _y].Tile.gameObject.transform.localPosition - grid[_x, _y].Tile.gameObject.transform.localPosition * effectMul;
            anim.transform.localPosition = new Vector3(posA.x, posA.y, posA.z - 5.0f);
            anim.transform.eulerAngles = new Vector3(0, 180, 0);
            GSExtends.SetActive(anim.transform, true);
            GameObject soundObj = GameObject.Find("sound_Move_am");
            soundObj.GetComponent<AudioSource>().Play();
        }

        // Left half, walking outward from the centre so the nearest piece gets the shortest delay:
        // 0.05, 0.10, 0.15 and so on.
        for (int i = _x - 1; i > -1; i--)
        {
            if (PlayingPieces[i, _y] != null)
            {
                if (PlayingPieces[i, _y].Type == PieceColour.Chomper)
                {
                    _VPosition = GridPositions.GetVector(i, _y);
                    PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
                }
            }
            if (i < columns && _y < rows)
            {
                // Pieces that are already claimed, waiting for a colour conversion, or colour
                // balls are left for their own effects.
                if (PlayingPieces[i, _y] != null && PlayingPieces[i, _y].Type != PieceColour.hexapodPiece && !PlayingPieces[i, _y].pieceScript.isReDestroy && !PlayingPieces[i, _y].pieceScript.isChangeEffectColor && !PlayingPieces[i, _y].pieceScript.isColor)
                {
                    mul1 = mul1 + 0.05f;
                    // The third element tells destroy_XPieces the side: 0 for left, 1 for right.
                    _pos = new int[] { i, _y, 0 };
                    PlayingPieces[i, _y].pieceScript.isReDestroy = true;

                    GSTweenExtends.ScaleTo(PlayingPieces[i, _y].pieceScript.gameObject, new object[] { "scale", candyScale * 1.2f, "time", 0.1f, "delay", mul1, "oncomplete", "destroy_XPieces", "oncompleteparams", _pos, "oncompletetarget", this.gameObject });
                }
                // The cream check runs on any piece still in the cell, whether or not it passed
                // the test above.
                if (PlayingPieces[i, _y] != null)
                {
                    PieceColour _type = PlayingPieces[i, _y].Type;

                    if (IsCreamPiece(_type))
                    {
                        if (_type == PieceColour.Popcorn)
                        {
                            InstantiateSpecial(i, _y);
                        }
                        else
                        {
                            CreamDestroy(i, _y, _type);
                        }
                    }
                }
            }
        }
        // Right half. mul2 counts its own delays, so both sides start their ripple together.
        for (int i = _x + 1; i < columns; i++)
        {
            if (PlayingPieces[i, _y] != null)
            {
                if (PlayingPieces[i, _y].Type == PieceColour.Chomper)
                {
                    _VPosition = GridPositions.GetVector(i, _y);
                    PieceDestroyEffect(new Vector3(_VPosition.x, _VPosition.y, zTilePosition));
                }
            }
            if (_y < rows)
            {
                if (PlayingPieces[i, _y] != null && PlayingPieces[i, _y].Type != PieceColour.hexapodPiece && !PlayingPieces[i, _y].pieceScript.isReDestroy && !PlayingPieces[i, _y].pieceScript.isChangeEffectColor && !PlayingPieces[i, _y].pieceScript.isColor)
                {
                    mul2 = mul2 + 0.05f;
                    _pos = new int[] { i, _y, 1 };
                    PlayingPieces[i, _y].pieceScript.isReDestroy = true;

                    GSTweenExtends.ScaleTo(PlayingPieces[i, _y].pieceScript.gameObject, new object[] { "scale", candyScale * 1.2f, "time", 0.1f, "delay", mul2, "oncomplete", "destroy_XPieces", "oncompleteparams", _pos, "oncompletetarget", this.gameObject });
                }
                if (PlayingPieces[i, _y] != null)
                {
                    PieceColour _type = PlayingPieces[i, _y].Type;

                    if (IsCreamPiece(_type))
                    {
                        if (_type == PieceColour.Popcorn)
                        {
                            InstantiateSpecial(i, _y);
                        }
                        else
                        {
                            CreamDestroy(i, _y, _type);
                        }
                    }
                }
            }
        }
        if (PlayingPieces[_x, _y] != null && PlayingPieces[_x, _y].Type != PieceColour.hexapodPiece)
        {
            if (PlayingPieces[_x, _y].pieceScript.isAddTime && !addMoveNumOver2)
            {
                gameTimer -= 5f;
                addTimeLabel(_x, _y, PlayingPieces[_x, _y].Type);
            }
            int score_cheese = checkgdesc(_x, _y, true);
            ScoresManager.AddPoints(PointsNormal * 3 + score_cheese);

            effect_showScore(_x, _y, PointsNormal * 3 + score_cheese);
            destroy_Pieces(_x, _y, true);
        }
        if (showEffect)
        {
            // Closes the effect 0.5 s after the longer side's last delay, e.g. 3 pieces left
            // (0.15) and 5 right (0.25) give 0.75 s. Without showEffect, no isopenEffect is
            // scheduled here.
            float mul = (mul1 > mul2) ? mul1 : mul2;
            Invoke("isopenEffect", mul + 0.5f);
        }
    }
    #endregion
    #region  微妙
    /// <summary>
    /// Breaks a cream-type piece: popcorn becomes a colour ball through InstantiateSpecial, and any
    /// other type goes to CreamDestroy with that type.
    /// </summary>
    private void NewElement_Destroy(int x, int y, PieceColour nType)
    {
        if (nType == PieceColour.Popcorn)
        {
            InstantiateSpecial(x, y);
        }
        else
        {
            
            CreamDestroy(x, y, nType);
        }
    }

    /// <summary>
    /// Replaces the piece at (x,y) with a fresh colour ball after a popcorn fragment effect: Type
    /// Special, spcl_type spTypecolor, normal state and generalScale. This is the kind of piece
    /// that effectColor's closing block removes. With isDestroy false, destroy_Pieces is not
    /// called, and the array slot is overwritten either way.
    /// </summary>
    private void InstantiateSpecial(int x, int y,bool isDestroy =true)
    {
        if (isDestroy)
            destroy_Pieces(x, y, true);
        FragmentEffect(x, y, Mat_Popcorn);
        PlayingPieces[x, y] = new PlayingPiece(Instantiate(specialPiece, new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, zPiecePosition), Quaternion.identity) as GameObject, PieceColour.Special);
        PlayingPieces[x, y].pieceScript.currentStrenght = TileType.TodoNormal;
        PlayingPieces[x, y].pieceScript.spcl_type = spclType.spTypecolor;
        PlayingPieces[x, y].pieceScript.state = spclSta.spStaNormal;
        PlayingPieces[x, y].Selected = false;
        PlayingPieces[x, y].Piece.transform.localScale = generalScale;
        PlayingPieces[x, y].pieceScript.backflag = BackFlag.ok;
    }

    #endregion 微妙
}
