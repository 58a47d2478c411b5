/*
 * Builds the lose panel when it starts. It scales itself by the global UI factor, finds its child
 * widgets by name, shows the board number and a range-based title sprite, starts pulsing tweens on
 * both buttons and slides into view. It then fills up to three goal rows from the static level
 * state on Board and ScoresManager and from the live Board component on "board01". Each row shows
 * progress text and switches its marker sprite when its goal is met. Board.levelStyle decides
 * which rows appear: score plus one or two collection counts, score plus ice cleared, or score
 * alone.
 */
using UnityEngine;
using System;

public class HexLosePanel : MonoBehaviour {

    public Transform return_Button;//结束游戏按钮
    public Transform Out_Button;//返回游戏按钮
    Transform hex_one_Label;//label目标name
    Transform hex_one_sp;//目标1图片
    Transform hex_one_box;//复选框
    Transform hex_one_true;//成功标记
    Transform hex_two_Label;//label目标name
    Transform hex_two_sp;//目标2图片
    Transform hex_two_box;//复选框
    Transform hex_two_true;//成功标记
    Transform hex_three_Label;//label目标name
    Transform hex_three_sp;//目标3图片
    Transform hex_three_box;//复选框
    Transform hex_three_true;//成功标记
    public UISprite levelSprite;
    Transform LevelNum;
    /// <summary>
    /// Number of board cells still holding any of the three ice kinds, counted by the deletepass
    /// branch of Start.
    /// </summary>
    private int _IceNum;

    void Start() {
        // Multiplies rather than assigns, so the scale set on the prefab is kept and only adjusted
        // by the device-wide factor.
        transform.localScale = transform.localScale * myglobal.mUIFactor;

        hex_one_Label = FindChild("hex_one_Label");
        hex_one_sp = FindChild("hex_one_sp");
        hex_one_true = FindChild("hex_one_true");

        hex_two_Label = FindChild("hex_two_Label");
        hex_two_sp = FindChild("hex_two_sp");
        hex_two_true = FindChild("hex_two_true");

        hex_three_Label = FindChild("hex_three_Label");
        hex_three_sp = FindChild("hex_three_sp");

        LevelNum = FindChild("LevelLabel");
        // loadBoardNum is the board number of the level being played; level_sprite uses the same
        // value to pick the title sprite.
        LevelNum.GetComponent<UILabel>().text = myglobal.loadBoardNum.ToString();
        level_sprite();

        // Buttons are placed and shrunk to 0.7 before the tweens, so the ping-pong between 0.7 and
        // about 0.73–0.75 gives a slow pulse lasting 1.6 s each way.
        return_Button.localPosition = new Vector3(100, -150, -7.5f);
        Out_Button.localPosition = new Vector3(-100, -150, -7.5f);
        return_Button.localScale = new Vector3(0.7f, 0.7f);
        Out_Button.localScale = new Vector3(0.7f, 0.7f);
        GSTweenExtends.ScaleTo(return_Button, "scale", new Vector3(0.73f, 0.75f, 1), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
        GSTweenExtends.ScaleTo(Out_Button, "scale", new Vector3(0.73f, 0.75f, 1), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
        GSTweenExtends.MoveTo(gameObject, "position", new Vector3(64.38f, -11.7f, -300), "time", 0.5f);

        // Found once; every GetComponent<Board>() below reads this live instance, while
        // Board.levelStyle, targetScore, rows, columns and gdesc are static.
        GameObject boardObject = GameObject.Find("board01");

        if (Board.levelStyle == LevelType.collectpass || Board.levelStyle == LevelType.getworm)
        {
            // Row one shows points against the first target score, e.g. 1200/1000; reaching the
            // target swaps the marker sprite and resizes it to the marker's dimensions.
            hex_one_Label.GetComponent<UILabel>().text = ScoresManager.CurrentPoints.ToString() + "/" + Board.targetScore[0].ToString();
            if (ScoresManager.CurrentPoints >= Board.targetScore[0])
            {
                hex_one_true.GetComponent<UISprite>().spriteName = "fenshu4";
                hex_one_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
            }

            if (Board.levelStyle == LevelType.getworm)
            {
                hex_two_sp.GetComponent<UISprite>().spriteName = "langtou";
            }

            // hex_oneStr is a format string that receives the number collected of the first kind:
            // start count minus the count remaining, e.g. start 10 with 3 left formats 7.
            hex_two_Label.GetComponent<UILabel>().text = String.Format(boardObject.GetComponent<Board>().hex_oneStr, boardObject.GetComponent<Board>().hexapod_one_start - boardObject.GetComponent<Board>().hexapod_oneNum);
            // Row two is marked only when the first kind is fully collected and the second kind is
            // either absent (start 0) or also fully collected.
            if (boardObject.GetComponent<Board>().hexapod_oneNum == 0)
            {
                if (boardObject.GetComponent<Board>().hexapod_two_start == 0 || (boardObject.GetComponent<Board>().hexapod_two_start != 0 && boardObject.GetComponent<Board>().hexapod_twoNum == 0))
                {
                    hex_two_true.GetComponent<UISprite>().spriteName = "fenshu4";
                    hex_two_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
                }

            }
            // A nonzero second start count means the level has a second collection goal, which row
            // three shows; otherwise row three is hidden.
            if (boardObject.GetComponent<Board>().hexapod_two_start != 0)
            {
                hex_three_Label.GetComponent<UILabel>().text = String.Format(boardObject.GetComponent<Board>().hex_twoStr, boardObject.GetComponent<Board>().hexapod_two_start - boardObject.GetComponent<Board>().hexapod_twoNum);
            }
            else {
                hex_three_Label.SetActive(false);
                hex_three_sp.SetActive(false);
            }
        }
        else if (Board.levelStyle == LevelType.deletepass)
        {
            int rows = Board.rows;
            int columns = Board.columns;
            // gdesc is indexed [column, row]; every cell holding any ice kind is counted, which
            // gives the ice still left when the player loses.
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    if (Board.gdesc[c, r] == GemDesc.ICE || Board.gdesc[c, r] == GemDesc.ICE2 || Board.gdesc[c, r] == GemDesc.ICE3)
                    {
                        _IceNum++;
                    }
                }
            }

            hex_one_Label.GetComponent<UILabel>().text = ScoresManager.CurrentPoints.ToString() + "/" + Board.targetScore[0].ToString();
            if (ScoresManager.CurrentPoints >= Board.targetScore[0])
            {
                hex_one_true.GetComponent<UISprite>().spriteName = "fenshu4";
                hex_one_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
            }

            // Ice cleared is the board's total IceNum minus what remains, e.g. 20 total with 5
            // left shows 15/20; the marker switches only when no ice remains.
            hex_two_Label.GetComponent<UILabel>().text
            = (boardObject.GetComponent<Board>().IceNum - _IceNum).ToString()
                + "/" + boardObject.GetComponent<Board>().IceNum.ToString();
            hex_two_sp.GetComponent<UISprite>().spriteName = "bing2";
            hex_two_sp.transform.localScale = new Vector3(25.5f, 25.5f, 1f);
            if (_IceNum == 0)
            {
                hex_two_true.GetComponent<UISprite>().spriteName = "fenshu4";
                hex_two_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
            }
            hex_three_Label.SetActive(false);
            hex_three_sp.SetActive(false);
        }
        else {
            // Any other level style shows only the score row, and its marker keeps its prefab
            // sprite even when the target was reached.
            hex_one_Label.GetComponent<UILabel>()
            .text = ScoresManager.CurrentPoints.ToString() + "/" + Board.targetScore[0].ToString();
            hex_three_Label.SetActive(false);
            hex_three_sp.SetActive(false);
            hex_two_Label.SetActive(false);
            hex_two_sp.SetActive(false);
            hex_two_true.SetActive(false);
        }


    }

    /// <summary>
    /// Picks one of eight title sprites by board-number range: up to 11, 12–20, 21–35, 36–50,
    /// 51–65, 66–80, 81–95 and 96 up, so board 40 gets "zi004". Every int lands in exactly one
    /// branch, with zero and negatives in the first.
    /// </summary>
    void level_sprite() {
        int boardNum = myglobal.loadBoardNum;
        if (boardNum < 12)
        {
            levelSprite.spriteName = "zi001";
        }
        else if (boardNum > 11 && boardNum < 21)
        {
            levelSprite.spriteName = "zi002";
        }
        else if (boardNum > 20 && boardNum < 36)
        {
            levelSprite.spriteName = "zi003";
        }
        else if (boardNum > 35 && boardNum < 51)
        {
            levelSprite.spriteName = "zi004";
        }
        else if (boardNum > 50 && boardNum < 66)
        {
            levelSprite.spriteName = "zi005";
        }
        else if (boardNum > 65 && boardNum < 81)
        {
            levelSprite.spriteName = "zi006";
        }
        else if (boardNum > 80 && boardNum < 96)
        {
            levelSprite.spriteName = "zi007";
        }
        else if (boardNum > 95)
        {
            levelSprite.spriteName = "zi008";
        }
        levelSprite.transform.localScale = new Vector3(136f, 33.6f, 1f);
        levelSprite.transform.localPosition = new Vector3(30f, 250f, -1f);
    }

    /// <summary>
    /// Searches this object and its active descendants in GetComponentsInChildren order, returns
    /// the first transform with the given name, and returns null if none matches.
    /// </summary>
    Transform FindChild(string childName)
    {
        Transform[] childs = this.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform child in childs)
        {
            if (child.gameObject.name == childName)
            {
                return child;
            }
        }

        return null;
    }
}
