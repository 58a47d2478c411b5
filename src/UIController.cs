/*
 * Drives the level-select map screen and the info panel shown before a level starts. Awake reads
 * saved progress from PlayerPrefs, caps it at myglobal.maxLevel, places the player marker at a
 * myglobal.posList position, and can start the next level straight away. ShowLevelPanel builds a
 * pool of 26 level buttons and reuses them as the draggable map panel scrolls, while Update runs
 * that scroll check, the databg fade and the camera follow. playerMove tweens the marker to the
 * newest unlocked position, then Next_Levels and _Next reveal the current button and either start
 * a level or re-enable the UI. ShowLevelNumPanel reads the level's XML for target scores and
 * goals, then brings in the tool buttons through a chain of tween oncomplete callbacks.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using AFEngine;

public class UIController : MonoBehaviour
{
    public static bool NextLevelState;

    public GameObject ButtonPanel;
    public GameObject Level1Panel;
    public GameObject levelMap;
    public GameObject dataLevel;
    public UISprite levelSprite;
    public GameObject databg;
    /// <summary>
    /// Cached in Awake; Update raises or lowers its alpha each frame according to databg_str.
    /// </summary>
    private UISprite databg_UISprite;
    public GameObject LevelNumLabel;
    public GameObject setButtonPanel;
    public GameObject setButton;
    public UISprite soundButton;
    public GameObject Continue;
    public GameObject BottledButton;
    public GameObject KingButton;
    public GameObject ColorButton;
    public UILabel Score_Label;

    public GameObject OutLevel;

    public GameObject levelOpenEffect;
    public GameObject levelOpenEffectObj;
    public AudioClip levelOpenAudio;
    public GameObject levelEffectObj;

    public int EfffectLayerNum = 10;
    /// <summary>
    /// Index into myglobal.posList that playerMove sends the marker to; also saved as "player_now".
    /// </summary>
    private int players = 1;

    public bool isShow;

    public List<GameObject> Level_arr = new List<GameObject>();
    /// <summary>
    /// Exactly 26 recycled buttons created by LvlBtn_instante; pool index i shows a level that
    /// falls as i rises, so index 0 holds the highest level in the window.
    /// </summary>
    private List<GameObject> levelPool = new List<GameObject>();
    /// <summary>
    /// Stays true unless FirstSetLevelButton finds the button for level board_num - 1, in which
    /// case index 0 is not used as the fallback.
    /// </summary>
    private bool isNotCur = true;

    /// <summary>
    /// Filled by UnopenedLevel_btn only while it is empty, so repeated calls do not create
    /// duplicate buttons.
    /// </summary>
    public Queue<GameObject> level_Que = new Queue<GameObject>();
    private int player_now;
    /// <summary>
    /// Saved progress plus one, never below 2; board_num - 1 is the level whose button gets the
    /// reveal animation.
    /// </summary>
    private int board_num;
    private GameObject open_level;
    /// <summary>
    /// "in" fades databg up and "out" fades it down in Update; any other value leaves alpha as it
    /// is.
    /// </summary>
    public string databg_str = string.Empty;
    private GameObject stra_num;

    public GameObject Sound_in;
    public GameObject sound_Move;

    private GameObject setLevel;

    private GameObject King_num_bg;
    private GameObject King_num;
    private GameObject Color_num_bg;
    private GameObject Color_num;
    private GameObject Bottled_num_bg;
    private GameObject Bottled_num;
    private UISprite KingButton_UISprite;
    private UISprite ColorButton_UISprite;
    private UISprite BottledButton_UISprite;

    private player_pos player_Pos;
    /// <summary>
    /// Value of the "LevelOK" key, capped to myglobal.maxLevel in Awake; a missing key reads as 0.
    /// </summary>
    private int levelOkNum;

    /// <summary>
    /// One "type,x,y" entry parsed from the countrypos data attribute in ParseXml_CountryPos.
    /// </summary>
    private struct countryType
    {
        public int type;
        public float x;
        public float y;
    }
    private List<countryType> countryList = new List<countryType>();

    /// <summary>
    /// Same layout as countryType, filled from the landmarkpos data attribute.
    /// </summary>
    private struct landmarkType
    {
        public int type;
        public float x;
        public float y;
    }
    private List<landmarkType> landmarkList = new List<landmarkType>();

    public UISprite _Score_Sprite;
    public UISprite _one_Sprite;
    public UILabel oneLabel_Label;
    public UISprite _two_Sprite;
    public UILabel twoLabel_Label;
    public UILabel threeLabel_Label;

    /// <summary>
    /// When set, Update moves _3dCamera by the opposite of this transform's per-frame movement.
    /// </summary>
    Transform curLevelTf;
    public Camera _3dCamera;
    Vector3 curLevelLastPos;

    public Transform minY;
    public Transform maxY;

    public Transform[] countryArr;
    public Transform[] landmarkArr;
    /// <summary>
    /// Taken from "player_cur" in Awake when progress is nonzero; FirstSetLevelButton centres its
    /// first window on it.
    /// </summary>
    public int curLevel;

    /// <summary>
    /// Three ascending score thresholds read from the level XML; reaching index 0, 1 or 2 gives 1,
    /// 2 or 3 stars.
    /// </summary>
    int[] targetScore = new int[3];

    /// <summary>
    /// Screen-aspect factor that scales the scroll step; for 1920x1080 it is 1920/800 = 2.4, times
    /// 1280 = 3072, over 1080 ≈ 2.844.
    /// </summary>
    float logicWidth;

    /// <summary>
    /// Base scroll distance per button shift; the real step is moveNum * logicWidth, about 284
    /// units at 1920x1080.
    /// </summary>
    const float moveNum = 100f;
    /// <summary>
    /// Runs before any Show* call, so the progress fields, board_num and the marker position are
    /// ready when the map opens.
    /// </summary>
    void Awake()
    {
        // Paired with RemoveListener in OnDestroy so the dispatcher never calls back into a
        // destroyed controller.
        MsgDispatch.AddListener((int)ENUMEVENT.InitTools, InitToolsNum);

        logicWidth = (float)Screen.width / (800) * (1280) / (Screen.height);

        dataLevel.transform.localScale *= myglobal.mUIFactor;
        setButtonPanel.transform.localScale *= myglobal.mUIFactor;
        player_Pos = player.GetComponent<player_pos>();
        // A saved value above maxLevel is clamped here and written back so later reads see the
        // capped number.
        levelOkNum = PlayerPrefs.GetInt("LevelOK");
        if (levelOkNum > myglobal.maxLevel)
        {
            levelOkNum = myglobal.maxLevel;
            PlayerPrefs.SetInt("LevelOK", myglobal.maxLevel);
        }
        King_num_bg = GameObject.Find("King_num_bg");
        King_num = GameObject.Find("King_num");
        Color_num_bg = GameObject.Find("Color_num_bg");
        Color_num = GameObject.Find("Color_num");
        Bottled_num_bg = GameObject.Find("Bottled_num_bg");
        Bottled_num = GameObject.Find("Bottled_num");
        KingButton_UISprite = GameObject.Find("Kingbg").GetComponent<UISprite>();
        ColorButton_UISprite = GameObject.Find("Colorbg").GetComponent<UISprite>();
        BottledButton_UISprite = GameObject.Find("Bottledbg").GetComponent<UISprite>();
        // Example: progress 5 gives board_num 6; progress 0 gives 1, which the check below raises
        // to 2.
        board_num = levelOkNum + 1;
        // Progress 0 is treated as level 1 for the comparison with "player_now".
        int levelNum = (levelOkNum == 0 ? 1 : levelOkNum);
        if (board_num <= 1)
        {
            board_num = 2;

        }
        // When the saved marker index is behind the progress, "open_over" is cleared so the unlock
        // reveal in Next_Levels runs again.
        if (PlayerPrefs.GetInt("player_now") < levelNum)
        {
            PlayerPrefs.SetInt("open_over", 0);
            gameController.playerMoveOver = false;
        }
        int tmp_num = board_num;
        if (myglobal.isOpenAll)
        {
        }
        // The marker stays invisible until levelMove sets its alpha to 1.
        UISprite player_sprite = player.transform.GetComponent<UISprite>();
        player_sprite.alpha = 0;
        // With no progress, the marker sits on posList[1] once the reveal has finished and on
        // posList[0] before that.
        if (levelOkNum == 0)
        {
            if (PlayerPrefs.GetInt("open_over") == 1)
            {
                Vector3 pos = myglobal.posList[1];
                player.transform.localPosition = new Vector3(pos.x, pos.y, -100);
            }
            else
            {
                Vector3 pos = myglobal.posList[0];
                player.transform.localPosition = new Vector3(pos.x, pos.y, -100);
            }
        }
        else
        {
            int player_num = PlayerPrefs.GetInt("player_now");
            player_num = PlayerPrefs.GetInt("player_cur");
            // The position index comes from "player_cur"; the "player_now" value read just above
            // is replaced.
            Vector3 pos = myglobal.posList[player_num];
            curLevel = player_num;
            player.transform.localPosition = new Vector3(pos.x, pos.y, -100);
        }
        // Starts the next level automatically only when openNext is set, openNext_2 is clear and
        // the reveal has finished.
        if ((myglobal.openNext) && (!myglobal.openNext_2) && PlayerPrefs.GetInt("open_over") == 1)
        {
            // Next board capped at maxLevel: with maxLevel 100, loadBoardNum 42 gives 43 but 100
            // stays 100.
            int loadBoardNum = myglobal.loadBoardNum + 1 > myglobal.maxLevel ? myglobal.loadBoardNum : myglobal.loadBoardNum + 1;
            gameController.Levels(loadBoardNum);
        }
        // Cleared after the check so the flag only affects this one Awake.
        myglobal.openNext_2 = false;

        databg_UISprite = databg.GetComponent<UISprite>();

        // ResetDarg runs on every change of the draggable panel.
        Level1Panel.GetComponent<UIPanel>().onChange += ResetDarg;
    }
    void InitToolsNum(object param)
    {
        toolSetNum();
    }
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)ENUMEVENT.InitTools, InitToolsNum);
    }
    /// <summary>
    /// Creates 26 inactive buttons under levelMap, each tied to the draggable panel so dragging it
    /// scrolls the map, then lays them out.
    /// </summary>
    void LvlBtn_instante()
    {
        for (int i = 0; i < 26; i++)
        {
            GameObject lvl_instantiate = (GameObject)GameObject.Instantiate(Resources.Load("Level_button"));
            lvl_instantiate.transform.parent = levelMap.transform;
            lvl_instantiate.transform.localScale = new Vector3(1, 1, 1);
            lvl_instantiate.GetComponent<UIDragPanelContents>().draggablePanel = Level1Panel.GetComponent<UIDraggablePanel>();
            lvl_instantiate.name = "Level" + i.ToString();
            lvl_instantiate.SetActive(false);
            levelPool.Add(lvl_instantiate);
        }
        FirstSetLevelButton();
    }
	int levelCurNum;
	int levelIndex;
	/// <summary>
	/// Initial layout: index i shows level curLevel + 13 - i, so with curLevel 20 index 0 shows 33
	/// and index 25 shows 8.
	/// </summary>
	void FirstSetLevelButton()
    {
        for (int i = 0; i < levelPool.Count; i++)
        {
            int currenLevelNum = curLevel + 13 - i;
            // Later indices only give smaller numbers, so the loop can stop at the first negative
            // one.
            if (currenLevelNum < 0)
            {
                break;
            }
            else if (currenLevelNum > myglobal.maxLevel)
            {
                continue;
            }
            {
                levelPool[i].GetComponent<Level_button>().init(currenLevelNum, levelOkNum);
                levelPool[i].SetActive(true);
                if (i == levelPool.Count - 1)
                {
                    levelCurNum = currenLevelNum;
                }
                // Records the button for level board_num - 1 as curLevelBtn and hides it for the
                // reveal animation.
                if (currenLevelNum == board_num - 1)
                {
                    curLevelBtn = levelPool[i];
                    curLevelBtn.SetActive(false);
                    isNotCur = false;
                }
            }
        }
        if (isNotCur)
        {
            curLevelBtn = levelPool[0];
        }
        // With this value MoveSetLevelButton's offset of 18 gives curLevel - 5 + 18 - i = curLevel
        // + 13 - i, the same mapping as above.
        levelCurNum = curLevel - 5;
        MoveSetLevelButton();
    }

    /// <summary>
    /// Builds the pool and records the panel's y as the baseline that SetLevelButton measures
    /// scrolling from.
    /// </summary>
    void AddPanelListener()
    {
        LvlBtn_instante();

        level1PanelPosY = Level1Panel.transform.localPosition.y;
    }
    /// <summary>
    /// Lets Update call SetLevelButton every frame from now on.
    /// </summary>
    void StartMovePanelChange()
    {
        startSetLvlBtn = true;
    }

    float level1PanelPosY;

    bool startSetLvlBtn = false;
    /// <summary>
    /// Shifts the window by one level each time the panel moves a full step past the baseline,
    /// clamped to 0..maxLevel. Example with logicWidth 1: baseline 0, panel y -150 passes -100, so
    /// the baseline becomes -100 and levelCurNum rises by one; -150 does not pass -200, so it stops
    /// there.
    /// </summary>
    void SetLevelButton()
    {
        if (Level1Panel.transform.localPosition.y < level1PanelPosY - moveNum * logicWidth)
        {
            level1PanelPosY -= moveNum * logicWidth;
            levelCurNum++;
            if (levelCurNum >= myglobal.maxLevel)
            {
                levelCurNum = myglobal.maxLevel;
            }
            MoveSetLevelButton();
        }
        if (Level1Panel.transform.localPosition.y > level1PanelPosY + moveNum * logicWidth)
        {
            level1PanelPosY += moveNum * logicWidth;
            levelCurNum--;
            if (levelCurNum <= 0)
            {
                levelCurNum = 0;
            }
            MoveSetLevelButton();
        }
    }
    /// <summary>
    /// Index i shows levelCurNum + 18 - i; with levelCurNum 0, indices 0..18 show levels 18..0 and
    /// indices 19..25 are hidden.
    /// </summary>
    void MoveSetLevelButton()
    {
        for (int i = 0; i < levelPool.Count; i++)
        {
            int currenLevelNum = levelCurNum + 18 - i;
            if (currenLevelNum < 0)
            {
                levelPool[i].SetActive(false);
                continue;
            }
            else if (currenLevelNum > myglobal.maxLevel)
            {
                levelPool[i].SetActive(false);
                continue;
            }
            {
                levelPool[i].GetComponent<Level_button>().init(currenLevelNum, levelOkNum);
                levelPool[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Anchors the reset position halfway down the panel and re-clips its contents.
    /// </summary>
    private void ResetDarg()
    {
        Level1Panel.GetComponent<UIDraggablePanel>().relativePositionOnReset = new Vector2(0, 0.5f);
        Level1Panel.GetComponent<UIDraggablePanel>().repositionClipping = true;
    }
    /// <summary>
    /// Creates one active button per level from board_num to maxLevel inclusive; board_num 6 with
    /// maxLevel 10 gives five buttons, levels 6 to 10.
    /// </summary>
    public void UnopenedLevel_btn()
    {
        if (level_Que.Count <= 0)
        {
            for (int i = board_num; i < myglobal.maxLevel + 1; i++)
            {
                GameObject lvl_instantiate = (GameObject)GameObject.Instantiate(Resources.Load("Level_button"));
                lvl_instantiate.transform.parent = levelMap.transform;
                lvl_instantiate.transform.localScale = new Vector3(1, 1, 1);
                lvl_instantiate.GetComponent<Level_button>().init(i, levelOkNum);
                lvl_instantiate.GetComponent<UIDragPanelContents>().draggablePanel = Level1Panel.GetComponent<UIDraggablePanel>();
                lvl_instantiate.name = "Level" + i.ToString();
                level_Que.Enqueue(lvl_instantiate);
            }
        }
    }
    /// <summary>
    /// Opens the map: docks setButtonPanel bottom-left, pulses Lifebg, aligns the panel with the
    /// marker, then builds the pool and starts the marker move.
    /// </summary>
    public void ShowLevelPanel()
    {
        Level1Panel.SetActive(true);
        float tmp_panel_x = -player.transform.localPosition.x;
        float tmp_panel_y = -player.transform.localPosition.y;
        if (tmp_panel_y < -1206 - 10)
        {
            tmp_panel_y = -1206 - 10;
        }
        else if (tmp_panel_y > -17)
        {
            tmp_panel_y = -17;
        }
        if (tmp_panel_x > -733 - 10)
        {
            tmp_panel_x = -733 - 10;
        }
        else if (tmp_panel_x < -1748)
        {
            tmp_panel_x = -1748;
        }
        // Stops any running tween on setButtonPanel so the new move does not fight it.
        iTween.Stop(setButtonPanel);
        GameObject parent = GameObject.Find("Bottom_Left");
        setButtonPanel.transform.parent = parent.transform;
        GSTweenExtends.MoveTo(setButtonPanel, new object[] { "position", new Vector3(-338, -186, -1), "time", 0.5f });

        GameObject Lifebg = GameObject.Find("Lifebg");
        GSTweenExtends.ScaleTo(Lifebg, new object[] { "scale", new Vector3(81, 81, 1), "time", 0.7f, "LoopType", iTween.LoopType.pingPong, "EaseType", iTween.EaseType.linear });

        // The panel's y is set from the marker's world y before AddPanelListener, so the scroll
        // baseline is this aligned position.
        Level1Panel.transform.position = new Vector3(Level1Panel.transform.position.x, -player.transform.position.y + 0.5f, Level1Panel.transform.position.z);

        AddPanelListener();
        ShowLevelOK();
    }

    void ShowLevelOK()
    {
        isShow = true;
        playerMove();
    }

    /// <summary>
    /// Slides both panels 1135 units right and dataLevel up to y 1455, then brings setButtonPanel
    /// back in.
    /// </summary>
    public void ShowStart_screen()
    {
        isShow = false;
        GSTweenExtends.MoveTo(ButtonPanel, new object[] { "position", new Vector3(ButtonPanel.transform.localPosition.x + 1135, ButtonPanel.transform.localPosition.y, -38), "time", 0.5f });
        GSTweenExtends.MoveTo(Level1Panel, new object[] { "position", new Vector3(Level1Panel.transform.localPosition.x + 1135, Level1Panel.transform.localPosition.y), "time", 0.5f });
        GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 1455, -150), "time", 0.5f });
        ShowSetButtonPanel();
    }

    public void ShowSetButtonPanel()
    {
        // Runs SetButtonPanelPos by name 0.02 s later rather than in the same frame.
        Invoke("SetButtonPanelPos",0.02f);
        
    }

    void SetButtonPanelPos()
    {
        iTween.Stop(setButtonPanel);
        GameObject parent = GameObject.Find("Bottom_Left");
        setButtonPanel.transform.parent = parent.transform;
        GSTweenExtends.MoveTo(setButtonPanel, new object[] { "position", new Vector3(0, 0, -1), "time", 1f });
        GSTweenExtends.ScaleTo(setButton, new object[] { "scale", new Vector3(4.6f, 4.6f, 5), "time", 1f, "EaseType", iTween.EaseType.linear, "LoopType", "pingPong" });
    }

    /// <summary>
    /// The fade step is 0.1 per frame, so a full fade takes about ten frames.
    /// </summary>
    void Update()
    {
        if (databg.activeSelf)
        {
            if (databg_str == "in")
            {
                if (databg_UISprite.alpha < 1.0f)
                {
                    databg_UISprite.alpha += 0.1f;
                }
            }
            else if (databg_str == "out" && databg_UISprite.alpha > 0.0f)
            {
                databg_UISprite.alpha -= 0.1f;
            }
            // Starting an "in" fade from alpha 0 raises it to 0.1 before this check, so databg is
            // only hidden after a fade out.
            if (databg_UISprite.alpha <= 0.0f)
            {
                databg.SetActive(false);
            }
        }

        if (curLevelTf != null && _3dCamera != null)
        {
            if (curLevelTf.position != curLevelLastPos)
            {

                // Example: if curLevelTf moves +2 on x this frame, the camera moves -2, cancelling
                // the motion on screen.
                _3dCamera.transform.position -= new Vector3(curLevelTf.position.x - curLevelLastPos.x, curLevelTf.position.y - curLevelLastPos.y, 0);
            }
            curLevelLastPos = curLevelTf.position;
        }
        if (startSetLvlBtn)
        {
            SetLevelButton();

        }
    }

    void PanelChange()
    {
        SetCountry();
        SetLandMark();
    }

    void SetCountry()
    {
    }
    void SetCountryPos()
    {

    }

    void SetLandMark()
    {
        myglobal.GLlogError("onChange!!!");
    }
    /// <summary>
    /// Reads "Data/LevelCountryPos" where each datas child has a data attribute like
    /// "3,10.5,-2;1,4,7"; each entry needs three comma-separated fields or indexing childSates[2]
    /// throws.
    /// </summary>
    void ParseXml_CountryPos()
    {
        string data = string.Empty;
        TextAsset levelInfo = (TextAsset)Resources.Load("Data/LevelCountryPos");
        if (levelInfo == null)
        {
            Debug.LogError("'LevelCountryPos'文件，加载失败！");
        }

        StringReader stringReader = new StringReader(levelInfo.text);
        XmlDocument document = new XmlDocument();
        document.Load(stringReader);

        XmlNode node = document.SelectSingleNode("datas");
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xe = (XmlElement)xn;

                switch (xe.Name)
                {
                    case "countrypos":
                        data = xe.GetAttribute("data");
                        // RemoveEmptyEntries drops the empty piece after a trailing ';'.
                        string[] states = data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        myglobal.GLlogError(countryList.Count);
                        // Clears earlier results so re-parsing replaces the list instead of
                        // appending duplicates.
                        if (countryList.Count > 0)
                        {
                            countryList.Clear();
                        }

                        for (int i = 0; i < states.Length; i++)
                        {
                            if (states[i] != string.Empty)
                            {
                                string[] childSates = states[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                int childStateType = 0;
                                float childStatex = 0;
                                float childStatey = 0;

                                if (childSates[0] != string.Empty)
                                {
                                    childStateType = int.Parse(childSates[0]);
                                }
                                if (childSates[1] != string.Empty)
                                {
                                    childStatex = float.Parse(childSates[1]);
                                }
                                if (childSates[2] != string.Empty)
                                {
                                    childStatey = float.Parse(childSates[2]);
                                }
                                countryType typeClass = new countryType();
                                typeClass.type = childStateType;
                                typeClass.x = childStatex;
                                typeClass.y = childStatey;

                                countryList.Add(typeClass);
                            }
                        }
                        myglobal.GLlogError("countryList总个数 = " + countryList.Count.ToString());
                        break;
                    case "landmarkpos":
                        data = xe.GetAttribute("data");
                        string[] states_2 = data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        myglobal.GLlogError(landmarkList.Count);
                        if (landmarkList.Count > 0)
                        {
                            landmarkList.Clear();
                        }

                        for (int j = 0; j < states_2.Length; j++)
                        {
                            if (states_2[j] != string.Empty)
                            {
                                string[] childSates = states_2[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                int childStateType = 0;
                                float childStatex = 0;
                                float childStatey = 0;

                                if (childSates[0] != string.Empty)
                                {
                                    childStateType = int.Parse(childSates[0]);
                                }
                                if (childSates[1] != string.Empty)
                                {
                                    childStatex = float.Parse(childSates[1]);
                                }
                                if (childSates[2] != string.Empty)
                                {
                                    childStatey = float.Parse(childSates[2]);
                                }
                                landmarkType typeClass = new landmarkType();
                                typeClass.type = childStateType;
                                typeClass.x = childStatex;
                                typeClass.y = childStatey;

                                landmarkList.Add(typeClass);
                            }
                        }
                        myglobal.GLlogError("countryList总个数 = " + landmarkList.Count.ToString());
                        break;
                }
            }
            // Runs after both lists are rebuilt.
            PanelChange();
        }
    }

    /// <summary>
    /// Set by parsexml and read by ShowLevelNumPanel to pick the goal icons.
    /// </summary>
    private LevelType levelStyle;
    private int _level;
    /// <summary>
    /// The first two values of the level's "collect" attribute; a level with only one value leaves
    /// Hexapod_two at 0.
    /// </summary>
    private int Hexapod_one;
    private int Hexapod_two;

    /// <summary>
    /// parsexml must run first because targetScore, levelStyle and the collect counts below come
    /// from it. Example with targets 1000;2000;3000: best 2500 shows 2500 and two stars; best 500
    /// shows 1000 and no Show_Star call.
    /// </summary>
    public void ShowLevelNumPanel(int best_Score, int LevelNum, bool hasEngin)
    {
        parsexml(LevelNum);
        _Score_Sprite.enabled = true;
        _one_Sprite.enabled = true;
        oneLabel_Label.enabled = true;
        _two_Sprite.enabled = true;
        twoLabel_Label.enabled = true;
        threeLabel_Label.enabled = false;



        toolspr(LevelNum);
        level_sprite(LevelNum);
        databg_str = "in";
        databg.SetActive(true);
        // Without hasEngin the overTimePanel is shown in its place and the method returns before
        // any score or goal is set.
        if (!hasEngin)
        {
            GameObject overTimePanel = (GameObject)GameObject.Instantiate(Resources.Load("overTimePanel"));
            overTimePanel.transform.parent = GameObject.Find("MainPanel").transform;
            overTimePanel.transform.localPosition = new Vector3(0, 800, 0);
            overTimePanel.transform.localScale = new Vector3(1, 1, 1);

            gameController.set_button_false();
            return;
        }
        LevelNumLabel.GetComponent<UILabel>().text = LevelNum.ToString();
        if (best_Score <= targetScore[0])
        {
            Score_Label.text = targetScore[0].ToString();
        }
        else
        {
            Score_Label.text = best_Score.ToString();
        }

        if (best_Score >= targetScore[2])
        {
            gameController.Show_Star(3);
        }
        else if (best_Score >= targetScore[1])
        {
            gameController.Show_Star(2);
        }
        else if (best_Score >= targetScore[0])
        {
            gameController.Show_Star(1);
        }
        _level = LevelNum;
        GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 35, -150), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack });
        // Tool buttons are hidden now and shown by ShowLevelNumPanelOver after 0.5 s; the entry
        // sound plays at 0.2 s.
        Invoke("ShowLevelNumPanelOver", 0.5f);

        Invoke("sound_in", 0.2f);
        ColorButton.SetActive(false);
        BottledButton.SetActive(false);
        KingButton.SetActive(false);
        Continue.SetActive(false);
        OutLevel.SetActive(false);
        gameController.set_button_false();

        // collectpass and getworm show two collect goals, deletepass shows one icon with
        // threeLabel, and every other type hides all goal widgets.
        if (levelStyle == LevelType.collectpass || levelStyle == LevelType.getworm)
        {
            _one_Sprite.spriteName = "teshu3";
            if (levelStyle == LevelType.getworm) _one_Sprite.spriteName = "langtou";
            _two_Sprite.spriteName = "teshu1";
            oneLabel_Label.text = "0/" + Hexapod_one.ToString();
            twoLabel_Label.text = "0/" + Hexapod_two.ToString();
            // A second goal count of zero or less hides the second icon and label.
            if (Hexapod_two <= 0)
            {
                _two_Sprite.enabled = false;
                twoLabel_Label.enabled = false;
            }
        }
        else if (levelStyle == LevelType.deletepass)
        {
            _one_Sprite.spriteName = "bing2";
            threeLabel_Label.enabled = true;
            oneLabel_Label.enabled = false;
            _two_Sprite.enabled = false;
            twoLabel_Label.enabled = false;

        }
        else
        {
            _Score_Sprite.enabled = false;
            _one_Sprite.enabled = false;
            oneLabel_Label.enabled = false;
            _two_Sprite.enabled = false;
            twoLabel_Label.enabled = false;
        }
    }
    /// <summary>
    /// Ranges: below 12, 12–20, 21–35, 36–50, 51–65, 66–80, 81–95 and above 95, each with its own
    /// sprite.
    /// </summary>
    void level_sprite(int boardNumber)
    {
        if (boardNumber < 12)
            levelSprite.spriteName = "zi001";
        else if (boardNumber > 11 && boardNumber < 21)
            levelSprite.spriteName = "zi002";
        else if (boardNumber > 20 && boardNumber < 36)
            levelSprite.spriteName = "zi003";
        else if (boardNumber > 35 && boardNumber < 51)
            levelSprite.spriteName = "zi004";
        else if (boardNumber > 50 && boardNumber < 66)
            levelSprite.spriteName = "zi005";
        else if (boardNumber > 65 && boardNumber < 81)
            levelSprite.spriteName = "zi006";
        else if (boardNumber > 80 && boardNumber < 96)
            levelSprite.spriteName = "zi007";
        else if (boardNumber > 95)
            levelSprite.spriteName = "zi008";
    }
    void sound_in()
    {
        Sound_in.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Levels 1 and 55 get the tool buttons with colliders off and dark sprites; other levels get
    /// them clickable.
    /// </summary>
    void ShowLevelNumPanelOver()
    {
        if (_level == 1 || _level == 55)
        {
            BottledButton.GetComponent<Collider>().enabled = false;
            KingButton.GetComponent<Collider>().enabled = false;
            ColorButton.GetComponent<Collider>().enabled = false;
            KingButton_UISprite.spriteName = "Dark_King";
            ColorButton_UISprite.spriteName = "Dark_Color";
            BottledButton_UISprite.spriteName = "Dark_Bottled";
        }
        else
        {
            ColorButton.GetComponent<Collider>().enabled = true;
            KingButton.GetComponent<Collider>().enabled = true;
            BottledButton.GetComponent<Collider>().enabled = true;
            KingButton_UISprite.spriteName = "King";
            ColorButton_UISprite.spriteName = "Color";
            BottledButton_UISprite.spriteName = "Bottled";
        }
        // Activated here for every level, including level 1 where toolspr hid them; there the
        // disabled colliders keep them from responding.
        BottledButton.SetActive(true);
        KingButton.SetActive(true);
        ColorButton.SetActive(true);

        GSTweenExtends.ScaleTo(ColorButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.5f, "EaseType", iTween.EaseType.easeOutBack });    //有弹性的变化
        GSTweenExtends.ScaleTo(BottledButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.4f, "delay", 0.03f, "EaseType", iTween.EaseType.easeOutBack });
        // The King tween finishes last, and its oncomplete calls show_outButton by name on this
        // object, then Continue's oncomplete starts the looping _ContinueEffect.
        GSTweenExtends.ScaleTo(KingButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.2f, "delay", 0.08f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "show_outButton", "oncompletetarget", this.gameObject });
    }
    void show_outButton()
    {
        OutLevel.SetActive(true);
        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.9f, 0.9f, 0), "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack });
        Continue.SetActive(true);
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.9f, 0.9f, 0), "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "_ContinueEffect", "oncompletetarget", this.gameObject });
    }
    void _ContinueEffect()
    {
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.88f, 0.92f, 0), "time", 1.5f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine });
        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.88f, 0.92f, 0), "time", 1.5f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine });
    }
    /// <summary>
    /// Loads "Data/" plus the board number, so board 7 reads "Data/7". Only a "level" element is
    /// read; if there is none, the fields keep the previous level's values.
    /// </summary>
    void parsexml(int boardNumber)
    {
        string data = string.Empty;
        TextAsset levelInfo = (TextAsset)Resources.Load("Data/" + boardNumber.ToString());
        if (levelInfo == null)
        {
            Debug.LogError("Failed to load the board file!");
        }

        StringReader stringReader = new StringReader(levelInfo.text);
        XmlDocument document = new XmlDocument();
        document.Load(stringReader);

        XmlNode node = document.SelectSingleNode("datas");
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xe = (XmlElement)xn;
                switch (xe.Name)
                {
                    case "level":
                        levelStyle = (LevelType)int.Parse(xe.GetAttribute("type"));
                        string targetScoreStr = xe.GetAttribute("targetscore");
                        // targetscore holds three ';'-separated ints, for example
                        // "1000;2000;3000".
                        string[] youthful = targetScoreStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        targetScore[0] = int.Parse(youthful[0]);
                        targetScore[1] = int.Parse(youthful[1]);
                        targetScore[2] = int.Parse(youthful[2]);
                        string collect = xe.GetAttribute("collect");
                        youthful = collect.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        // collect starts with a count followed by that many values, e.g. "2;15;8"
                        // gives 15 and 8; counts above 10 overflow numArr.
                        int count = int.Parse(youthful[0]);
                        int[] numArr = new int[10];
                        for (int i = 0; i < count; i++)
                        {
                            numArr[i] = int.Parse(youthful[i + 1]);
                        }
                        Hexapod_one = numArr[0];
                        Hexapod_two = numArr[1];
                        break;
                }
            }
        }
        levelInfo = null;
        stringReader = null;
    }

    /// <summary>
    /// Refreshes the tool counters, then hides the tool buttons only on level 1.
    /// </summary>
    public void toolspr(int LevelNum)
    {
        toolSetNum();
        if (LevelNum == 1)
        {
            BottledButton.SetActive(false);
            KingButton.SetActive(false);
            ColorButton.SetActive(false);
        }
        else
        {
            BottledButton.SetActive(true);
            KingButton.SetActive(true);
            ColorButton.SetActive(true);
        }
    }

    public UISprite King_num_bg_spr;
    public UISprite Color_num_bg_spr;
    public UISprite Bottled_num_bg_spr;
    public UILabel King_num_La;
    public UILabel Color_num_La;
    public UILabel Bottled_num_La;
    /// <summary>
    /// Missing keys read as 0 and get the empty style with a blank label; positive counts show the
    /// number. Also runs on the InitTools event.
    /// </summary>
    void toolSetNum()
    {
        if (PlayerPrefs.GetInt("King_num") <= 0)
        {
            King_num_bg_spr.spriteName = "shuzi01";
            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = " ";
        }
        else
        {
            King_num_bg_spr.spriteName = "shuzi0";
            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = PlayerPrefs.GetInt("King_num").ToString();
        }
        if (PlayerPrefs.GetInt("Color_num") <= 0)
        {
            Color_num_bg_spr.spriteName = "shuzi01";
            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = " ";
        }
        else
        {
            Color_num_bg_spr.spriteName = "shuzi0";
            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = PlayerPrefs.GetInt("Color_num").ToString();
        }
        if (PlayerPrefs.GetInt("Bottled_num") <= 0)
        {
            Bottled_num_bg_spr.spriteName = "shuzi01";
            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = " ";
        }
        else
        {
            Bottled_num_bg_spr.spriteName = "shuzi0";
            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = PlayerPrefs.GetInt("Bottled_num").ToString();
        }
    }

    public void OutLevelNumPanel(bool reTool)
    {
        // With reTool, each tool whose click flag is still false has its click handler called on
        // gameController.
        if (reTool)
        {
            if (gameController.isBottled_Click == false)
            {
                gameController.Bottled_Click();
            }
            if (gameController.isColor_Click == false)
            {
                gameController.Color_Click();
            }
            if (gameController.isKing_Click == false)
            {
                gameController.King_Click();
            }

        }
        GSTweenExtends.ScaleTo(ColorButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(BottledButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(KingButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.2f, 0.2f, 0), "time", 0.3f });
        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.35f, 0.35f, 0), "time", 0.3f });
        // Shrinks the buttons, slides dataLevel up to y 670, and hands input back to
        // gameController.
        GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 670, -150), "time", 0.5f });
        gameController.set_button_true();
    }

    void dateLevel_audio()
    {
        dataLevel.GetComponent<AudioSource>().Play();
    }
    public void soundOut()
    {
        soundButton.spriteName = "soundOff";
    }
    public void soundStart()
    {
        soundButton.spriteName = "soundOn";
    }

    void sound_MoveOver()
    {
        sound_Move.GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Target index: 1 when "player_now" is 0, else progress, raised to progress + 1 when that is 1
    /// or less. Example: progress 5, "player_now" 4 moves to posList[5]; progress 1, "player_now" 1
    /// gives target 2 and moves.
    /// </summary>
    void playerMove()
    {
        int j = PlayerPrefs.GetInt("player_now");
        if (j == 0)
        {
            players = 1;
        }
        else
        {
            players = levelOkNum;
            if (players <= 1)
            {
                players = levelOkNum + 1;
            }
        }
        if (j < players)
        {
            if (curLevelBtn)
            {
                // Set up with levelOkNum - 1 before the move; Next_Levels sets it up again with
                // levelOkNum once the marker arrives.
                curLevelBtn.GetComponent<Level_button>().init(board_num - 1, levelOkNum - 1);
                curLevelBtn.SetActive(true);
            }
            Vector3 pos = myglobal.posList[players];
            // A "player_cur" of 0 forces the destination to posList[1] and the saved index to 1.
            if (PlayerPrefs.GetInt("player_cur") == 0)
            {
                pos = myglobal.posList[1];
            }
            levelMove(pos.x, pos.y, 0);
            PlayerPrefs.SetInt("player_now", players);
            if (PlayerPrefs.GetInt("player_cur") == 0)
            {
                PlayerPrefs.SetInt("player_now", 1);
            }
        }
        else
        {
            // The marker is already in place, so the current button just pops in and scroll
            // tracking starts after 1 s.
            if (curLevelBtn)
            {
                curLevelBtn.transform.localScale = Vector3.zero;
                curLevelBtn.SetActive(true);
                GSTweenExtends.ScaleTo(curLevelBtn, new object[] { "scale", new Vector3(1, 1, 1), "time", 1f, "easetype", iTween.EaseType.easeOutBounce });
                Invoke("StartMovePanelChange", 1f);
            }
        }
    }
    /// <summary>
    /// False while the marker is moving; SetLevelState uses it to block level button colliders.
    /// </summary>
    bool isOpenLevelBtn = true;
    /// <summary>
    /// Blocks level buttons first, then turns and tweens the marker for 1 s; its oncomplete calls
    /// Next_Levels with _num.
    /// </summary>
    void levelMove(float tmp_x, float tmp_y, int _num)
    {
        isOpenLevelBtn = false;
        SetLevelState();
        // atan2 in degrees minus 90 turns the sprite's up axis toward the target; a target
        // straight to the right gives 0 - 90 = -90°.
        player.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(tmp_y - player.transform.localPosition.y, tmp_x - player.transform.localPosition.x) * 180 / Mathf.PI - 90);
        UISprite player_sprite = player.transform.GetComponent<UISprite>();
        player_sprite.alpha = 1;
        GSTweenExtends.MoveTo(player, new object[] { "position", new Vector3(tmp_x, tmp_y, -33), "time", 1f, "EaseType", iTween.EaseType.linear, "oncomplete", "Next_Levels", "oncompleteparams", _num, "oncompletetarget", this.gameObject });
        sound_Move.GetComponent<AudioSource>().Play();
    }


    /// <summary>
    /// Fades the marker by 0.2 every 0.1 s, about 0.5 s from full alpha, then sets exactly 0 so
    /// float steps leave no small remainder.
    /// </summary>
    IEnumerator alphaValueTo()
    {
        UISprite player_sprite = player.transform.GetComponent<UISprite>();
        while (player_sprite.alpha > 0)
        {
            player_sprite.alpha -= 0.2f;
            yield return new WaitForSeconds(0.1f);
        }
        player_sprite.alpha = 0;
    }

    void Next_Levels(int tmp_num)
    {
        sound_Move.GetComponent<AudioSource>().Stop();
        StartCoroutine("alphaValueTo");
        // The reveal runs only while "open_over" is 0 and setting it to 1 stops it from running on
        // later arrivals.
        if (PlayerPrefs.GetInt("open_over") == 0)
        {
            if (curLevelBtn)
            {
                curLevelBtn.transform.localScale = Vector3.zero;
                curLevelBtn.GetComponent<Level_button>().init(board_num - 1, levelOkNum);
                // The bounce starts after 0.3 s and its oncomplete calls _Next by name.
                GSTweenExtends.ScaleTo(curLevelBtn, new object[] { "scale", new Vector3(1, 1, 1), "time", 1f, "delay", 0.3f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "_Next", "oncompletetarget", this.gameObject });
            }
            PlayerPrefs.SetInt("open_over", 1);
        }

        isOpenLevelBtn = true;
        // The flag is restored now but only applied to the colliders 3 s later.
        Invoke("SetLevelState", 3);
        
    }

    /// <summary>
    /// Starts scroll tracking, then either starts level max(progress, 1) or gives input back to
    /// gameController.
    /// </summary>
    void _Next()
    {
        StartMovePanelChange();
        if (myglobal.openNext)
        {
            int levelNum = levelOkNum < 1 ? 1 : levelOkNum;
            gameController.Levels(levelNum);
            gameController.playerMoveOver = true;
        }
        else
            gameController.set_button_true();


    }
    /// <summary>
    /// A pool button's collider is on only when no marker move is running and its isopen flag is
    /// set; buttons in level_Que are not touched.
    /// </summary>
    void SetLevelState()
    {
        for (int i = 0; i < levelPool.Count; i++)
        {
            Level_button levelBtn = levelPool[i].GetComponent<Level_button>();
            if (levelBtn != null)
            {
                levelBtn.GetComponent<BoxCollider>().enabled = isOpenLevelBtn && levelBtn.isopen;
            }
        }
    }
    /// <summary>
    /// The button for level board_num - 1, or pool index 0 when it was not in the first window.
    /// </summary>
    GameObject curLevelBtn;

    public void setBtnVaild(bool flags)
    {

    }

    /// <summary>
    /// Starts levels, shows stars and switches the other buttons on and off for this controller.
    /// </summary>
    public GameController gameController;
    /// <summary>
    /// Map marker that Awake positions and levelMove tweens and rotates.
    /// </summary>
    public GameObject player;
    int LevelOKs;

    Level_button btnScript;
}
