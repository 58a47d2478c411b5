/*
 * Runs the level-select map screen. Awake registers three message-bus listeners, and each frame
 * the scrolling map panel is kept inside the screen while its three background tiles are looped.
 * The settings, help, store and timed popups are prefabs tweened in and out, with button colliders
 * toggled around them. Starting a level takes two server round trips: Levels asks for the life
 * prop and the reply opens the level panel through CallLevels; then playerGame asks to deduct each
 * chosen tool, and StartGame runs once every deduction has come back. Store purchases leave as
 * EVT_CONVERT_COIN and return through ParseMsg, which credits PlayerPrefs via SaveData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Several methods here are called by name as strings, through Invoke or a tween's oncomplete key
/// (GetRecieve, sound_in, StartGame, destoy_TimePanel, setPanelShow, setPanelOut, setPanelOver,
/// finishReset, deExplain, Des_Brivania), so renaming one silently breaks its caller.
/// </summary>
public class GameController : MonoBehaviour
{
	public UIController UIController;//加载按钮控制界面
	
	public GameObject SetPanel;//设置界面
	public GameObject SetSprite;//设置界面展示的时候的显示背景
	public GameObject soundButton;//声音按钮；
	public GameObject explainButton;//解释按钮；
	public GameObject pingfen;//加载好评按钮
	public GameObject ExitButton;//退出按钮；
	public GameObject storeloading;//商店加载小窗
	/// <summary>
	/// True while the settings menu is closed. Set_Click flips it as soon as an open or close tween
	/// starts, not when the tween ends.
	/// </summary>
	private bool SetClick = true;//菜单按钮点击
	public GameObject box;
	/// <summary>
	/// Between CallLevels and playloading this holds the chosen level minus one; playloading
	/// increments it back. For example, choosing level 7 stores 6 here, and 7 is what gets saved
	/// and loaded.
	/// </summary>
	public int _boardNumbe = 0;// 记录当前关卡
	public int _row;//这是横行的规模
	public int _column; //这是纵列的规模
	public float _leveltime;//记录游戏关卡时间
	public LevelType _levelstyle;//记录关卡类型
	public int _hexapod_one;//记录第一个移动数
	public int _hexapod_two;//记录第二个移动数
	public int _MoveNum;//特殊按钮的数量，加减棋盘以及上移一行的按钮数量
	public int _maxPiece;//胶囊数量
	public int Sc;
	private float nextniee;
	private float continue_time;
	private int best_Score;
	private int star_num;
	public GameObject Star_Gold;
	public GameObject Star_Silver;
	public GameObject Star_Copper;
	public GameObject dataBg;//地图加载时显示背景
	public bool open;
	public Transform _label;
	
	public GameObject explain_one;
	public GameObject explain_two;
	public GameObject explain_three;
	public GameObject explain_four;
	//白天地图关卡界面需要显示的
	
	public GameObject levelPanel;
	public GameObject levelMap;
	public Transform[] levelbg;
	public Transform minY;
	public Transform maxY;
	public UIDraggablePanel uiDragScript;
	public Transform x_Max;
	public Transform x_Min;
	public Transform y_Max;
	public Transform y_Min;
	public Transform x_Max_Borad;
	public Transform x_Min_Borad;
	public Transform y_Max_Borad;
	public Transform y_Min_Borad;
	
	/// <summary>
	/// World points 100 pixels beyond the bottom-left and top-right screen corners, set in Awake.
	/// checkScalePos uses them as slack when it tests the map's edge markers.
	/// </summary>
	private static Vector3 MINOFFSET;
	private static Vector3 MAXOFFSET;
	/// <summary>
	/// World positions of the screen's bottom-left and top-right corners, computed once in Awake.
	/// Update compares the map's y markers against their y values.
	/// </summary>
	private Vector3 screenMinWp;
	private Vector3 screenMaxWp;
	private UIDraggablePanel uiDrag;
	
	public float mUIFactor;
	private bool dataBgState;
	
	public static bool isShowLoading;
	public static int LoadingIndex;
	public static bool isShare;
	
	public GameObject playGameLoadingIcon;
	public GameObject playGameBtn;
	public GameObject quitPanel;
	
	private Recieve mRecieve;
	/// <summary>
	/// The three flags below mark tool deductions still waiting for a server reply. playerGame sets
	/// them and ParseMsg clears them by props id; the game starts only when all three are false.
	/// </summary>
	private bool isCaiSeQiu = false;
	private bool isCLuoGuiLai = false;
	private bool isZuHeQiu = false;
	private bool isPlayerGame = false;
	public bool isClick = false;
	/// <summary>
	/// The next two flags guard the timed panel: the first blocks reopening while it is shown, the
	/// second blocks a second close. destoy_TimePanel clears both together.
	/// </summary>
	private bool istime_Panel_Click = false;
	private bool TimePanel_click = false;
	public bool Store_open=false;
	private float start_long;
	private Vector2 start1;//记录每次多点触摸的两点状态
	private Vector2 start2;
	private Vector2 end1;
	private Vector2 end2;
	private float startDis, endDis;//用来记录开始和结束的两个距离
	private int doscale;//用来记录动画是否进入
	private float myscale;//记录缩放值
	private Vector3 mapscale;//得到页面Scale值
	private Vector2 centerpos;
	private Vector3 targetpos;
	private bool hasScale;
	
	private Vector3 levelPanelPos;//保存levelPanel的世界坐标位置
	private Vector3 levelPanelWp;//保存levelPanel的世界坐标
	
	/// <summary>
	/// Target position for resetOutBroad. Update shifts it by the same amount it shifts levelPanel
	/// whenever it clamps the map.
	/// </summary>
	private Vector3 desPos;//超出以后让页面拉回的y值的世界坐标
	
	private _storePanel _storePanelScript;//获取store商店的某个预设;
	private int num = 0;
	private float numY = -450;
	public Camera _camera;
	private GameObject BrivaNia;
	private GameObject _store_Panel;
	private bool isShow_buy=false;
	private bool isbuy=false;
	public bool isStoreClcik = false;
	private GameObject SetButton;
	private GameObject lifeButton;
	private GameObject StoreButton;
	public GameObject tipsPanel;
	public UILabel tipsText;
	
	public int INITDRAPSPEED = 1;
	public bool canScale = true;
	public bool playerMoveOver = true;
	private bool isRespon = true;
	private bool outBorder = true;
	private bool finishResetDesPos = true;
	/// <summary>
	/// Index (1 to 4) of the help page nextExplain shows next; deExplain resets it to 1.
	/// </summary>
	private int i_num = 1;
	
	public bool isColor_Click = true;
	public bool isKing_Click = true;
	public bool isBottled_Click = true;
	
	/// <summary>
	/// Selected tools passed to the game through myglobal.Tool_arr. Slot 0 is set by Color_Click,
	/// slot 1 by Bottled_Click and slot 2 by King_Click; 1 means selected.
	/// </summary>
	private int[] _arr = new int[3];
	
	private static Dictionary<string, int> dz;
	private static Dictionary<string, int> ea;
	
	private string buy_id = string.Empty;
	
	private static float MIN_SCALE = 1f;
	/// <summary>
	/// resetPanelScale snaps the map's scale back into the NORM range, 1 to 1.5, when it falls
	/// outside.
	/// </summary>
	private static float NORM_MIN_SCALE = 1f; //NORM界线即：正常情况下的最大最小值，即level显示到極限值，
	private static float MAX_SCALE = 1.5f;
	private static float NORM_MAX_SCALE = 1.5f;
	private static float INCEASE_SCALE = 1.2f; //increase & reduce{直觉放缩}
	private static float REDUCE_SCALE = 0.75f;
	private static float FACTOR = 2f; // {限制放缩}
	private static float OFFECTSET = 0.15f; //阈值
	private static float MOMENTUMAMOUNT = 30f; //动量
	
	void Awake()
	{

        // Each listener is removed in OnDestroy, so the bus holds no handler of a destroyed
        // controller.
        AFEngine.MsgDispatch.AddListener(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, CovertProp);
        AFEngine.MsgDispatch.AddListener(AFEngine.MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
        AFEngine.MsgDispatch.AddListener(AFEngine.MsgDispatch.EventType.EVT_NETWORK_ANOMALY, NetAnomaly);

		uiDrag=levelPanel.GetComponent<UIDraggablePanel>();
		screenMinWp = Camera.main.ScreenToWorldPoint(Vector3.zero);
		screenMaxWp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		// Negative and beyond-screen pixel coordinates give world points 100 pixels outside each
		// corner.
		MINOFFSET = Camera.main.ScreenToWorldPoint(new Vector3(-100,-100,0));
		MAXOFFSET = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 100,Screen.height + 100,0));
		tipsPanel.transform.localScale = tipsPanel.transform.localScale * myglobal.mUIFactor;
		quitPanel.transform.localScale = quitPanel.transform.localScale * myglobal.mUIFactor;
		
		// Ratio of the real width to a 1280x720 layout stretched to the real height. At 1920x1080
		// the stretched width is 1920, giving 1.0; at 2340x1080 it gives 2340/1920 = 1.21875.
		float mScreenRateX = Screen.height / 720f * 1280;
        mUIFactor =Screen.width / mScreenRateX;
		
		// Tile 0 is placed by its own scale; tile 1 sits one tile height above it and tile 2 one
		// height below. This vertical stack is the order SetLoopBg expects.
		levelbg[0].localPosition = new Vector3(-levelbg[0].localScale.x / 2.3f, levelbg[0].localScale.y / 2.3f, 0);
		levelbg[1].localPosition = new Vector3(levelbg[0].localPosition.x, levelbg[0].localPosition.y + levelbg[0].localScale.y, 0);
		levelbg[2].localPosition = new Vector3(levelbg[0].localPosition.x, levelbg[0].localPosition.y - levelbg[0].localScale.y, 0);
		
		// Marks the map's horizontal bounds at the world x of pixel minus and plus half the screen
		// width.
		x_Min.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(-Screen.width / 2,0,0)).x,0,0); 
		x_Max.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2,0,0)).x,0,0);
		
		// Only x is multiplied by the original UI factor, so the panel keeps its vertical
		// placement while its width and scale follow the screen ratio.
		levelPanel.transform.localPosition = new Vector3(levelPanel.transform.localPosition.x * myglobal.mUIFactorOriginal, 
			levelPanel.transform.localPosition.y, levelPanel.transform.localPosition.z);
		levelPanel.transform.localScale = Vector3.one * myglobal.mUIFactorOriginal;
		
		// The unload and collection are forced here, before the map is shown.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Keeps the screen from dimming while this scene is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// These statics survive scene loads, so Awake resets them each time the scene opens.
		LoadingIndex = 0;
		isShowLoading = false;
		isShare = false;
		
		// lifeCtrl.init runs before lifeexit.
		lifeCtrl.init();
		lifeCtrl.lifeexit();
		
		this.UIController.ShowLevelPanel();
		this.UIController.ShowSetButtonPanel();
		
		Star_Gold.SetActive(false);
		Star_Silver.SetActive(false);
		Star_Copper.SetActive(false);
		//在world场景上有box，防止box的初始化时间太长，这里不用box
		box.SetActive(false);
		Destroy(box);
		box = null;
		
	}
	
	void Start()
	{
		// mRecieve may still be null after this first attempt, because GetRecieve retries later.
		// The advert call goes through the static Recieve.WatchAdvert and does not need the
		// instance.
		GetRecieve();
		Recieve.WatchAdvert("GC_banner");
	}
	
	/// <summary>
	/// Looks for the AF_Recieve object and takes its Recieve component. If either is missing, it
	/// re-invokes itself every 0.2 seconds until one is found. SelectAccount uses mRecieve.
	/// </summary>
	void  GetRecieve()
	{
		GameObject AF_RecieveObj = GameObject.Find("AF_Recieve");
		if (AF_RecieveObj != null)
		{
			mRecieve = AF_RecieveObj.GetComponent<Recieve>();
		}

		if (mRecieve == null)
		{
			Invoke("GetRecieve", 0.2f);
		}
	}
	
	void OnDestroy()
	{
		AFEngine.MsgDispatch.RemoveListener(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, CovertProp);
        AFEngine.MsgDispatch.RemoveListener(AFEngine.MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
        AFEngine.MsgDispatch.RemoveListener(AFEngine.MsgDispatch.EventType.EVT_NETWORK_ANOMALY, NetAnomaly);
	}

	/// <summary>
	/// Handles EVT_CONVERT_COIN, raised by the store_* buttons. It turns the item key into a props
	/// id and sends a PROPS_CONVERT request, whose reply comes back through ParseMsg.
	/// </summary>
	void  CovertProp(object param)
	{
		myglobal.GLlog("GameController1金币兑换！！！ " + (string)param);
        if (param == null)
        {
            return;
        }

        SeverInfo.MsgData msg;
        msg = new SeverInfo.MsgData();
		// Each store key maps to one fixed props id. The King_num, Color_num, Bottled_num and Life
		// ids are the same ones ParseMsg checks in its PROPS_CONVERT branch.
		switch((string)param)
		{
		case "addMove_num":
			msg.props_id = 2101706;
			break;
		case "Color_num":
			msg.props_id = 2101704;
			break;
		case "zhadantang":
			msg.props_id = 2101703;
			break;
		case "Exchange_num":
			msg.props_id = 2101707;
			break;
		case "Bottled_num":
			msg.props_id = 2101705;
			break;
		case "King_num":
			msg.props_id = 2101701;
			break;
		case "Brush_num1":
			msg.props_id = 2101708;
			break;
        case "Life":
            msg.props_id = 2101702;
            break;
        }
		msg.type = SeverInfo.MsgType.PROPS_CONVERT;
		AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_NET_SEND_JSON, msg);
	}

	/// <summary>
	/// Handles every EVT_SERVICEDATA reply. It checks the PROPS_DEDUCT, PROPS_CONVERT and
	/// PROPS_SHOWPROP types in turn, and a reply matches at most one of them.
	/// </summary>
	void ParseMsg(object param)
	{
        if (param == null)
        {
            return;
        }
        SeverInfo.SeverData a = (SeverInfo.SeverData)param;

        // Reply to a deduction sent by SendMsg when playerGame began a level.
        if (a.type == SeverInfo.MsgType.PROPS_DEDUCT)
        {
            if (a.msg == null)
            {
                return;
            }
            // Only deductions tagged "EnterGame" by SendMsg continue; other PROPS_DEDUCT replies
            // are ignored here.
            if (a.msg.ToString() != "EnterGame")
            {
                return;
            }
            // A code of 0 means not enough of the prop. The server's message is shown and the
            // method returns, so the pending flag stays set and StartGame is not reached from this
            // reply.
            if (a.jd["code"] != null && (int)a.jd["code"] == 0)//不足
            {
                myglobal.Alert("[ff0000]" + a.jd["msg"], -185f, -145f, "zhadanNum");
                return;
            }

            int propsId = (int)a.jd["data"]["props_id"];
            myglobal.GLlogError(a.jd.ToJson());

            // Clears the flag that playerGame set for this id: the isCLuoGuiLai id matches
            // _arr[2], the isZuHeQiu id _arr[1] and the isCaiSeQiu id _arr[0].
            switch (propsId)
            {
                case 2101701:
                    isCLuoGuiLai = false;
                    break;
                case 2101705:
                    isZuHeQiu = false;
                    break;
                case 2101704:
                    isCaiSeQiu = false;
                    break;
                default:
                    break;
            }

            // The last deduction to arrive starts the game. With two tools selected, the first
            // reply only clears its flag and the second calls StartGame.
            if (!isCLuoGuiLai && !isCaiSeQiu && !isZuHeQiu)
            {
                StartGame();
            }
        }

        if (a.type == SeverInfo.MsgType.PROPS_CONVERT)
		{
			// While the full Store screen is open, conversion replies are skipped here.
			if(Store_open)
			{
				return;
			}
			if (a.jd!= null&&myglobal.JsonDataContainsKey(a.jd, "data"))					
			{
				JsonData data = a.jd["data"];
				if (data!= null&&myglobal.JsonDataContainsKey(data, "props_id"))					
				{
					int props_id = (int)data["props_id"];
					// SaveData replaces the addend of 3 for these keys anyway: Life adds lives
					// through lifeCtrl, and the others add 3 to the saved count.
					if(props_id==2101702)
					{
						GameController.SaveData("Life",3);
					}
					if(props_id==2101701)
					{
						GameController.SaveData("King_num",3);
					}
					if(props_id==2101704)
					{
						GameController.SaveData("Color_num",3);
					}
					if(props_id==2101705)
					{
						GameController.SaveData("Bottled_num",3);
					}
					// Closes the small store panel opened by show_store, then stores the new gold
					// total.
					out_storePanel();
					
					//发送时间广播
					int  totalGold = (int)a.jd["data"]["total_gold"];
					PlayerPrefs.SetInt("coinNum", totalGold);
					
					// Broadcast with no payload so listeners can refresh prop and coin displays.
					AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_PROPS_MESSAGE, null);
					
				}
			}
		}


        // Reply to the request sent by Levels. a.msg carries back the level number it sent.
        if (a.type == SeverInfo.MsgType.PROPS_SHOWPROP)//是否有限时体力
        {
            if (a.jd != null && myglobal.JsonDataContainsKey(a.jd, "data"))
            {
                JsonData data = a.jd["data"];
                if (data != null && myglobal.JsonDataContainsKey(data, "props_id"))
                {
                    int props_id = (int)data["props_id"];
                    if (props_id == 2101702)
                    {
                        // hasEngin is true only when data has a "num" greater than 0; a missing
                        // num counts as no lives.
                        bool hasEngin = false;
                        if (myglobal.JsonDataContainsKey(data, "num"))
                        {
                            int num = (int)data["num"];
                            if (num > 0)//有体力
                            {
                                hasEngin = true;
                            }
                        }

                        if (a.msg != null)
                        {
                            // CallLevels runs only on this reply, so the level panel does not open
                            // when the server does not answer.
                            CallLevels((int)a.msg, hasEngin);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Adds to the PlayerPrefs count of a bought item. The key can differ from the id (zhadantang
    /// is saved as Bomb_num, Brush_num1 as Brush_num), and the caller's addend is used only for
    /// addMove_num.
    /// </summary>
    public static void  SaveData(string id,int addend)
	{
		int num = 0;
		string _save = string.Empty;
		switch(id)
		{
		case "addMove_num":
			_save = "addMove_num";
			break;
		case "Brush_num1":
			_save = "Brush_num";
			break;
		// Life credits 3 lives through lifeCtrl and adds 0, so the Life pref is written back
		// unchanged.
		case "Life":
			addend = 0;
			lifeCtrl.addlife(3);
			_save = "Life";
			break;
		case "Color_num":
			addend = 3;
			_save = "Color_num";
			break;
		case "zhadantang":
			addend = 3;
			_save = "Bomb_num";
			break;
		case "Exchange_num":
			addend = 3;
			_save = "Exchange_num";
			break;
		case "King_num":
			addend = 3;
			_save = "King_num";
			break;
		case "Bottled_num":
			addend = 3;
			_save = "Bottled_num";
			break;
		}
		num = PlayerPrefs.GetInt(_save);
		// Brush_num is set to 1 rather than incremented, whatever its previous value.
		if(_save=="Brush_num")
		{
			PlayerPrefs.SetInt(_save, 1);
		}
		else
		{
			PlayerPrefs.SetInt(_save, num+addend);
		}
	}
	
	//开始
	void  Start_Click()
	{
		// Shows the level panel and, if the settings menu is open, closes it by running
		// Set_Click's closing branch.
		this.UIController.ShowLevelPanel();
		if(!SetClick)
		{
			Set_Click();
		}
	}
	//跳转
	void  level_Click()
	{
		// Backs out of the level detail panel. It clears isPlayerGame and isClick, restores the
		// play button, and hides all three stars so Show_Star can start from a clean state next
		// time.
		isPlayerGame = false;
		isClick = false;

        SetBtnState(false);
		
		Star_Gold.SetActive(false);
		Star_Silver.SetActive(false);
		Star_Copper.SetActive(false);
		
		this.UIController.databg_str = "out";
		this.UIController.OutLevelNumPanel(true);
	}
	
	void  playerGame()
	{
        // Blocks repeat presses until level_Click or LevelBtnAct clears the flag.
        if (isPlayerGame)
        {
            return;
        }

        isPlayerGame = true;
        SetBtnState(true);
		
		// Each selected tool sets its pending flag first and then asks the server to deduct one of
		// it. The replies clear the flags in ParseMsg.
		if(_arr[0] != 0)
		{
			isCaiSeQiu = true;
            SendMsg(2101704, 1);
		}

		if (_arr[1] != 0)
		{
			isZuHeQiu = true;
            SendMsg(2101705,1);
		}
		if(_arr[2] != 0)
		{
			isCLuoGuiLai = true;
            SendMsg(2101701, 1);
		}

        // With no tool selected nothing is pending, so the game starts immediately with an
        // all-zero tool array.
        if (!isCLuoGuiLai && !isCaiSeQiu && !isZuHeQiu)
        {
            _arr[0] = 0;
            _arr[1] = 0;
            _arr[2] = 0;
            StartGame();
        }
	}
    private void SetBtnState(bool isTrue)
    {
        // true swaps the play button for the loading icon; false swaps them back.
        playGameBtn.SetActive(!isTrue);
        playGameLoadingIcon.SetActive(isTrue);
    }

    private void SendMsg(int id,int num)
    {
        //扣除道具的数量
        SeverInfo.MsgData msg;
        msg = new SeverInfo.MsgData();
        msg.type = SeverInfo.MsgType.PROPS_DEDUCT;
        msg.props_id = id;
        msg.num = num;
        // The "EnterGame" tag is what ParseMsg checks before it treats the reply as part of
        // starting a level.
        msg.msg = "EnterGame";

        AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_NET_SEND_JSON, msg);
    }
    private void ConntionTimedOut() //网络异常，道具指令发送不成功
    {
        // Starts the game with no tools after 2 seconds, leaving time for the alert to be read.
        myglobal.Alert("[ff0000]" + "网络异常，本局道具不可用",-185f,-145f,"zhadanNum");
        _arr[0] = 0;
        _arr[1] = 0;
        _arr[2] = 0;
        Invoke("StartGame", 2);
    }
    //游戏开始
    private void  StartGame()
	{
		// Hides the level detail panel, then hands over to the loading scene.
		this.UIController.OutLevelNumPanel(false);
			
		playloading();
	}
	//游戏进入loading界面
	private void  playloading()
	{
		// Undoes the minus one from CallLevels, then saves the level as player_cur and publishes
		// it with the selected tools for the next scene.
		_boardNumbe++;
		PlayerPrefs.SetInt("player_cur",_boardNumbe);
		myglobal.loadBoardNum = _boardNumbe;
		lifeCtrl.lifeenter();
		myglobal.Tool_arr = _arr;
		myglobal.loadScenes = 2;
		Map_loading.waitSecond = 0;
		// BackStartUI loads this same build index; the two calls differ only in the loadScenes and
		// waitSecond values set just before.
		Application.LoadLevelAsync(3);
		
	}
	
	public void  Levels(int _num)
	{
        // && binds tighter than ||, so this returns when a game start is in progress, or when
        // isRespon is false while more than one finger touches and playerMoveOver is true.
        if (!isRespon && Input.touchCount > 1 && playerMoveOver || isPlayerGame)
        {
            return;
        }

        SeverInfo.MsgData msg;
        msg = new SeverInfo.MsgData();
        msg.type = SeverInfo.MsgType.PROPS_SHOWPROP;
        msg.props_id = 2101702;
        // The level number rides in msg so the reply can pass it back to CallLevels.
        msg.msg = _num;

        AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_NET_SEND_JSON, msg);
	}

    private void CallLevels(int _num,bool hasEngin)
    {
        // The best score is read from PlayerPrefs under the level number as a string, for example
        // key "7"; a missing key yields 0.
        best_Score = PlayerPrefs.GetInt(_num.ToString());
        this.UIController.ShowLevelNumPanel(best_Score, _num, hasEngin);
        _num--;
        _boardNumbe = _num;
    }
	
	//显示当前查看关卡的星级
	public void  Show_Star(int star_num)
	{
		// Stars are only ever switched on here. Two stars show gold and copper, one shows copper,
		// and any other value shows none. level_Click hides them again.
		if(star_num==3)
		{
			Star_Gold.SetActive(true);
			Star_Silver.SetActive(true);
			Star_Copper.SetActive(true);
		}
		else if(star_num==2)
		{
			Star_Gold.SetActive(true);
			Star_Copper.SetActive(true);
		}
		else if(star_num==1)
		{
			Star_Copper.SetActive(true);
		}
	}
	
	//退出
	private void  start_screen()
	{
		quitPanel.SetActive(true);
	}
	
	private void BackStartUI()
	{
		// Closes the quit panel, then loads build index 3 with loadScenes 0 and a one-second wait.
		BackBtn();
		myglobal.loadScenes = 0;
		Map_loading.waitSecond = 1;
		Application.LoadLevelAsync(3);
	}
	
	private void SelectAccount()
	{
		BackBtn();
		
		// mRecieve is set only once GetRecieve has found the AF_Recieve object.
		mRecieve.BackToLogin();
	}
	
	private void BackBtn()
	{
		quitPanel.SetActive(false);
	}
	
	void Out_OverTimePanel()
	{
		
		// The panel is found by its instantiated name; its outPanel call runs before the buttons
		// are re-enabled.
		var mytimepanel = GameObject.Find("overTimePanel(Clone)");
		this.UIController.databg_str = "out";
		
		mytimepanel.GetComponent<overTimePanel>().outPanel();
		isClick = false;
		set_button_true();
	}
	void  sound_in()
	{
		var sound_in = GameObject.Find("sound_in");
		sound_in.GetComponent<AudioSource>().Play();
	}
	void  time_Panel_Click()
	{
        // Ignores taps while a timed panel is already open or opening; destoy_TimePanel clears the
        // guard.
        if (istime_Panel_Click)
        {
            return;
        }
        istime_Panel_Click = true;

        //设置体力面板失效
        var life = GameObject.Find("lifePanel");
        // Life and store colliders stay disabled until Out_TimePanel restores them.
        life.GetComponent<Collider>().enabled = false;

        //设置商店按钮失效
        var btnStore = GameObject.Find("StoreButton");
        btnStore.GetComponent<Collider>().enabled = false;
					
		this.UIController.databg_str = "in";
		this.UIController.databg.SetActive(true);
		// The sound is delayed 0.3 s into the 0.7 s slide-in.
		Invoke("sound_in", 0.3f);

        // The prefab is parented under MainPanel, scaled by the UI factor, started at y 800 and
        // slid down to y -55.
        GameObject purchasePanel = (GameObject)Instantiate(Resources.Load("TimePanel"));
        purchasePanel.transform.parent = GameObject.Find("MainPanel").transform;
        purchasePanel.transform.localScale = new Vector3(1, 1, 1);
        purchasePanel.transform.localScale = purchasePanel.transform.localScale * myglobal.mUIFactor;
        //设置初始化位置
        purchasePanel.transform.localPosition = new Vector3(0, 800, -150);

        GSTweenExtends.MoveTo(purchasePanel, new object[]
        {
            "position", new Vector3(0, -55, -150),
            "time", 0.7f,
            "EaseType", iTween.EaseType.easeOutBack,
        });
	}
	
	void  Out_TimePanel()
	{
        // Prevents a second close while the exit tween runs.
        if (TimePanel_click)
        {
            return;
        }
        TimePanel_click = true;

        //设置体力面板生效
        var life = GameObject.Find("lifePanel");
        life.GetComponent<Collider>().enabled = true;

        //设置商店按钮生效
        var btnStore = GameObject.Find("StoreButton");
        btnStore.GetComponent<Collider>().enabled = true;

		this.UIController.databg_str = "out";
        GameObject purchasePanel = GameObject.Find("TimePanel(Clone)");

        // The exit tween reverses the entry and calls destoy_TimePanel on this object when it
        // ends.
        GSTweenExtends.MoveTo(purchasePanel, new object[]
        {
            "position", new Vector3(0, 800, -150),
            "time", 0.7f,
            "EaseType", iTween.EaseType.easeInBack,
            "oncomplete", "destoy_TimePanel",
            "oncompletetarget", gameObject,
        });

	}
	void  destoy_TimePanel()
	{
	    // Both guards are cleared only once the panel is gone, so the next open cannot overlap the
	    // old instance.
	    TimePanel_click = false;
        istime_Panel_Click = false;
		
		GameObject mTimePanel = GameObject.Find("TimePanel(Clone)");
		Destroy(mTimePanel);
		mTimePanel = null;
		Resources.UnloadUnusedAssets();
	}

    void  Store_Click()
	{
		// Opens the Store prefab only when it is not already open, and disables the side buttons.
		// Store_open stays true afterwards, which also makes ParseMsg skip conversion replies.
		if(!Store_open)
		{
			UIController.databg_str = "in";
			this.UIController.databg.SetActive(true);
			GameObject store = (GameObject)Instantiate(Resources.Load("Store"));
	
			Store_open = true;
			set_button_false();
		}
	}

    //设置按钮是否点击
    void  Set_Click()
	{
        if(SetClick)
        {
			// The settings button is disabled during each tween. setPanelShow re-enables it after
			// opening, and setPanelOver after closing.
			this.UIController.setButton.GetComponent<Collider>().enabled = false;

            // Opening has two stages: the backing panel grows to 334, then setPanelShow pops the
            // four buttons to 1.2.
            GSTweenExtends.ScaleTo(SetPanel, new object[]
            {
                "scale", new Vector3(334, 334, 17.22f),
                "time", 0.4f,
                "EaseType", iTween.EaseType.easeOutBack,
                "oncomplete", "setPanelShow",
                "oncompletetarget", gameObject,
            });
            SetClick = false;
			SetSprite.SetActive(true);
        }
        else
        {
			this.UIController.setButton.GetComponent<Collider>().enabled = false;
			
			// Closing shrinks the four buttons in 0.2 s. Three of these tweens name setPanelOut as
			// their completion callback; setPanelOut only sets fixed states and targets.
			GSTweenExtends.ScaleTo(soundButton, new object[]
            {
                "scale", new Vector3(0.01f, 0.01f, 0.01f),
                "time", 0.2f,
            });
			GSTweenExtends.ScaleTo(explainButton, new object[]
            {
                "scale", new Vector3(0.01f, 0.01f, 0.01f),
                "time", 0.2f,
                "oncomplete", "setPanelOut",
                "oncompletetarget", gameObject,
            });
			GSTweenExtends.ScaleTo(pingfen, new object[]
            {
                "scale", new Vector3(0.01f, 0.01f, 0.01f),
                "time", 0.2f,
                "oncomplete", "setPanelOut",
                "oncompletetarget", gameObject,
            });
			GSTweenExtends.ScaleTo(ExitButton, new object[]
            {
                "scale", new Vector3(0.01f, 0.01f, 0.01f),
                "time", 0.2f,
                "oncomplete", "setPanelOut",
                "oncompletetarget", gameObject,
            });
            SetClick = true;
        }
	}
	void  setPanelShow()
	{
		this.UIController.setButton.GetComponent<Collider>().enabled = true;
		soundButton.SetActive(true);
		explainButton.SetActive(true);
		pingfen.SetActive(true);
		ExitButton.SetActive(true);
		
		GSTweenExtends.ScaleTo(soundButton, new object[]
        {
            "scale", new Vector3(1.2f, 1.2f, 1.2f),
            "time", 0.2f,
            "EaseType", iTween.EaseType.easeOutBounce,
        });
		GSTweenExtends.ScaleTo(explainButton, new object[]
        {
            "scale", new Vector3(1.2f, 1.2f, 1.2f),
            "time", 0.2f,
            "EaseType", iTween.EaseType.easeOutBounce,
        });
		GSTweenExtends.ScaleTo(pingfen, new object[]
        {
            "scale", new Vector3(1.2f, 1.2f, 1.2f),
            "time", 0.2f,
            "EaseType", iTween.EaseType.easeOutBounce,
        });
		GSTweenExtends.ScaleTo(ExitButton, new object[]
        {
            "scale", new Vector3(1.2f, 1.2f, 1.2f),
            "time", 0.2f,
            "EaseType", iTween.EaseType.easeOutBounce,
        });
	}
	void  setPanelOut()
	{
		soundButton.SetActive(false);
		ExitButton.SetActive(false);
		explainButton.SetActive(false);
		pingfen.SetActive(false);
		
		// Shrinks the backing panel to 193 after the buttons are hidden; setPanelOver then
		// restores the settings button.
		GSTweenExtends.ScaleTo(SetPanel, new object[]
        {
            "scale", new Vector3(193, 193, 17.22f),
            "time", 0.4f,
            "EaseType", iTween.EaseType.easeInBack,
            "oncomplete", "setPanelOver",
            "oncompletetarget", gameObject,
        });
	}
	void  setPanelOver()
	{
		this.UIController.setButton.GetComponent<Collider>().enabled = true;
		SetSprite.SetActive(false);
	}
	
	/// <summary>
	/// Runs every frame: it clamps the map vertically, switches dragging off during multi-touch,
	/// and loops the background tiles.
	/// </summary>
	void  Update()
	{
		//上下限制
		if(y_Min.position.y > screenMinWp.y)
		{
			// y_Min has risen above the screen bottom, so the panel and desPos move down by the
			// gap. For example, y_Min at -3 with the screen bottom at -5 moves both by -2, which
			// puts y_Min on -5.
			outBorder = true;
			desPos = desPos + new Vector3(0,screenMinWp.y - y_Min.position.y,0);
			levelPanel.transform.position = levelPanel.transform.position + new Vector3(0,screenMinWp.y - y_Min.position.y,0);
		}
		else if(y_Max.position.y < screenMaxWp.y)
		{
			// The mirror case: y_Max has fallen below the screen top, so both move up by the gap.
			outBorder = true;
            desPos = desPos + new Vector3(0, screenMaxWp.y - y_Max.position.y, 0);
			levelPanel.transform.position = levelPanel.transform.position + new Vector3(0,screenMaxWp.y - y_Max.position.y,0);
		}
		
		// Dragging is turned off for any multi-finger touch and turned back on only when no finger
		// remains.
		if(Input.touchCount > 1)
		{
			if(uiDrag != null)
			{
				uiDrag.enabled = false;
			}
		}
		if(Input.touchCount == 0)
		{
			if(uiDrag != null)
			{
				uiDrag.enabled = true;
			}
		}
		
		SetLoopBg();
		
	}
	void  resetOutBroad()
	{
		// Tweens the map to desPos in 0.2 s, ignoring time scale; finishReset then re-enables
		// dragging.
		System.Collections.Hashtable ht = new System.Collections.Hashtable();
		ht.Add("position",desPos);
		ht.Add("ignoretimescale",true);
		ht.Add("time",0.2f);
		ht.Add("oncomplete","finishReset");
		ht.Add("oncompletetarget",gameObject);
		ht.Add("easetype",iTween.EaseType.linear);
		iTween.MoveTo(levelPanel,ht);
	}
	void  finishReset()
	{
		uiDrag.enabled = true;
		finishResetDesPos = true;
	}
	void  SetLoopBg()
	{
		// Each block finds the tile lying between the other two. When that middle tile reaches
		// minY, the tile below it moves two heights above it, becoming the new top. When the
		// middle tile reaches maxY, the tile above it moves two heights below. Three stacked tiles
		// thus scroll without end.
		if(levelbg[0].position.y > levelbg[2].position.y)
		{
			if(levelbg[0].position.y < levelbg[1].position.y)
			{
                if (levelbg[0].position.y <= minY.position.y)
                {
                    levelbg[2].localPosition = new Vector3(levelbg[0].localPosition.x, levelbg[0].localPosition.y + levelbg[0].localScale.y * 2, levelbg[0].localPosition.z);
                }
                if (levelbg[0].position.y >= maxY.position.y)
                {
                    levelbg[1].localPosition = new Vector3(levelbg[0].localPosition.x, levelbg[0].localPosition.y - levelbg[0].localScale.y * 2, levelbg[0].localPosition.z);
                }
			}
		}
		if(levelbg[1].position.y > levelbg[0].position.y)
		{
			if(levelbg[1].position.y < levelbg[2].position.y)
			{
                if (levelbg[1].position.y <= minY.position.y)
                {
                    levelbg[0].localPosition = new Vector3(levelbg[1].localPosition.x, levelbg[1].localPosition.y + levelbg[1].localScale.y * 2, levelbg[1].localPosition.z);
                }
                if (levelbg[1].position.y >= maxY.position.y)
                {
                    levelbg[2].localPosition = new Vector3(levelbg[1].localPosition.x, levelbg[1].localPosition.y - levelbg[1].localScale.y * 2, levelbg[1].localPosition.z);
                }
			}
		}
		if(levelbg[2].position.y > levelbg[1].position.y)
		{
			if(levelbg[2].position.y < levelbg[0].position.y)
			{
                if (levelbg[2].position.y <= minY.position.y)
                {
                    levelbg[1].localPosition = new Vector3(levelbg[2].localPosition.x, levelbg[2].localPosition.y + levelbg[2].localScale.y * 2, levelbg[2].localPosition.z);
                }
                if (levelbg[2].position.y >= maxY.position.y)
                {
                    levelbg[0].localPosition = new Vector3(levelbg[2].localPosition.x, levelbg[2].localPosition.y - levelbg[2].localScale.y * 2, levelbg[2].localPosition.z);
                }
			}
		}
	}
	
	void  setDragAmount(float scaleFactor)
	{
        // Turns a map scale into a drag speed. Above 1 it is INITDRAPSPEED + (s-1)*5, so 1.5 gives
        // 3.5 with the default speed of 1. Exactly 1 gives half speed, and below 1 gives the base
        // speed.
        if (scaleFactor > 1)
        {
            scaleFactor = INITDRAPSPEED + (scaleFactor - 1) * 5;
        }
        else if (scaleFactor == 1)
        {
            scaleFactor = INITDRAPSPEED * 0.5f;
        }
        else if (scaleFactor < 1)
        {
            scaleFactor = INITDRAPSPEED;
        }
        
        if (uiDragScript != null)
        {
            Debug.Log("uiDragScript.scale -----------> " + uiDragScript.scale);
            // A speed under 1 restricts dragging to the vertical axis. With the default speed, a
            // scale of exactly 1 gives 0.5 and therefore vertical-only dragging.
            if (scaleFactor < 1)
            {
                uiDragScript.scale = new Vector3(0, 1, 0);
            }
            else
            {
                uiDragScript.scale = new Vector3(1, 1, 0);
            }
        }

	}

	void  resetVar()
	{
		// Clears the stored touch points and sets the recorded scale back to 1.
		start1 = Vector2.zero;
		start2 = Vector2.zero;
		end1 = Vector2.zero;
		end2 = Vector2.zero;
		myscale = 1f;
	}
	
	void  mapscaleover()
	{
		doscale = 0;
	}
	
	//简单控制放缩 比较麻烦的情况、硬伤可以考虑松手之后再设置放缩
	void  resetPanelScale()
	{		
		//如果缩放值小于1
		if(levelPanel.transform.localScale.x < NORM_MIN_SCALE)
		{
			// Rescales about the pinch centre: the panel's offset from that world point is
			// multiplied by target/current scale. For example, at scale 0.8 an offset of 2 becomes
			// 2.5 when the scale snaps to 1, so the point under the fingers stays put.
			Vector3 wp = Camera.main.ScreenToWorldPoint(centerpos);//世界左边的中心点
			wp.z = levelPanel.transform.position.z;
			targetpos = wp + (levelPanel.transform.position - wp) * (NORM_MIN_SCALE / levelPanel.transform.localScale.x);
			
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			ht.Add("position",targetpos);
			ht.Add("ignoretimescale",true);
			ht.Add("time",0.1f);
			iTween.MoveTo(levelPanel,ht);
			
			GSTweenExtends.ScaleTo(levelPanel, new object[]
	        {
	            "scale", new Vector3(NORM_MIN_SCALE,NORM_MIN_SCALE,NORM_MIN_SCALE),  
				"ignoretimescale", true,
	        });
			
			setDragAmount(NORM_MIN_SCALE);
						
			myglobal.GLlogError("111 wp --- > " + wp);
		}
		//如果缩放值大于1.5
		else if(levelPanel.transform.localScale.x > NORM_MAX_SCALE)
		{
			// Same correction from above: at scale 2, an offset of 4 becomes 4 * 1.5/2 = 3.
			Vector3 wp = Camera.main.ScreenToWorldPoint(centerpos);//世界左边的中心点
			wp.z = levelPanel.transform.position.z;
			
			targetpos = wp + (levelPanel.transform.position - wp) * (NORM_MAX_SCALE / levelPanel.transform.localScale.x);
			
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			ht.Add("position",targetpos);
			ht.Add("ignoretimescale",true);
			ht.Add("time",0.1f);
			iTween.MoveTo(levelPanel,ht);
			
			GSTweenExtends.ScaleTo(levelPanel, new object[]
	        {
	            "scale", new Vector3(NORM_MAX_SCALE,NORM_MAX_SCALE,NORM_MAX_SCALE), 
				"ignoretimescale", true,
	        });
			
			setDragAmount(NORM_MAX_SCALE);
						
			myglobal.GLlogError("222 wp --- > " + wp);	
		}
		
		// When the scale is already within range, no tween starts and targetpos keeps its last
		// value.
		myglobal.GLlogError("000 targetpos --- > " +  targetpos);	
		myglobal.GLlogError("000 levelPanel.transform.localScale.x --- > " +  levelPanel.transform.localScale.x);
	}
	
	Vector2  checkScalePos(Vector2 centerpos)
	{
		// Any map edge already inside the 100-pixel slack pins the pivot to that screen edge, so
		// zooming cannot pull that edge further inward.
		if(x_Max.position.x < MAXOFFSET.x)
		{
			centerpos.x = Screen.width;
		}
		if(x_Min.position.x > MINOFFSET.x)
		{
			centerpos.x = 0;
		}
		
		if(y_Max.position.y < MAXOFFSET.y)
		{
			centerpos.y = Screen.height;
		}
		if(y_Min.position.y > MINOFFSET.y)
		{
			centerpos.y = 0;
		}
		
		return centerpos;
	}
	///----------------------------------------------------------------
	///说明｜介绍
	///----------------------------------------------------------------
	void  explain_Click()
	{
		// Sound and help buttons stay disabled until the last help page is dismissed in
		// nextExplain.
		soundButton.GetComponent<Collider>().enabled = false;
		explainButton.GetComponent<Collider>().enabled = false;
		GameObject explain = (GameObject)Instantiate(Resources.Load("explainPanel"));
		explain.transform.parent = GameObject.Find("MainPanel").transform;
		explain.transform.localPosition = new Vector3(2491.486f, 0f, -10f);
		explain.transform.localScale = new Vector3(1, 1, 1);
		// The four page objects come from the panel's own component, and the first page slides in
		// right away.
		explain_one = explain.GetComponent<explainPanel>().Childone();
		explain_two = explain.GetComponent<explainPanel>().Childtwo();
		explain_three = explain.GetComponent<explainPanel>().Childthree();
		explain_four = explain.GetComponent<explainPanel>().Childfour();
		
		explain_one.transform.localPosition = new Vector3(22.5f,-46.5f,-99f);
		explain_two.transform.localPosition = new Vector3(-13.5f,-2.5f,-99f);
		explain_three.transform.localPosition = new Vector3(-13.5f,-2.5f,-99f);
		explain_four.transform.localPosition = new Vector3(-13.5f,-2.5f,-99f);
		
		this.UIController.databg_str = "in";
		this.UIController.databg.SetActive(true);
		
	    GSTweenExtends.MoveTo(explain_one, new object[]
        {
            "position", new Vector3(-2491.47f, -2.5f, -100),
            "time", 0.5f,
            "EaseType", iTween.EaseType.linear,
        });
	}
	void  nextExplain()
	{	
		// Each tap moves the current page to x 22.5 and slides the next one in, then advances
		// i_num. On the fourth page the tap instead sends it off and calls deExplain.
		if(i_num == 1)
		{
		    GSTweenExtends.MoveTo(explain_one, new object[]
	        {
	            "position", new Vector3(22.5f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    GSTweenExtends.MoveTo(explain_two, new object[]
	        {
	            "position", new Vector3(-2491.47f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    i_num = 2;
		}
		else if(i_num == 2)
		{
		    GSTweenExtends.MoveTo(explain_two, new object[]
	        {
	            "position", new Vector3(22.5f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    GSTweenExtends.MoveTo(explain_three, new object[]
	        {
	            "position", new Vector3(-2491.47f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    i_num = 3;
		}
		else if(i_num == 3)
		{
		    GSTweenExtends.MoveTo(explain_three, new object[]
	        {
	            "position", new Vector3(22.5f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    GSTweenExtends.MoveTo(explain_four, new object[]
	        {
	            "position", new Vector3(-2491.47f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	        });
		    i_num = 4;
		}
		else
		{
		    GSTweenExtends.MoveTo(explain_four, new object[]
	        {
	            "position", new Vector3(22.5f, -2.5f, -100),
	            "time", 0.5f,
	            "EaseType", iTween.EaseType.linear,
	            "oncomplete", "deExplain",
	            "oncompletetarget", gameObject,
	        });
			soundButton.GetComponent<Collider>().enabled = true;
			explainButton.GetComponent<Collider>().enabled = true;
		}
	}
	
	void  deExplain()
	{
		// Resets the page index so the help can be opened again from page one.
		i_num = 1;
		this.UIController.databg_str = "out";
		Destroy(GameObject.Find("explainPanel(Clone)"));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	///----------------------------------------------------------------
	///声音
	///----------------------------------------------------------------
	void  sound_effect()
	{
		
		Debug.Log("sound_effect");
		// Toggles between fully muted and full volume: both the global listener and the camera's
		// AudioSource are set to 0 or 1.
		if(AudioListener.volume != 0)
		{
			this.UIController.soundOut();
			AudioListener.volume = 0;
			_camera.GetComponent<AudioSource>().volume = 0;
		}
		else
		{
			this.UIController.soundStart();
			AudioListener.volume = 1;
			_camera.GetComponent<AudioSource>().volume = 1;
		}
	}
	
	void  BrivaNia_Click()
	{
		// Side buttons are disabled while this panel is shown; Des_Brivania restores them after
		// the exit tween.
		set_button_false();
		BrivaNia = (GameObject)Instantiate(Resources.Load("BrivaNiaPanel"));
		BrivaNia.transform.parent = GameObject.Find("MainPanel").transform;
		BrivaNia.transform.localPosition = new Vector3(0, 800, -200f);
		BrivaNia.transform.localScale = new Vector3(1, 1, 1);
		BrivaNia.transform.localScale = BrivaNia.transform.localScale * myglobal.mUIFactor;
		
	    GSTweenExtends.MoveTo(BrivaNia, new object[]
        {
            "position", new Vector3(0, 0, -200f),
            "time", 0.8f,
            "EaseType", iTween.EaseType.easeOutBack,
        });
		this.UIController.databg_str = "in";
		this.UIController.databg.SetActive(true);
	}
	void  Back_Brivania()
	{
		this.UIController.databg_str = "out";
        GSTweenExtends.MoveTo(BrivaNia, new object[]
        {
            "position", new Vector3(0, 800, -200f),
            "time", 0.8f,
            "EaseType", iTween.EaseType.easeInBack,
            "oncomplete", "Des_Brivania",
            "oncompletetarget", gameObject,
        });
	}
	void  Des_Brivania()
	{
		set_button_true();
		// The null check allows for the panel already being destroyed.
		if(BrivaNia != null)
		{
			Destroy(BrivaNia);
			BrivaNia = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	///----------------------------------------------------------------
	///设置商店
	///----------------------------------------------------------------
    public void  King_Click()//打开第二个商店购买状态
	{		
		// While a store panel is being requested, taps on tool buttons are ignored; show_store
		// clears the flag once the panel exists.
		if(isShow_buy)
		{
			return;
		}

        if (isKing_Click)
        {
			// With stock, a tap ticks the tool and selects slot 2; without stock it opens the
			// small store for "King". A second tap on a selected tool unticks it.
			if(PlayerPrefs.GetInt("King_num") > 0)
			{
				var Kingtrue = GameObject.Find("KingTrue");
				Kingtrue.GetComponent<UISprite>().enabled = true;
				_arr[2] = 1;
				isKing_Click = false;
			}
			else
			{
				isShow_buy = true;
				show_store("King");
			}
        }
        else
        {
			var Kingtrue = GameObject.Find("KingTrue");
			Kingtrue.GetComponent<UISprite>().enabled = false;
			_arr[2] = 0;
            isKing_Click = true;
        }


	}
	
	public void  Color_Click()//选择的调色球
	{
		if(isShow_buy)
		{
			return;
		}

        if (isColor_Click)
        {
			// Same toggle as King_Click for slot 0, keyed on Color_num.
			if(PlayerPrefs.GetInt("Color_num") > 0)
			{
				var Colortrue = GameObject.Find("ColorTrue");
				Colortrue.GetComponent<UISprite>().enabled = true;
				
				_arr[0] = 1;
				isColor_Click = false;
			}
			else
			{
				isShow_buy = true;
				show_store("Color");
			}
        }
        else
        {
			
			var Colortrue = GameObject.Find("ColorTrue");
			Colortrue.GetComponent<UISprite>().enabled = false;
			
			_arr[0] = 0;
            isColor_Click = true;
        }
	}
	
	public void  Bottled_Click()//打开重组球的状态
	{
		if(isShow_buy)
		{
			return;
		}

        if (isBottled_Click)
        {
			// Same toggle for slot 1, keyed on Bottled_num.
			if(PlayerPrefs.GetInt("Bottled_num") > 0)
			{
				var Bottledtrue = GameObject.Find("BottledTrue");
				Bottledtrue.GetComponent<UISprite>().enabled = true;
				
				_arr[1] = 1;
				isBottled_Click = false;
			}
			else
			{
				isShow_buy = true;
				show_store("Bottled");
			}
        }
        else
        {
			var Bottledtrue = GameObject.Find("BottledTrue");
			Bottledtrue.GetComponent<UISprite>().enabled = false;
			_arr[1] = 0;
            isBottled_Click = true;
        }
	}
	
	void  show_store(string str)
	{
		isShow_buy = false;
		
		// Instantiates the small store under MainPanel above the view and initialises it with the
		// item name. _storePanelScript is kept for the store_* handlers and out_storePanel.
		_store_Panel = (GameObject)Instantiate(Resources.Load("_storePanel"));
		_store_Panel.transform.parent = GameObject.Find("MainPanel").transform;
		_store_Panel.transform.localScale = new Vector3(1,1,1);
		_store_Panel.transform.localPosition = new Vector3(0,627f,-300);
		_storePanelScript = _store_Panel.GetComponent<_storePanel>();
		_storePanelScript.init(str);
		
		// The level panel's continue, tool and back buttons are disabled while the store is open;
		// this method does not re-enable them.
		this.UIController.Continue.GetComponent<Collider>().enabled = false;
		this.UIController.BottledButton.GetComponent<Collider>().enabled = false;
		this.UIController.KingButton.GetComponent<Collider>().enabled = false;
		this.UIController.ColorButton.GetComponent<Collider>().enabled = false;
		
		this.UIController.OutLevel.GetComponent<Collider>().enabled = false;
	}
	
	void  store_Color()
	{
		if(isStoreClcik)
		{
			return;
		}
		// The guard is set and then cleared in both branches within the same call.
		isStoreClcik = true;

        if (!myglobal.isNetworkReachable())//不成功购买
        {
			isStoreClcik = false;
			// Offline, the buy button is swapped for buy_label and no request is sent.
			_storePanelScript.buyButton.SetActive(false);
			_storePanelScript.buy_label.SetActive(true);
        }
        else
        {
            isStoreClcik = false;
			// Online, the key goes out as EVT_CONVERT_COIN; CovertProp, this class's own listener,
			// turns it into a server request.
			AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, "Color_num");
        }
		
	}
	void  store_King()
	{
		if(isStoreClcik)
		{
			return;
		}
		isStoreClcik = true;
		
		if(!myglobal.isNetworkReachable())
		{
			isStoreClcik = false;
			_storePanelScript.buyButton.SetActive(false);
			_storePanelScript.buy_label.SetActive(true);
		}
		else
		{
			isStoreClcik = false;
					
			AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, "King_num");
		}
		
	}
	void  store_Bottled()
	{
		if(isStoreClcik)
		{
			return;
		}
		isStoreClcik = true;
		
		if(!myglobal.isNetworkReachable())
		{
			isStoreClcik = false;
			_storePanelScript.buyButton.SetActive(false);
			_storePanelScript.buy_label.SetActive(true);
		}
		else
		{
			isStoreClcik = false;
			AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, "Bottled_num");
		}
		
	}
	void  store_Life()
	{
		if(isStoreClcik)
		{
			return;
		}
		isStoreClcik = true;


        if (!myglobal.isNetworkReachable())
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
        }
        else
        {
            isStoreClcik = false;
			AFEngine.MsgDispatch.SendMsg(AFEngine.MsgDispatch.EventType.EVT_CONVERT_COIN, "Life");
        }
	}
	void  out_storePanel()
	{
		if(isStoreClcik)
		{
			return;
		}
		// The guard is left set, so later calls here and the store_* handlers return early until
		// isStoreClcik is cleared.
		isStoreClcik = true;

		_storePanelScript.outPanel();
		GameObject effectCamera = GameObject.Find("effect_Camera");
		// The effect camera that _buy_life switched off is switched back on.
		if(effectCamera != null)
			effectCamera.GetComponent<Camera>().enabled = true;
		set_button_true();
	}
	void  _buy_life()
	{
		// Also returns while the timed panel is between its close call and its destruction, the
		// only time both of its flags are true.
		if(isShow_buy || (TimePanel_click && istime_Panel_Click))
		{
			return;
		}
		isShow_buy = true;
		
		show_store("Life");
		
		GameObject effectCamera = GameObject.Find("effect_Camera");
		if(effectCamera != null)
			effectCamera.GetComponent<Camera>().enabled = false;
		
		// Each button is looked up by name and disabled only if present, since this store can open
		// from screens that lack some of them.
		GameObject buyButton = GameObject.Find("buyLifeButton");
		if(buyButton != null)
			buyButton.GetComponent<Collider>().enabled = false;
			
		GameObject outButton = GameObject.Find("OutButton");
		if(outButton != null)
			outButton.GetComponent<Collider>().enabled = false;
			
		GameObject shareButton = GameObject.Find("shareButton");
		if(shareButton != null)
			shareButton.GetComponent<Collider>().enabled = false;
	}
	void  like_Click()
	{
		Share.OpenURL();
	}
	
	void  Team_Click()
	{
	}

	public void  set_button_false()
	{
		// The three scene buttons are looked up by name on every call rather than cached once.
		SetButton = GameObject.Find("SetButton");
		lifeButton = GameObject.Find("lifePanel");
		StoreButton = GameObject.Find("StoreButton");
		
		soundButton.GetComponent<Collider>().enabled = false;//设置按钮
		explainButton.GetComponent<Collider>().enabled = false;//设置按钮
		ExitButton.GetComponent<Collider>().enabled = false;//设置按钮
		pingfen.GetComponent<Collider>().enabled = false;//设置按钮
		SetButton.GetComponent<Collider>().enabled = false;//设置按钮
		lifeButton.GetComponent<Collider>().enabled = false;//设置按钮
		StoreButton.GetComponent<Collider>().enabled = false;//设置按钮
	}
	
	public void  set_button_true()
	{
		SetButton = GameObject.Find("SetButton");
		lifeButton = GameObject.Find("lifePanel");
		StoreButton = GameObject.Find("StoreButton");
		
		soundButton.GetComponent<Collider>().enabled = true;//设置按钮
		explainButton.GetComponent<Collider>().enabled = true;//设置按钮
		ExitButton.GetComponent<Collider>().enabled = true;//设置按钮
		pingfen.GetComponent<Collider>().enabled = true;//设置按钮
		SetButton.GetComponent<Collider>().enabled = true;//设置按钮
		lifeButton.GetComponent<Collider>().enabled = true;//设置按钮
		StoreButton.GetComponent<Collider>().enabled = true;//设置按钮
	}
	
	Transform FindChild(string childName)
	{
		// Searches this object and its active descendants and returns the first whose name matches
		// exactly, or null when none does.
		Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform trans in transforms)
		{
			if (trans.gameObject.name == childName)
				return trans;
		}
		return null;
	}
	
	private void LevelBtnAct()
	{
		// Returns the level panel to its idle state so playerGame accepts a new press.
		isClick = false;
		isPlayerGame = false;
        SetBtnState(false);
	}
	private void NetAnomaly(object param)
	{
		if (param == null)
		{
			return;
		}

		SeverInfo.NetWorkAnomalyData nwaData = (SeverInfo.NetWorkAnomalyData)param;

		// Only panelType 1 opens the tips panel; when the new text is empty, the previous text is
		// kept.
		if(nwaData.panelType ==1)
		{
			if (!string.IsNullOrEmpty(nwaData.text))
			{
				tipsText.text = nwaData.text;
			}
			tipsPanel.SetActive(true);
		}
	}
	private void NetWork_back()
	{
		tipsPanel.SetActive(false);
		// Both tip-panel buttons close it and reset the play button in the same way.
		LevelBtnAct();
	}
	private void NetWork_sure()
	{
		tipsPanel.SetActive(false);
		LevelBtnAct();
	}
}
