/*
 * Handles one bomb-tool hit on a cell, loads the effect prefabs the board spawns, and holds the
 * shared static board state. _BombTool scores the cell first. It then passes the cell to the
 * special-type, score and cell-description checks, and last raises the flags the rest of the class
 * watches. The static arrays are 10 by 10 and indexed [column, row], so rows and columns must stay
 * at 10 or below.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Board : MonoBehaviour
{
	public void _BombTool (int _x, int _y)
	{
		// Example: a plain piece on an Ice tile scores 20 + PointIce, while a BombPiece on a
		// normal tile scores only PointChange.
		int thepoint = 0;

		//先加分
		if (PlayingPieces [_x, _y].Type == PieceColour.BombPiece) {
			thepoint += PointChange;
		} else {
			thepoint += 20;
		}

		if (grid [_x, _y].Type == TileType.Ice || grid [_x, _y].Type == TileType.Ice2 || grid [_x, _y].Type == TileType.Stone) {
			thepoint += PointIce;
		}

		ScoresManager.AddPoints (thepoint);
		effect_showScore (_x, _y, thepoint);

		//判断是否排除特殊类型道具
		bool specialValue = false;
		// The special type is read before check_SpclType and checkScore run, so the later
		// checkgdesc choice uses the piece as it was when the bomb landed.
		if (PlayingPieces [_x, _y].pieceScript.spcl_type != spclType.none) {
			specialValue = true;
		}
		check_SpclType (_x, _y);
		checkScore (_x, _y, true, true, false);

		if (!specialValue) {
			checkgdesc (_x, _y, false);
		}

		// These flags are raised only after every per-cell pass has run for this bomb.
		slideDownFlag += 1;
		clear_Bool = true;
		CanSetclear_Bool = true;

		gameController1._returnBar ();
	}

	/// <summary>
	/// Inits the Resource .
	/// </summary>
	private void InitResource ()
	{
		// Each path is relative to a Resources folder, and king/jiese sits in a subfolder.
		// Resources.Load returns null for a missing asset, so a wrong name leaves that field null
		// here. This must run before any of these prefabs is instantiated.
		DownPrefabs2 = (GameObject)Resources.Load ("DownPrefabs");
		UpTunnel2 = (GameObject)Resources.Load ("UpTunnel");
		DownTunnel2 = (GameObject)Resources.Load ("DownTunnel");
		colorEffect2 = (GameObject)Resources.Load ("colorEffect");
		XorYEffect2 = (GameObject)Resources.Load ("XorYEffect");
		ScoreLabel2 = (GameObject)Resources.Load ("ScoreLabel");
		EnlargeBoard2 = (GameObject)Resources.Load ("EnlargeBoard");
		Godlike2 = (GameObject)Resources.Load ("Godlike");
		Perfect2 = (GameObject)Resources.Load ("Perfect");
		Great2 = (GameObject)Resources.Load ("Great");
		Good2 = (GameObject)Resources.Load ("Good");
		coinPanel2 = (GameObject)Resources.Load ("coinPanel");
		Aperture2 = (GameObject)Resources.Load ("Aperture");
		addMoveButton2 = (GameObject)Resources.Load ("addMoveButton");
		ShowTime2 = (GameObject)Resources.Load ("ShowTime");
		jiese2 = (GameObject)Resources.Load ("king/jiese");
		Brush_spr2 = (GameObject)Resources.Load ("Brush_spr");
		Light_frame2 = (GameObject)Resources.Load ("Light_frame");
		BombSprite2 = (GameObject)Resources.Load ("BombSprite");
		FX_Comic_Explosion_2_Medium_KABOOM2 = (GameObject)Resources.Load ("FX Comic Explosion 2 Medium KABOOM");
		Destroy_Pieces_xin2 = (GameObject)Resources.Load ("Destroy_Pieces_xin");
		timeline2 = (GameObject)Resources.Load ("timeline");
		addTimeLabel2 = (GameObject)Resources.Load ("addTimeLabel");
		destroyBottled2 = (GameObject)Resources.Load ("Bottle");
		destroyBottled3 = (GameObject)Resources.Load ("Bottled_sui");
	}

	//---------------------------------------------------------------//
	public static int rows = 5;
	/// <summary>
	/// rows and columns bound every board scan, and GridPositions.Init must run again after they
	/// change because it sizes its table from them.
	/// </summary>
	public static int columns = 8;
	public static int addHexapodRound = 0;//保存蜈蚣长度
	private static List<GridPoint> _Lgp = new List<GridPoint> ();

	/// <summary>
	/// halfStep is the per-axis hit tolerance in GridPositions.GetGridPosition.
	/// </summary>
	internal static float step = 0f;
	internal static float halfStep = 0f;
	private static Vector3 startPosition = new Vector3 (0f, 0f, 0f);

	internal static PlayingPiece[,] PlayingPieces = new PlayingPiece[10, 10];

	internal static BoardTile[,] grid = new BoardTile[10, 10];

	/// <summary>
	/// A value of -1 marks a cell that GridPositions.GetGridPosition never returns for a touch.
	/// </summary>
	internal static int[,] gdesc = new int[10, 10];

	private static int[,] intGrid = new int[10, 10];
	internal static bool CleanSlate = false;
	internal static bool TimeOut = false;
	internal static bool GamePaused = false;
	public static Vector3 generalScale = new Vector3 (1f, 1f, 1f);
	public static Vector3 candyScale = new Vector3 (1f, 1f, 1f);
	public static GridPoint ActivePiece;
	public static bool PlayerCanMove = true;

	public void dellife ()
	{
		// hasDelLife lets the life deduction happen at most once until that flag is cleared again.
		if (!hasDelLife) {
			hasDelLife = true;
			lifeCtrl.dellife (true);
		}
	}

	private static Board instance = null;

	internal static bool tap = false;
	internal static Vector2 tapPosition = Vector2.zero;

	internal static int Bomb_num = 0;
	internal static bool BombOpen = false;
	internal static int MoveNum = 0;

	internal static int Brush_num = 0;
	internal static int Exchange_num = 0;

	private static SlideType[,] movefrom = new SlideType[10, 10];

	private struct ColorEffectParam
	{
		public GameObject go1;
		public GameObject go2;
		public int[] arr;
	}

	private struct MarmaladePieceType
	{
		public GameObject marPiece;
		public PieceColour _pieceColor;
		public TileType _tileType;
		public spclType _spclType;
		public spclSta _spclSta;
	}

	public static List<List <int[]>> wormList = new List<List <int[]>>();//二重绳子链表

	public static int[] targetScore = new int[3];

	public static  bool clear_Bool = false;//用于检测C#中相关逻辑关联检查是否完成

	public static  bool count_bool = true;//用于统计去重复计数检查用

	private static List<scorePoint> scoreList = new List<scorePoint> ();//用于扫描分值输出临时记录

}

/// <summary>
/// Collects the cells of one scored group without duplicates, along with its score, its count and
/// the extreme cells on each axis.
/// </summary>
public	class scorePoint
{
	public List<GridPoint> lgp;
	public GridPoint gp;
	public GridPoint crossgp;//交叉点
	public int xNum;
	public int yNum;
	public int scoreType;//分值类型 1~21，横向，纵向从1开始到21类型
	public int score;//分值
	public int count;//次数
	public GridPoint gpminx;
	public GridPoint gpminy;
	public GridPoint gpmaxx;
	public GridPoint gpmaxy;

	public scorePoint ()
	{
		lgp = new List<GridPoint> ();
		gp = new GridPoint ();
		// The x minimum starts at 1000 and the x maximum at 0, so the first countNum call replaces
		// both; y works the same way.
		gpminx.x = 1000;
		gpminy.y = 1000;
		gpmaxx.x = 0;
		gpmaxy.y = 0;

		gp.x = -1;
		gp.y = -1;
		crossgp.x = -1;
		crossgp.y = -1;
		xNum = 0;
		yNum = 0;
		scoreType = 0;
		score = 0;
		count = 0;

	}

	//重置
	public void reset ()
	{
		// reset puts crossgp and the four extreme points back as the constructor sets them, so the
		// next group's countNum calls start a new span.
		lgp.Clear ();
		gpminx.x = 1000;
		gpminy.y = 1000;
		gpmaxx.x = 0;
		gpmaxy.y = 0;
		gp.x = -1;
		gp.y = -1;
		crossgp.x = -1;
		crossgp.y = -1;
		xNum = 0;
		yNum = 0;
		scoreType = 0;
		score = 0;
		count = 0;
	}

	//add_分值
	public void addscore (int addscore)
	{
		score += addscore;
	}

	//add_次数
	public void addcount (int addcount)
	{
		count += addcount;
	}

	public void addpoint (int x, int y)
	{
		GridPoint gptemp = new GridPoint ();
		gptemp.x = x;
		gptemp.y = y;
		// Contains compares through GridPoint.Equals, which matches on coordinates, so adding
		// (3,4) twice keeps one entry.
		if (lgp.Contains (gptemp)) {
			return;
		}
		lgp.Add (gptemp);
	}

	public	void clear ()
	{
		lgp.Clear ();
	}

	//设置交叉点
	public void setcrossgp (int x, int y)
	{
		crossgp.x = x;
		crossgp.y = y;
	}

	public void countNum (int x, int y)
	{

		if (x < gpminx.x) {
			gpminx.x = x;
			gpminx.y = y;
		}
		if (y < gpminy.y) {
			gpminy.x = x;
			gpminy.y = y;
		}
		if (x > gpmaxx.x) {
			gpmaxx.x = x;
			gpmaxx.y = y;
		}
		if (y > gpmaxy.y) {
			gpmaxy.x = x;
			gpmaxy.y = y;
		}
		// Example: countNum(3,4) then countNum(5,4) gives gpminx.x = 3 and gpmaxx.x = 5, so xNum =
		// 3 and yNum = 1.
		xNum = gpmaxx.x - gpminx.x + 1;
		yNum = gpmaxy.y - gpminy.y + 1;

	}




}//class scorePoint
