/*
 * Sets up the match-three board: it holds the prefabs, materials, sounds and tuning values the
 * board uses, and it loads level data. Level data comes from XML text assets in Resources:
 * parsexml turns the file picked by boardNumber into the grids and goals, and parsexml2 and
 * writeXML read and save a per-level record of levels that have been opened. Awake registers
 * RefreshToolsNum with the message dispatcher and OnDestroy removes it, so listener and component
 * live and die together. Start resets score and timers, claims the static instance, then builds
 * the board, tools, background and music in that order.
 */
using System.Xml;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AFEngine;

public partial class Board : MonoBehaviour
{
		#region STRING CONSTANTS
		/// <summary>
		/// Resource folder prefix for level files; with boardNumber 3, parsexml loads the text
		/// asset at "Data/3".
		/// </summary>
		private const string STR_DataBoard = "Data/";
		private const string STR_FailedToLoadTheBoardFile = "Failed to load the board file!";
		private const string STR_dot = ".";
		#endregion

		#region DELEGATES AND EVENTS


		#region TIMED OUT DELEGATE EVENT
		public TimedOutDelegate TimedOutMethod;
		#endregion

		#region LEVEL CLEARED DELEGATE EVENT
		public LevelClearedDelegate LevelClearedMethod;
		#endregion
		#region GAME PAUSED DELEGATE EVENT
		public GamePausedDelegate GamePausedMethod;
		#endregion
		#endregion
		
		
		public Material Mat_Ice;
		public Material Mat_Ice2;
		public Material Mat_Chomper;
		public Material Mat_Shale;
		public Material Mat_Cream;
		public Material Mat_Marmalade;
		public Material Mat_Popcorn;



		#region SPECIAL EFFECTS
		public GameObject hintEffect;
		public AudioClip hintSound;
		#endregion
		public GameObject timeBarMesh;
		private UISlider timeBarMeshUISlider;
		private GameObject MoveNumLabel;
		private GameObject hexapod_oneLabel;
		private GameObject hexapod_twoLabel;
		private bool waitNext = false;
		public GameObject leftMark;
		public GameObject rightMark;
		#region BOARD OPTIONS
		public bool isMatch4 = false;//是否开启Match4
		public bool newPiecesFromTop = false;
		#endregion

		#region SPECIAL EFFECTS - ACTIVE TILE
		public GameObject tile;
		public float zTilePosition;
		public Material tileTodoNormalMaterial;
		public Material tileDoneMaterial,tileDoneMaterial2,tileStoneMaterial;
		public Material tileBlockedMaterial;
		public Material tileChomperMaterial;
		#endregion
		
		#region SPECIAL EFFECTS - ACTIVE MARKER
		public ParticleEmitter activeEffect;
		public float zActiveEffectPosition;
		public GameObject pieceDestroyedEffect;//消除时发出的效果
		public GameObject IceDestroyedEffect;//消除Ice时发出的效果
		#endregion
		
		#region PUBLIC PIECES
		public GameObject specialPiece;
		public GameObject VinesPiece;//藤蔓
		public GameObject ShalePiece;//石头
		public GameObject ChomperPiece;//大嘴怪
		public GameObject hexapodPiece;
		public GameObject hexapod_two_Piece;
		public GameObject CreamOnePiece,CreamTwoPiece,CreamThreePiece,CreamFourPiece;//番茄酱泡泡
		public GameObject MarmaladePiece;
		public GameObject PopcornPiece;
		public GameObject[] WormPieces;
		public List<GameObject> PiecesNormal;
		public List<GameObject> PiecesStrong;
		public List<GameObject> PiecesExtraStrong;
		public List<GameObject> PiecesSuperStrong;
		
		public List<GameObject> PiecesSpecialX;
		public List<GameObject> PiecesSpecialY;
		public List<GameObject> PiecesSpecialS;
		public List<GameObject> PiecesAddTime;
		public List<GameObject> PiecesBombPieces;
		public List<GameObject> PiecesCageBombPieces;
		public List<GameObject> PiecesWenhaoPieces;
		public List<GameObject> PiecesKingPieces;
		private List<GameObject> piecesToUseNormal = new List<GameObject>();
		private List<GameObject> piecesToUseStrong = new List<GameObject>();
		private List<GameObject> piecesToUseExtraStrong = new List<GameObject>();
		private List<GameObject> piecesToUseSuperStrong = new List<GameObject>();
		private List<GameObject> piecesToUseSpecialX = new List<GameObject>();
		private List<GameObject> piecesToUseSpecialY = new List<GameObject>();
		private List<GameObject> piecesToUseSpecialS = new List<GameObject>();
		private List<GameObject> piecesToUseAddTime = new List<GameObject>();
		private List<GameObject> piecesToUseBombPieces = new List<GameObject>();
		private List<GameObject> piecesToUseCageBombPieces = new List<GameObject>();
		private List<GameObject> piecesToUseWenhaoPieces = new List<GameObject>();
		private List<GameObject> piecesToUseKingPieces = new List<GameObject>();
		#endregion
		public AudioClip  newPiece,destroyPiece;
		
		#region STATIC MEMBERS
		
		#region VARIOUS
		/// <summary>
		/// Static, so it is read through the class rather than a Board object, and it keeps the
		/// last parsed level's type until another level is parsed.
		/// </summary>
		public static LevelType levelStyle;
		public int hexapodNum;
		private int addHexapodCap;
		public int hexapod_oneNum;
		public int hexapod_one_start;
		public int hexapod_twoNum;
		public int hexapod_two_start;
		/// <summary>
		/// Default only; parsexml overwrites it with the level node's time attribute.
		/// </summary>
		public float levelTime = 10;
		private float hintTime = 40;
		public int Hexapod_one;
		public int Hexapod_two;
		public int IceNum;
		private int PointsNormal = 20;
		private int PointsStrong = 10;
		private int PointsExtraStrong = 15;
		private int PointsSuperStrong = 20;
		private int PointIce = 1000;
		private int PointVines = 20;
		private int PointChange = 3000;
		#region UI
		public UIControllerGame UIController_Game;
		public Camera maincamera;
		#endregion
		
		#region STYLE GAME
		public GameStyle gameStyle = GameStyle.Marinas;
		#endregion
		#endregion
		#endregion
		
		#region GRID
		public float zPiecePosition = -0.05F;
		/// <summary>
		/// Default only; parsexml replaces it with the candy node's maxtype attribute.
		/// </summary>
		public int maxPieces = 10;
		/// <summary>
		/// Start overwrites this with myglobal.loadBoardNum; it then picks both the level file
		/// parsexml reads and the background chosen in init_Bg.
		/// </summary>
		public int boardNumber = 1;
		private float hintTimer = 32f;
		private bool FillOnX = false;
		private bool CentreOnX = false;
		#endregion
		
		
		
		#region PRIVATE MEMBERS

		#region STATIC PRIVATE MEMBERS
		private Vector2 _VPosition;
		private TileType _Strenght;
		private Vector2 _CurrentPosition = Vector2.zero;
		private bool _MovingPieces = false;
		private Vector2 _Ap;
		#endregion
		#region VARIOUS
		private List<int[]> overChange_list = new List<int[]>();//放置不确定转换模式的灰豆id:match3+的id+(match3.x,match3.y)
		private int Exchange_x = -1;
		private int Exchange_y = -1;
		private int Exchange_x2 = -1;
		private int Exchange_y2 = -1;
		private float gameTimer;
			private ParticleEmitter activeMarker;//获得活动标记的效果对象
			private bool destroyed = false;//是否在消除
			private bool checking = false;//是否在检查
		private float checkTimer;
		private float checkMovesTimer;
		#endregion
		
		#region TOUCH
		private Touch touch;
		#endregion
		
		#region GRIDS
		//TYPES
		private int[,] candyType = new int[,] {{0,3,0,1,4,3,0},
											   {2,1,4,4,1,2,4},
											   {2,0,3,5,4,4,3},
											   {3,3,4,3,4,3,3},
											   {4,1,2,4,0,4,0},
											   {4,4,4,5,2,3,3}};	
		//PARAM
		private int[,] candyParam = new int[columns,rows];	
		/// <summary>
		/// The initializer can only use static members, so this is sized from whatever columns and
		/// rows hold when the Board is constructed; parsexml allocates a fresh array once the map
		/// node gives the real size.
		/// </summary>
		private int[,] mapParam = new int[columns,rows];	
		#endregion
		
		#region OVERALL
		private bool started = false;
		public bool timeStop = true;
		#endregion
		
		#region POINTS GOALS
		public float timeStop_num;
		private float remainingTimeScaled;
		public bool moveing=false;
		private Hashtable args;
		#region LABEL DISPLAYING POINTS
		public GameObject ScoreLabel;
		#endregion
		private Vector3 tmp_destination;
			#region POINTS SYSTEM
		public GameObject ProgressBar;
		#endregion
		
		#region ACCESS OTHER SCRIPTS COMPONENTS
		public GameController1 gameController1;
		#endregion
		
		
		#region VARIOUS FLAGS
		public List<V2point> slideDownSort = new List<V2point>();
		#endregion
		#region MOVES
	
		public int _moveNum;//Chomper异动步数
		private int Chomper_moveNum;//Chomper步骤
		#endregion
		public string hex_oneStr;
		public string hex_twoStr;
		public string hex_threeStr;
		#region VARIOUS
		private bool MoveOut = false;//有没有finish动作
		private bool openEffect = false;
		private bool isShowTime = false;
		public static int effect_one_x;//阻止出现excellent特效
		public static int effect_one_y;
		public static int effect_two_x;
		public static int effect_two_y;
		public GameObject teach_bg;
		private GameObject body;
		private GameObject body1;
		public GameObject TopBar;
		private GameObject Ap;
		//Chomper_move参数
		private int Chomper_num;
		/// <summary>
		/// Static grid of per-cell worm route values, allocated and filled only when the movefrom
		/// node has a non-empty param attribute; otherwise it keeps whatever it held before.
		/// </summary>
		public static int[,] wormParam;
		private bool ExVines = false;
		private bool ExBombPieces = false;
		private bool effectOver = false;
		public int slideDownFlag = 0;//下落flag
		public bool useBrush = false;
		public bool useExchange=false;//是否是交换道具掉落
		public Reward1 reward;
		public SoundController sound_newPiece;
		public bool CanSetclear_Bool=false;//是否可以开启设置界面
		private UILabel TimeLabel2;//时间的label
		private float XorYEffect2UIFactor ;//当time缩放到目标值的XorYEffect_两个用的
		private LabelShake ScoreLabelShake;//分数的shark组件
		private Transform MainPanel;
		public Transform GameTransform;
		private UILabel scoreLabelText;
		private UISlider ProgressBarText;//进度条的文字
		private UILabel MoveNumLabelText;//搬得步数的文字
		private bool teach_Over = false;//玩家是否一上来没匹配或交换，如果是玩家不匹配或交换的就监测步数跳出教学

		private int effectColor_type;
		private bool DoubleColor = false;
		private int colorMode_two_x;
		private int colorMode_two_y = -1;
		private bool one = true;
		private bool two = true;
		private Vector3 wind_pos = Vector3.one;


		private bool ExAddWrapped = false;
		public int openEffectNum=0;
		private bool TimeOver = false;//是否达成时间达标
		#endregion
		#endregion
		#endregion
		
		
		#region PRIVATE MEMBERS - GRID INFORMATION

		#region POOL OF TILES
		private Queue<GameObject> whiteEffectPool = new Queue<GameObject>();
		private Queue<GameObject> PieceDestroyEffectPool = new Queue<GameObject>();
		private Queue<GameObject> colorEffect2Pool = new Queue<GameObject>();
		private Queue<GameObject> colorEffect3Pool = new Queue<GameObject>();
		#endregion
		#endregion
		private bool slidePlayAudio = false;//下降是否播放音效
		public int slideDownsta;//下降开始生成位置
		private bool bturnflag = false;//反弹
		private bool boneturnflag = false;
		private List<int> cntList;
		private bool canCheckGameOver;//开始可不检查gameOver
		private GameObject R_timeline;
		private GameObject L_timeline;
		private bool checkIsBomb=false;//是否检查炸弹道具
		public bool showTimeOverBo = false;//时间是否跳出最后的界面
		private bool KingEffect = false;
		private bool ischeckHex=false;//是否检查hexapod
		private int hexmoveNum=0;
		private bool next_ishex=false;//消除后生成的是否有hexapod小怪
		public bool addMoveNumOver=false;//增加步数动画执行完成
		public bool addMoveNumOver2 = false;//增加步数动画播放完毕
		/// <summary>
		/// One slot per level, filled in file order by parsexml2 and written back by writeXML.
		/// </summary>
		private int[] openWenhao_arr = new int[myglobal.maxLevel];//进入过问号界面，等级
		private bool _showOverPanel;//判断overPanel是否出现
		private bool win=false;
		public bool win2=true;//最后胜利界面声音播放
		public bool PromptAddMove=false;//增加步数提示 加载的时候在update里判断
		private int noSptyNormalState;//在判断没有消除状态下进行判断是否随机Cage，bomb,king
		private int cutBomb=3;//空出来3个椭圆后都空出来则爆炸。
		private int returnTime;//是否可继续交换计数
		private bool isNewPieces=false;//是否有新的豆豆产生
		private int ITweenmoveCount;
		public int maxCount;
		private int hexapodIndex;//Hexapod消除程度 0 -1 -2没有消除 -3 消除两个
		public int clearCnt;
		private bool openBombPieces=false;

		public bool isShowEnlargeYing=false;//时间暂停状态开始放大镜

		private float effectMul=0.17f;//赞美光影的速度
		private bool King_Effecting = false;
		private bool isking_tool = false;//使用king工具
		private List<GameObject> King_arr = new List<GameObject>();//king工具存放消除的豆豆
		private int King_des_num = 6;//king消除的豆豆数量
		public bool ShowTimeKingOver=false;
		private bool isShowBrushButton=false;//是否跳出刷子按钮
		private int _OverNum;//用以判断目前的过关动画完成第n个
		private float changeDelay;//交换时间
		public float tellmentantime;//缓动结束后停歇时间
		private GameObject Brush_spr;
		public int exchangeNum;//交换次数
		public bool Exchange_Ready=false;

		#region 细节用参数 默认是0.5s这里的参数是基于0.5s的参数数值
		/// <summary>
		/// These values agree with each other: slidegcoef equals slideVmax / slideTmax (30 / 0.5 =
		/// 60), and slideSmax equals slideVmax * slideTmax / 2 (30 * 0.5 / 2 = 7.5). Changing one
		/// value alone breaks that agreement.
		/// </summary>
		private float slidegcoef = 60;
		private float slidebackV = 5;
		private float slideVmax = 30;
		private float slideTmax = 0.5f;
		private float slideSmax = 7.5f;
		private float time_sound = 10;
		#endregion
		/// <summary>
		/// Fixed at 10 by 10 whatever columns and rows the level file sets.
		/// </summary>
		private MarmaladePieceType[,] marArr = new MarmaladePieceType[10, 10];//此二位数组用来判断果酱被消除的种类,1代表消除上下面，2代表消除左右，0什么都没消除，-1只消除了一个方向没消除另一个方向，3果酱被周围的消除
		private int bomb_x;
		private int bomb_y;
		private GameObject Camera_shake;//震动的camera
		/// <summary>
		/// Also fixed at 10 by 10, independent of the parsed board size.
		/// </summary>
		private GameObject[,] wormObj = new GameObject[10,10];//虫子Piece存放

		public List<GameObject> _downArr = new List<GameObject>();//打怪时构成的环预制体存放
		public List<GameObject> TunnelArr = new List<GameObject>();//打怪时构成的hole预制体存放
		#region 特效的各种预制体，为不让脚本加载影响代码效率
		public GameObject DownPrefabs2;//打怪时构成的环的特效
		public GameObject UpTunnel2;//hexapodPiece怪的特效1
		public GameObject DownTunnel2;//hexapodPiece怪的特效2
		public GameObject colorEffect2;
		public GameObject lightingEffect;
		public GameObject BombCandyEffect2;
		public GameObject XorYEffect2;
		public GameObject ScoreLabel2;
		public GameObject EnlargeBoard2;
		public GameObject Godlike2;
		public GameObject Perfect2;
		public GameObject Great2;
		public GameObject Good2;
		public GameObject coinPanel2;
		public GameObject Aperture2;
		public GameObject addMoveButton2;
		public GameObject ShowTime2;
		public GameObject jiese2;
		public GameObject Brush_spr2;
		public GameObject Light_frame2;
		public GameObject BombSprite2;
		public GameObject FX_Comic_Explosion_2_Medium_KABOOM2;
		public GameObject Destroy_Pieces_xin2;
		public GameObject timeline2;
		public GameObject addTimeLabel2;
		public GameObject destroyBottled2;
		public GameObject destroyBottled3;
		public GameObject MoveOverPanel2;
		#endregion

		private bool hasDelLife=false;
		
		#region Start, Awake, etc
		
		
		/// <summary>
		/// Reads the level file for boardNumber and dispatches on each child element of the datas
		/// root: map, level, candy and movefrom; any other element name is skipped. Grid attributes
		/// are semicolon lists laid out row by row with the column index moving fastest, so with 3
		/// columns the entries fill [0,0], [1,0], [2,0], then [0,1]. The candy and movefrom grids
		/// are sized from columns and rows, so the map node must come before them in the file.
		/// </summary>
		void parsexml()
		{
				int i, j, z;
				
				string sMap = string.Empty;
				string[] sArrStr;
				
				//load the xml
				//
				//change the file name you want to load
				TextAsset textAsset = (TextAsset)Resources.Load(STR_DataBoard + boardNumber.ToString());

				if (textAsset == null)
				{
						Debug.LogError(STR_FailedToLoadTheBoardFile);
				}
				
				StringReader stringReader = new StringReader(textAsset.text);
				
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, external references in the document are not fetched while
				// loading.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(stringReader);
				
				// Selects the root element by name; if the root is not called datas, nothing is
				// parsed and every field keeps its earlier value.
				XmlNode nodeDocElemt = xmlDoc.SelectSingleNode("datas");
		  
		  		if(nodeDocElemt != null)
				{
					XmlNodeList childNodes = nodeDocElemt.ChildNodes;
					
					foreach (XmlNode xn in childNodes)
					{
							// Each child of datas must be an element; an XML comment node there
							// would make this cast throw InvalidCastException.
							XmlElement xe = (XmlElement)xn;
							switch (xe.Name)
							{
									case "map":
											// Every later grid in this file uses these two values
											// for its size and its row wrap.
											columns = int.Parse(xe.GetAttribute("col"));
											rows = int.Parse(xe.GetAttribute("row"));
											gdesc = new int[columns,rows];
											
											sMap = xe.GetAttribute("data");
											// RemoveEmptyEntries means a trailing or doubled ';'
											// adds no cell, so "1;0;2;" yields three values.
											sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											i = 0;
											j = 0;
											foreach (string strX in sArrStr)
											{
													// i counts columns and wraps into the next row j; a
													// list with more than columns times rows entries
													// would index past the last row.
													gdesc[i,j] = int.Parse(strX);
													i++;
													if (i >= columns)
													{
															i = 0;
															j++;
													}
											}
											
											//param field
											mapParam = new int[columns,rows];
											// The param list uses the same row-by-row layout as
											// data, one integer per cell.
											sMap = xe.GetAttribute("param");
											sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											i = 0;
											j = 0;
											foreach (string strX in sArrStr)
											{
													mapParam[i,j] = int.Parse(strX);
													i++;
													if (i >= columns)
													{
															i = 0;
															j++;
													}
											}
											break;
											
									//关卡属性
									case "level":
											//玩法
											levelStyle = (LevelType)int.Parse(xe.GetAttribute("type"));
											//给出步数
											MoveNum = int.Parse(xe.GetAttribute("maxmovestep"));
											//目标分数
											string targetScoreStr = xe.GetAttribute("targetscore");
											// Needs at least three entries, e.g. "1000;2000;3000"
											// fills targetScore[0..2] with 1000, 2000 and 3000.
											sArrStr = targetScoreStr.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											targetScore[0] = int.Parse(sArrStr[0]);
											targetScore[1] = int.Parse(sArrStr[1]);
											targetScore[2] = int.Parse(sArrStr[2]);
											
											//消除目标
											string targetScoreArrStr = xe.GetAttribute("collect");
											// The first entry is a count, followed by that many
											// values: "2;15;8" gives Hexapod_one 15 and
											// Hexapod_two 8. The buffer holds 10 values, and with
											// a count of 0 both stay 0.
											sArrStr = targetScoreArrStr.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											// A count larger than the number of values that follow
											// makes sArrStr[index+1] run past the split array.
											int targetScoreArrLen = int.Parse(sArrStr[0]);
											int[] targetScoreArr = new int[10];
											for (int index = 0; index < targetScoreArrLen; index++)
											{
													targetScoreArr[index] = int.Parse(sArrStr[index+1]);
											}
											Hexapod_one=targetScoreArr[0];
											Hexapod_two=targetScoreArr[1];
											
											//给出时间
											levelTime = float.Parse(xe.GetAttribute("time"));
											break;
											
									case "candy":
											// maxtype becomes maxPieces directly.
											maxPieces = int.Parse(xe.GetAttribute("maxtype"));
											
											//SPECIALTYPE
											//是否有藤蔓特殊元素
											string specialTypeStr = xe.GetAttribute("specialtype");
											sArrStr = specialTypeStr.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											// The leading number only gates the scan: when it is
											// positive, every remaining token is checked, not just
											// that many. "8" turns on ExVines, "9" turns on
											// ExBombPieces, and any other token is ignored. For
											// example, "2;8;9" sets both flags.
											int pieceNum = int.Parse(sArrStr[0]);
											if (pieceNum>0)
											{
													for (int index = 1; index<sArrStr.Length;index++)
													{
															switch (sArrStr[index])
															{
																	case "8":
																			ExVines = true;
																			break;
																	case "9":
																			ExBombPieces = true;
																			break;
															}
													}
											}
											
											//TYPE
											candyType = new int[columns,rows];
											// Replaces the fixed placeholder candyType with a grid
											// of the parsed size before filling it.
											sMap = xe.GetAttribute("data");
											sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											i = 0;
											j = 0;
											foreach (string strX in sArrStr)
											{
													candyType[i,j] = int.Parse(strX);
													i++;
													if (i >= columns)
													{
															i = 0;
															j++;
													}
											}
											
											//PARAM
											candyParam = new int[columns,rows];
											// Same layout as the candy data list, one integer per
											// cell.
											sMap = xe.GetAttribute("param");
											sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
						
											i = 0;
											j = 0;
											foreach (string strX in sArrStr)
											{
													candyParam[i,j] = int.Parse(strX);
													i++;
													if (i >= columns)
													{
															i = 0;
															j++;
													}
											}
											break;
											
									case "movefrom":
											// Each cell token is three comma-separated integers,
											// type, x and y, so "1,2,0" stores type 1, x 2 and y 0
											// for that cell.
											movefrom = new SlideType[columns,rows];
											sMap = xe.GetAttribute("data");
											sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
											
											i = 0;
											j = 0;
											foreach (string strX in sArrStr)
											{
													string[] tempStr = strX.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
													movefrom[i,j].type = int.Parse(tempStr[0]);
													movefrom[i,j].x = int.Parse(tempStr[1]);
													movefrom[i,j].y = int.Parse(tempStr[2]);
													i++;
													if (i >= columns)
													{
															i = 0;
															j++;
													}
											}
											
											//虫子路线地图
											sMap = xe.GetAttribute("param");
											// GetAttribute returns an empty string when the
											// attribute is absent, so levels without worm routes
											// skip this block. Routes are separated by '?', steps
											// by ';', and each step is "value,x,y". For example,
											// "1,0,0;2,0,1?3,4,4" gives two routes: the first with
											// cells (0,0) and (0,1), the second with (4,4).
											if (sMap!=string.Empty)
											{
													
													wormList=new List<List<int[]>>();
													wormParam = new int[columns,rows];
													
													string[] sArrStr_1;
													
													sArrStr=sMap.Split(new char[]{'?'},StringSplitOptions.RemoveEmptyEntries);
													foreach (string tempStr in sArrStr)
													{
  															List<int[]> tmpList=new List<int[]>();
															sArrStr_1=tempStr.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
															foreach (string strX in sArrStr_1)
															{
																	string[] tempStr_1 = strX.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
																	
																	z=int.Parse(tempStr_1[0]);
																	i = int.Parse(tempStr_1[1]);
																	j = int.Parse(tempStr_1[2]);
															
																	int[] intTemp={i,j};
																	// If two steps name the same cell, the later one's
																	// value wins in wormParam, while both stay in their
																	// route lists.
																	wormParam[i,j]=z;
																	tmpList.Add(intTemp);
															}
															wormList.Add(tmpList);
													}
											}
											break;
							}
					}
				}
				// Drops the local references to the asset and reader once parsing is done.
				textAsset = null;
				stringReader = null;
		}
		
		/// <summary>
		/// Loads the bundled Data/level_openWenhao resource and copies its semicolon list into
		/// openWenhao_arr in order. It returns early, leaving the array untouched, when the asset
		/// is missing. writeXML saves to persistentDataPath, not to this resource.
		/// </summary>
		private void parsexml2()
		{
				int i;
				
				string sMap = string.Empty;
				string[] sArrStr;
				
				//load the xml
				//
				//change the file name you want to load
				TextAsset textAsset = (TextAsset)Resources.Load("Data/level_openWenhao");
				
				if (textAsset == null)
				{
						Debug.LogError(STR_FailedToLoadTheBoardFile);
						return;
				}
				
				StringReader stringReader = new StringReader(textAsset.text);
				
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(stringReader);
				
				XmlNode nodeDocElemt = xmlDoc.SelectSingleNode("datas");
				
				if(nodeDocElemt != null)
				{
						XmlNodeList childNodes = nodeDocElemt.ChildNodes;
						
						foreach (XmlNode xn in childNodes)
						{
								XmlElement xe = (XmlElement)xn;
								switch (xe.Name)
								{
										case "level_openWenhao":
												sMap = xe.GetAttribute("data");
												sArrStr = sMap.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
												
												// Starts at -1 so the increment before each store
												// makes the first index 0.
												int ii=-1;
												foreach (string strX in sArrStr)
												{
														ii++;
														openWenhao_arr[ii] = int.Parse(strX);
												}
												break;
								}
						}
				}
				textAsset = null;
				stringReader = null;
		}

		/// <summary>
		/// Builds a document with the same datas root and level_openWenhao element that parsexml2
		/// reads. It writes one entry per level up to myglobal.maxLevel and forces the current
		/// level's entry to 1. For example, with maxLevel 3, loadBoardNum 2 and stored values
		/// {0,0,0}, the data attribute is "0;1;0;". Saving replaces any existing file at that path.
		/// </summary>
		public void writeXML()
		{
				int i;
				
				string sMap = string.Empty;
				
				XmlDocument doc = new XmlDocument();
				XmlNode node = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
				doc.AppendChild(node);
				XmlElement root = doc.CreateElement("datas");
				doc.AppendChild(root);
				XmlElement level = null;
				
				level = doc.CreateElement ("level_openWenhao");
				sMap = string.Empty;
				for (i=0; i < myglobal.maxLevel; i++)
				{
						// Level numbers start at 1, so loadBoardNum - 1 is the current level's
						// array index.
						if(i!=myglobal.loadBoardNum-1)
								sMap+=openWenhao_arr[i]+";";
						else
								sMap+="1;";
				}
				level.SetAttribute("data", sMap);
				root.AppendChild(level);
				doc.Save (Application.persistentDataPath+"//level_openWenhao.txt");
		}
		
		
		/// <summary>
		/// Hooks the tool-refresh handler to the CONST_GAMEPOWER message and caches the MainPanel
		/// transform. GameObject.Find returns null for a missing or inactive object, so .transform
		/// would then throw. The frame rate is capped at 30.
		/// </summary>
		void Awake()
		{
				
				//设置监听
				MsgDispatch.AddListener ((int)CONST_EVENT.CONST_GAMEPOWER, RefreshToolsNum);
			MainPanel=GameObject.Find("MainPanel").transform;

			Application.targetFrameRate = 30;//手机的帧数限制在30

		}
		
		void OnDestroy()
		{
				MsgDispatch.RemoveListener ((int)CONST_EVENT.CONST_GAMEPOWER, RefreshToolsNum);
		}
		
		/// <summary>
		/// The message argument is ignored; every CONST_GAMEPOWER message simply reruns StartTool.
		/// </summary>
		void RefreshToolsNum(object param)
		{
				StartTool ();
		}




		/// <summary>
		/// The order of steps matters here. A duplicate Board removes only its own component and
		/// returns before touching the score or the instance. Score, timers and pause flags are
		/// reset and instance is set before StartBoard runs. StartTool, the background and the
		/// music come after the board is built.
		/// </summary>
		void Start ()
		{

				// Converts the screen width to a 1280-wide reference and divides it by the height;
				// an 800x1280 screen gives 800 / 800 * 1280 / 1280 = 1.
				float XorYEffect2Width = Screen.width / 800f * 1280f;//2dtoolkic宽度转换
				XorYEffect2UIFactor=XorYEffect2Width/Screen.height; 
				slideDownFlag=0;
				boardNumber = myglobal.loadBoardNum;
				zPiecePosition=-0.05f;

				// The lines above still run on a duplicate, but nothing after this check does.
				if(instance != null && instance != this)
				{
						Destroy (this);
						return;
				}
				scoreLabelText=ScoreLabel.GetComponent<UILabel>();
				ScoreLabelShake=ScoreLabel.GetComponent<LabelShake>();

				// Adding the negative of the current total brings the score back to zero.
				ScoresManager.AddPoints(-ScoresManager.CurrentPoints);

				CleanSlate = false;
				TimeOut = false;
				gameTimer = 0;
		
				instance = this;
				timeStop = false;
				GamePaused = false;
				
				//GENERATE THE BOARD

				if (myglobal.loadBoardNum == 1)
				{
						//显示界面上的数据
						body1 = (GameObject)Instantiate(Resources.Load("body1"));
						// Only level 1 gets this extra panel, parented under dataPanel at a fixed
						// local position and scale.
						body1.transform.parent=GameObject.Find("dataPanel").transform;
						body1.transform.localPosition=new Vector3(20f,-47.6f,-13.05f);
						body1.transform.localScale=new Vector3(2.28f,2.62f,1);
				}
			
				StartBoard ();

				// Caches the slider so later updates skip GetComponent; it stays null when no
				// ProgressBar is assigned.
				if (ProgressBar != null) 
				{
						ProgressBarText = ProgressBar.GetComponent<UISlider>();
				}

				if(MoveNumLabel!=null)
				{
						MoveNumLabelText=MoveNumLabel.GetComponent<UILabel>();
				}

				StartTool();
				//背景选择
				init_Bg();
				// GameObject.Find cannot see inactive objects, so both music objects must be
				// active when Start runs. Even levels play sound_Gamebg and odd levels play
				// sound_Gamebg2, and the unused one is deactivated.
				GameObject sound_du=GameObject.Find("sound_Gamebg2");
				GameObject sound=GameObject.Find("sound_Gamebg");
				if(myglobal.loadBoardNum%2==0){
						sound_du.SetActive(false);
						sound.GetComponent<AudioSource>().Play();
				}else{
						sound.SetActive(false);
						sound_du.GetComponent<AudioSource>().Play();
				}

				// Reaching level 100 stores the open_wenhao flag as 1 in PlayerPrefs.
				if (myglobal.loadBoardNum == 100) 
				{
						PlayerPrefs.SetInt("open_wenhao",1);//解锁问号
				}
		}
		/// <summary>
		/// Loads the atlas bg/&lt;name&gt; and uses the sprite of the same name on tmp_bg, at a
		/// fixed scale.
		/// </summary>
		private void inti_Bg2(string str)
		{
				UIAtlas uia= Resources.Load("bg/"+str,typeof(UIAtlas)) as UIAtlas;
				GameObject tmp_bg=GameObject.Find("tmp_bg");
				tmp_bg.GetComponent<UISprite>().atlas =uia;
				tmp_bg.GetComponent<UISprite>().spriteName=str;
				tmp_bg.transform.localScale=new Vector3(23.5f,33.85f,1);
		}
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so each test is two level ranges. bg02 covers below 12
		/// and 111 to 120, bg03 covers 12 to 20 and 121 to 130, and so on through bg09 for 96 to
		/// 110 and anything above 195. Every integer falls into exactly one branch.
		/// </summary>
		private void init_Bg(){
				if(boardNumber<12 || boardNumber>110 && boardNumber<121)
				{
						inti_Bg2("bg02");
				}else if(boardNumber>11 && boardNumber<21 || boardNumber>120 && boardNumber<131)
				{
						inti_Bg2("bg03");
				}else if(boardNumber>20 && boardNumber<36 || boardNumber>130 && boardNumber<141)
				{
						inti_Bg2("bg04");
				}else if(boardNumber>35 && boardNumber<51 || boardNumber>140 && boardNumber<151)
				{
						inti_Bg2("bg05");
				}else if(boardNumber>50 && boardNumber<66 || boardNumber>150 && boardNumber<166)
				{
						inti_Bg2("bg06");
				}else if(boardNumber>65 && boardNumber<81 || boardNumber>165 && boardNumber<181)
				{
						inti_Bg2("bg07");
				}else if(boardNumber>80 && boardNumber<96 || boardNumber>180 && boardNumber<196)
				{
						inti_Bg2("bg08");
				}else if(boardNumber>95 && boardNumber<111 || boardNumber>195)
				{
						inti_Bg2("bg09");
				}
				// Started by name on this behaviour after the background is set, so it can also be
				// stopped by name.
				StartCoroutine("showData");
		}
		
		#endregion
		
		#region INSTANCE OF BOARD CLASS
		// this is for communication between the scripts
		public static Board Instance
		{
				// Returns the static instance that Start assigns; it is null until the first
				// Board's Start has run, and a duplicate Board never replaces it.
				get 
				{
						return instance;
				}			
		}
		#endregion
		
}
