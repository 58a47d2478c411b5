/*
 * Drives the in-game UI for one level: it scales panels to the screen factor, shows the level's
 * task banner and hides it to start play, and opens and closes the item purchase panel. It also
 * builds the end-of-level result screen with star animations, saved progress in PlayerPrefs and an
 * online leaderboard. The leaderboard is message-based: Awake registers ParseMsg with MsgDispatch,
 * ShowOverPanel calls Request, and replies come back into ParseMsg. Star reveals are chained
 * through iTween oncomplete callbacks and Invoke by method-name strings, so renaming those private
 * methods silently breaks the chain. Update reads flags set by the public methods (Dark_bg_str,
 * DialoguePanel_out, timeAlert) to run fades and the tip timeout each frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using AFEngine;
using LitJson;
using UnityEngine;

/// <summary>
/// Many scene objects are reached with GameObject.Find by name (sound_kingBg, sound_win, MainPanel,
/// Bottom_Left, ToolPanel, threeSprite and others), so renaming them in the scene breaks the calls
/// that use them.
/// </summary>
public class UIControllerGame : MonoBehaviour {
	public Transform _dataPanel, _resultPanel, _PaiHangBang;
	public GameController1 gameController1;
	public GameObject result_Panel, NextButton, levelButton, ShowAdButton;
	public UISprite levelSprite;
	public GameObject over_Score;
	public Board board;
	public GameObject setPanel, setButton;
	public GameObject DialoguePanel;
	public GameObject Star_Gold, Star_Silver, Star_Copper;
	public GameObject Effect_Gold, Effect_Silver, Effect_Copper;
	public GameObject Effect_Gold_fire, Effect_Silver_fire, Effect_Copper_fire;
	public GameObject Effect_Gold_fire2, Effect_Silver_fire2, Effect_Copper_fire2;
	public GameObject ToolPanels, BombButton, BrushButton, EcChangeButton;
	public GameObject BarPanel,BarLabel,wormPanel, collectPanel, deletePanel, timePanel,timeLabel;
	public GameObject spPanel, spLabel, spSprite;
	public GameObject renwuButton;//任务背景按钮
	private int Score;
	private Hashtable args;
	private Vector3 destination;
	public int boardNumb;
	public GameObject LevelNumLabel;
	private UISprite Dark_bg_UISprite;
	public GameObject Dark_bg;
	/// <summary>
	/// Fade direction for Dark_bg, read by Update. "in" raises the alpha by 0.05 per frame until it
	/// reaches 1. "out" lowers it by 0.1 per frame and deactivates the object once it reaches 0.
	/// Any other value leaves the alpha unchanged.
	/// </summary>
	public  string Dark_bg_str = string.Empty;
	public GameObject ScorePanel;
	public GameObject buyBomb_Panel;
	/// <summary>
	/// X position computed in ShowSetPanel. Show_Buy and out_BoyBomb slide the purchase panel to
	/// this x, so ShowSetPanel must run first or the panel uses x 0.
	/// </summary>
	private float buyBomb_PanelPos;
	public GameObject buy_PanelLabel, buy_PanelSpr;
	public GameObject outBuyBomb_Panel, buyButtonLabel, BuyButton, UseAddMove, returnBuyButton, returnBuyLabel, returnBuyLabels,Buy_sum_Label, Buy_fruit_Sprite;
	public GameObject outPanel, backgame, Okout;
	/// <summary>
	/// Set by out_Dialogue. While it is true, Update fades DialoguePanel by 0.06 alpha per frame,
	/// then hides the panel and clears the flag.
	/// </summary>
	private bool DialoguePanel_out;
	private UIPanel DialoguePanel_UIPanel;
	private int best_Score, star_num;
	private LevelType levelStyle;
	/// <summary>
	/// Levels for which starOver opens DialoguePanel after the star animation instead of
	/// re-enabling the result buttons itself.
	/// </summary>
	int[] Dialogue_arr = new int[] { 10, 20, 35, 50, 65, 80, 95, 110}
	;
	/// <summary>
	/// Levels with custom task text. The position of a level in this array is used as an index into
	/// new_Element_list and new_spSprite, which parsexml fills in document order. The XML entries
	/// must therefore appear in the same order as these numbers.
	/// </summary>
	int[] new_Element = new int[] { 2, 6,11, 18, 21, 25, 51, 66, 81, 96, 112, 121, 131, 165, 181, 193}
	;
	List<string> new_Element_list = new List<string>();
	List<string> new_spSprite = new List<string>();
	string _spLabel = string.Empty;
	/// <summary>
	/// Guard that lets ShowOverPanel run its body only once. Nothing in this class clears it.
	/// </summary>
	public bool _isOverPanel;
	/// <summary>
	/// Count of ice cells still on the board at game over. It accumulates with += and is never
	/// zeroed, so a correct count relies on the _isOverPanel guard.
	/// </summary>
	private int _IceNum;
	/// <summary>
	/// Set when a custom-text level's sprite entry is the literal "null". renwuMove shows the task
	/// button for such levels only in that case.
	/// </summary>
	private bool null_renwu;


	public GameObject leaderBoardObj;

	public UISprite tipsBg;
	public UILabel tipsText;
	/// <summary>
	/// Seconds left before Update hides the tip. isPlayAlert marks that a tip is showing, so
	/// AlertHide runs once when the timer runs out.
	/// </summary>
	float timeAlert;
	bool isPlayAlert;

	/// <summary>
	/// Holds leaderboard rows past the first 50 until LoadNext instantiates them.
	/// </summary>
	struct rankData
	{
		public string name;
		public int rank;
		public int score;
	}

	List<rankData> rankList = new List<rankData>();

	public GameObject rankItem;
	public Transform rankPerant;

	void Awake(){//Awake比start更早
		// OnDestroy removes this listener using a delegate built from the same method and
		// instance.
		MsgDispatch.AddListener((int) ModuleID.Sever , new Action<object>(ParseMsg));
	}

	/// <summary>
	/// param is cast to SeverInfo.SeverData. A PASS_LEVEL reply with code 1 means the score upload
	/// succeeded, so a fresh rank list is requested. A LEVEL_RANK reply fills the grid. Other types
	/// and null replies do nothing.
	/// </summary>
	void ParseMsg(object param){
		if(param == null)
			return;

		SeverInfo.SeverData data =	(SeverInfo.SeverData)param;
		switch(data.type){
		case SeverInfo.MsgType.PASS_LEVEL:
			if( data.jd != null){
				JsonData jd = data.jd;
				if( (int)jd["code"] == 1)
				{
					myglobal.GLlogError("发送排行榜请求!!!");
					Request(SeverInfo.MsgType.LEVEL_RANK);
				}
			}
			break;
		case SeverInfo.MsgType.LEVEL_RANK:
			if( data.jd != null){
				SetRank(data.jd);
			}
			break;
		}

	}

	/// <summary>
	/// Instantiates the first 50 rows at once and stores the rest in rankList, which LoadNext
	/// builds one second later. For example, 120 entries give 50 rows now and 70 stored. rankList
	/// is cleared first, but rows already under rankPerant are not removed.
	/// </summary>
	void SetRank(JsonData data){
		if(data["data"] != null){
			int rankIndex = 0;
			if(rankList.Count > 0)
			{
				rankList.Clear();
			}

			foreach(JsonData item in data["data"]){
				int rank = (int)item["rank"];
				string name = (string)item["nickname"];
				// The score goes through ToString and int.Parse, so it is accepted whether the
				// server sends a JSON number or a numeric string.
				int score = int.Parse(item["score"].ToString());
				if(rankIndex < 50)
				{
					// Each row is parented under the grid with a zeroed position and unit scale,
					// and Reposition later lays it out.
					GameObject rankGO = Instantiate(rankItem) as GameObject;
					rankGO.transform.parent = rankPerant;
					rankGO.transform.localPosition = Vector3.zero;
					rankGO.transform.localScale = Vector3.one;
					rankGO.GetComponent<ItemHandler>().addItem(rank,name,score);
				}else{
					rankData rd = new rankData();
					rd.name = name;
					rd.rank = rank;
					rd.score = score;
					rankList.Add(rd);
				}
				rankIndex++;
			}
			rankPerant.GetComponent<UIGrid>().Reposition();
			// LoadNext runs one second after the first 50 rows are placed.
			Invoke("LoadNext",1);
		}
	}

	/// <summary>
	/// Builds the stored overflow rows in their stored order. It re-lays out the grid only when
	/// there were any.
	/// </summary>
	void LoadNext()
	{
		for(int i = 0 ; i < rankList.Count; i++)
		{
			GameObject rankGO = Instantiate(rankItem) as GameObject;
			rankGO.transform.parent = rankPerant;
			rankGO.transform.localPosition = Vector3.zero;
			rankGO.transform.localScale = Vector3.one;
			rankGO.GetComponent<ItemHandler>().addItem(rankList[i].rank,rankList[i].name,rankList[i].score);
		}

		if(rankList.Count > 0){
			rankPerant.GetComponent<UIGrid>().Reposition();
		}
	}
	void OnDestroy(){
		MsgDispatch.RemoveListener((int)ModuleID.Sever,new Action<object>(ParseMsg));
	}
	/// <summary>
	/// Scales the main panels by myglobal.mUIFactor. _dataPanel's position gets a small extra
	/// factor in three bands: for a factor of 0.85 the offset is 0.015, so the position is
	/// multiplied by 0.865. Factors of 1 or more, or below 0.7, get no offset. Also caches
	/// components that Update and the buy panel use.
	/// </summary>
	void Start () {
		_resultPanel.localScale = _resultPanel.localScale * myglobal.mUIFactor;
		_PaiHangBang.localScale = _PaiHangBang.localScale * myglobal.mUIFactor;
		setPanel.transform.localScale = setPanel.transform.localScale * myglobal.mUIFactor;
		ToolPanels.transform.localScale = ToolPanels.transform.localScale * myglobal.mUIFactor;
		buyBomb_Panel.transform.localScale = buyBomb_Panel.transform.localScale * myglobal.mUIFactor;

		float factorOffset = 0f;
		if (myglobal.mUIFactor < 1f && myglobal.mUIFactor >= 0.9f)
		{
			factorOffset = 0.01f;
		}
		else if (myglobal.mUIFactor < 0.9f && myglobal.mUIFactor >= 0.8f)
		{
			factorOffset = 0.015f;
		}
		else if (myglobal.mUIFactor < 0.8f && myglobal.mUIFactor >= 0.7f)
		{
			factorOffset = 0.025f;
		}
		_dataPanel.localPosition = _dataPanel.localPosition * (myglobal.mUIFactor + factorOffset);
		_dataPanel.localScale = _dataPanel.localScale * myglobal.mUIFactor;
		
		ScorePanel.transform.localPosition = ScorePanel.transform.localPosition * myglobal.mUIFactor;
		ScorePanel.transform.localScale = ScorePanel.transform.localScale * myglobal.mUIFactor;

		// Caches the label's initial text before Show_Buy overwrites it.
		cn_Bomb = buy_PanelLabel.GetComponent<UILabel>().text;
		Dark_bg_UISprite = Dark_bg.GetComponent<UISprite>();
		DialoguePanel_UIPanel = DialoguePanel.GetComponent<UIPanel>();
	}

	/// <summary>
	/// The boardNumber argument is overwritten with myglobal.loadBoardNum, so the caller's value is
	/// ignored. The order is: guard, pause the board, fade the music, lock the buttons, choose the
	/// loss or star branch, save progress, ask the server, fill the counters for the level type,
	/// then tween the panels in.
	/// </summary>
	public void ShowOverPanel (int boardNumber, int scores, bool iswin){
		boardNumber = myglobal.loadBoardNum;

		if (_isOverPanel) 
			return;
		if(PlayerPrefs.GetInt("open_wenhao")==1)
		board.writeXML();
		_isOverPanel = true;
		board.board_true ();
		Board.GamePaused = true;
		if (!gameController1.SetClick ) {
			gameController1.Set_Click();
		}
		// The add-move button exists only as a spawned clone, so it is found by its clone name and
		// may be absent.
		GameObject addmove =GameObject.Find("addMoveButton(Clone)");		
		if(addmove != null){
			GSTweenExtends.MoveTo(addmove,new object[]{"position",new Vector3(16.90507f,-656.7543f,0),"time",0.8f});
			GSExtends.SetActive(addmove.transform.Find("ring 24"),false);
		}
		levelStyle = Board.levelStyle;
		LevelNumLabel.GetComponent<UILabel> ().text = boardNumber.ToString ();
		GameObject gamebackground = GameObject.Find ("sound_Gamebg");
		GameObject gamebackground2 = GameObject.Find ("sound_Gamebg2");
		
		// Only one background track is faded: sound_Gamebg if present, otherwise sound_Gamebg2.
		if (gamebackground!=null) {
			iTween.AudioTo(gamebackground,iTween.Hash("volume",0f,"pitch",1,"time",0.5f,"EaseType",iTween.EaseType.easeOutCubic));
			gamebackground.GetComponent<sound_delay>().stop=true;
		} else if(gamebackground2!=null) {
			iTween.AudioTo(gamebackground2,iTween.Hash("volume",0f,"pitch",1,"time",0.5f,"EaseType",iTween.EaseType.easeOutCubic));
			gamebackground2.GetComponent<sound_delay>().stop=true;
		}
		
		GameObject gamebackgroundPlay = GameObject.Find("sound_kingBg");
		// sound_kingBg is expected to exist in the scene at this point.
		iTween.AudioTo(gamebackgroundPlay,iTween.Hash("volume",0f,"pitch",1,"time",1f,"EaseType",iTween.EaseType.easeOutCubic));
		
		button_set_false ();
		// Stars, saves and uploads use ScoresManager.CurrentPoints. The scores argument only fills
		// over_Score.
		Score = ScoresManager.CurrentPoints;
		this.destination = new Vector3(70, 70, 1);
		
		//这里两行是为了防止快速点击 让结算面板闪一下 现象
		this.NextButton.GetComponent<Collider>().enabled = false;
		this.levelButton.GetComponent<Collider>().enabled = false;
		
		gameController1.Win = iswin;
		
		if (myglobal.OpenAdmobNum==2){
			AdvertismentCtrl.SendMsgAdmob("show_admob");
		}
		
		// Loss path: removes a life, spawns HexLosePanel under MainPanel, plays the lose sound and
		// starts the Dark_bg fade-in. It returns before any star, unlock, best-score or server
		// step, so a loss never changes saved progress.
		if (!iswin) {
			board.dellife ();
			GameObject HexLosePanel_ =(GameObject)GameObject.Instantiate(Resources.Load("HexLosePanel"));
				HexLosePanel_.transform.parent = GameObject.Find("MainPanel").transform;
				HexLosePanel_.transform.localPosition = new Vector3(83f,-5976.182f,-10);
				HexLosePanel_.transform.localScale = new Vector3(1,1,1);
				GameObject soundLose =GameObject.Find("sound_lose");
				soundLose.GetComponent<AudioSource>().Play();
			
			this.Dark_bg_str = "in";
			Dark_bg.SetActive (true);
			return;
		} else if (Score	> Board.targetScore [2]) {
			GameObject soundWin =GameObject.Find("sound_win");
			soundWin.GetComponent<AudioSource>().Play();
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.8f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "Show_Star_two");
			args.Add("oncompletetarget", this.gameObject);
			// The 3-star chain is Copper, then Show_Star_two (Gold), then Show_Star_three
			// (Silver), then Show_Star_three1, then starOver. Each step is started by the previous
			// tween's oncomplete.
			iTween.ScaleTo(Star_Copper, args);
			Star_Copper.SetActive(true);
			Invoke("DelayEffect", 0.8f);
			
			// The maxLevel check further down sets NextButton either way, so that check decides
			// its final state.
			if (board.boardNumber != 20) {
				NextButton.SetActive (true);
			}
			
			// Stars are stored under "<level>_star" and only raised. A stored 3 stays 3 after a
			// 2-star replay.
			star_num = PlayerPrefs.GetInt (boardNumber.ToString () + "_star");
			if (star_num < 3) {
				PlayerPrefs.SetInt (boardNumber.ToString () + "_star", 3);
			}
		} else if (Score > Board.targetScore [1]) {
			GameObject soundWin =GameObject.Find("sound_win");
			soundWin.GetComponent<AudioSource>().Play();
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.8f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "Show_Star_one");
			args.Add("oncompletetarget", this.gameObject);
			iTween.ScaleTo(Star_Copper, args);
			Star_Copper.SetActive(true);
			Invoke("DelayEffect", 0.8f);
			
			if (board.boardNumber != 20) {
				NextButton.SetActive (true);
			}
			
			star_num = PlayerPrefs.GetInt (boardNumber.ToString () + "_star");
			if (star_num < 2) {
				PlayerPrefs.SetInt (boardNumber.ToString () + "_star", 2);
			}
		} else if (Score >= Board.targetScore [0]) {
			GameObject soundWin =GameObject.Find("sound_win");
			soundWin.GetComponent<AudioSource>().Play();
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.8f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "tmp_Show");
			args.Add("oncompletetarget", this.gameObject);
			iTween.ScaleTo(Star_Copper, args);
			Star_Copper.SetActive(true);
			Invoke("DelayEffect", 0.8f);
			
			if (board.boardNumber != 20) {
				NextButton.SetActive (true);
			}
			
			star_num = PlayerPrefs.GetInt (boardNumber.ToString () + "_star");
			if (star_num < 1) {
				PlayerPrefs.SetInt (boardNumber.ToString () + "_star", 1);
			}
		}
		
		// LevelOK is the highest unlocked level and only moves up. Clearing level 5 with LevelOK
		// at 5 sets it to 6, while replaying level 3 leaves it alone.
		if (boardNumber + 1 > PlayerPrefs.GetInt("LevelOK") && Score >= Board.targetScore [0]) {
			PlayerPrefs.SetInt("LevelOK", boardNumber+1);
		}
		// The best score is stored under the level number as the key. A new best is saved and
		// uploaded with PASS_LEVEL, and ParseMsg asks for the ranking once the upload reply
		// returns code 1. Otherwise the ranking is requested directly.
		best_Score = PlayerPrefs.GetInt(boardNumber.ToString());
		if (best_Score < ScoresManager.CurrentPoints) {
			PlayerPrefs.DeleteKey(boardNumber.ToString());
			PlayerPrefs.SetInt(boardNumber.ToString(), ScoresManager.CurrentPoints);

			Request(SeverInfo.MsgType.PASS_LEVEL);
		}else{
			Request(SeverInfo.MsgType.LEVEL_RANK);
		}
		
		// On the last level, the level button is centred horizontally and NextButton is hidden.
		if (boardNumber == myglobal.maxLevel) {
			levelButton.transform.localPosition = new Vector3(0f, levelButton.transform.localPosition.y, levelButton.transform.localPosition.z );
			this.NextButton.SetActive(false);
		} else {
			NextButton.SetActive (true);
		}
		result_Panel.SetActive(true);
		this.over_Score.GetComponent<UILabel>().text = scores.ToString();
		// These level types show neither extra counter on the result panel.
		if (levelStyle == LevelType.timepass || levelStyle == LevelType.number || levelStyle == LevelType.steppass || levelStyle == LevelType.moveOrder) {
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
			GameObject twoSprite = GameObject.Find("twoSprite");
			GameObject two_sp = GameObject.Find("two_sp");
			GameObject two_Label = GameObject.Find("two_Label");
			threeSprite.SetActive(false);
			three_sp.SetActive(false);
			three_Label.SetActive(false);
			twoSprite.SetActive(false);
			two_sp.SetActive(false);
			two_Label.SetActive(false);
		} else if (levelStyle == LevelType.deletepass || levelStyle == LevelType.occupationpass) {
			// Counts the ice cells left on the board so the label shows cleared over total. With
			// IceNum 20 and 5 cells left, it reads "15/20".
			for (int y=0; y<Board.rows; y++) {
				for (int x=0;x<Board.columns;x++) {
					if(Board.gdesc[x,y]==GemDesc.ICE || Board.gdesc[x,y]==GemDesc.ICE2 || Board.gdesc[x,y]==GemDesc.ICE3){
						_IceNum+=1;
					}
				}
			}
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
			GameObject twoSprite = GameObject.Find("twoSprite");
			GameObject two_sp = GameObject.Find("two_sp");
			GameObject two_Label = GameObject.Find("two_Label");
			threeSprite.SetActive(false);
			three_sp.SetActive(false);
			three_Label.SetActive(false);
			two_sp.GetComponent<UISprite>().spriteName="bing2";
			two_Label.GetComponent<UILabel>().text=(board.IceNum-_IceNum)+"/"+board.IceNum;
		} else{
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
				GameObject twoSprite = GameObject.Find("twoSprite");
				GameObject two_sp = GameObject.Find("two_sp");
			if (Board.levelStyle==LevelType.getworm) {
				two_sp.GetComponent<UISprite>().spriteName="langtou";
			}
			GameObject two_Label = GameObject.Find("two_Label");
			// hex_oneStr is a format string filled with the number collected (start count minus
			// remaining). The second counter is shown only when hexapod_two_start is non-zero.
			two_Label.GetComponent<UILabel>().text=string.Format(board.hex_oneStr,(board.hexapod_one_start-board.hexapod_oneNum));
			if (board.hexapod_two_start!=0) {
				three_Label.GetComponent<UILabel>().text=string.Format(board.hex_twoStr,(board.hexapod_two_start-board.hexapod_twoNum));
			}
			else{
				three_Label.SetActive(false);
				three_sp.SetActive(false);
				threeSprite.SetActive(false);
			}
		}
		
		move_ToolPanel ();
		move_ScorePanel ();
		GSTweenExtends.MoveTo(setPanel,new object[]{"position",new Vector3(-798f, -813, -1f),"time",0.8f,"EaseType",iTween.EaseType.linear});
		level_sprite ();
		GSTweenExtends.MoveTo(result_Panel,new object[]{"position",new Vector3(0,1512,0),"time",0.7f,"EaseType",iTween.EaseType.easeOutBack});
		
		
		// With AdButton 0 there are two result buttons at 0.7 scale, placed 90 units either side.
		// Otherwise the ad button also appears and all three use 0.5 scale. The pingPong tweens
		// pulse each button slightly above its base scale.
		if (myglobal.AdButton==0) {
			this.ShowAdButton.SetActive (false);
			this.NextButton.transform.localPosition = new Vector3 (90f, -50f, -1f);
			this.levelButton.transform.localPosition = new Vector3 (-90f, -50f, -1f);
			this.NextButton.transform.localScale = new Vector3 (0.7f, 0.7f);
			this.levelButton.transform.localScale = new Vector3 (0.7f, 0.7f);
			
			GSTweenExtends.ScaleTo(NextButton,new object[] { "scale", new Vector3 (0.72f, 0.75f, 0.73f),"time",1, "LoopType", "pingPong","EaseType",iTween.EaseType.easeInOutSine });
			GSTweenExtends.ScaleTo(levelButton, new object[]{"scale", new Vector3 (0.72f, 0.75f,0.73f),"time",1,"LoopType", "pingPong","EaseType",iTween.EaseType.easeInOutSine });
		} else {
			this.ShowAdButton.SetActive (true);
			this.NextButton.transform.localPosition = new Vector3 (117f, -50f, -1f);
			this.levelButton.transform.localPosition = new Vector3 (-118.9f, -50f, -1f);
			this.NextButton.transform.localScale = new Vector3 (0.5f, 0.5f);
			this.levelButton.transform.localScale = new Vector3 (0.5f, 0.5f);
			
			GSTweenExtends.ScaleTo (NextButton, new object[]{"scale", new Vector3 (0.52f, 0.55f,0.53f),"time",1,"LoopType", "pingPong","EaseType",iTween.EaseType.easeInOutSine });
			GSTweenExtends.ScaleTo(levelButton, new object[]{"scale", new Vector3 (0.52f, 0.55f,0.53f),"time",1,"LoopType", "pingPong","EaseType",iTween.EaseType.easeInOutSine });
			GSTweenExtends.ScaleTo(ShowAdButton,new object[]{"scale", new Vector3 (0.52f, 0.55f,0.53f),"time",1,"LoopType", "pingPong","EaseType",iTween.EaseType.easeInOutSine });
		}
	}	

	/// <summary>
	/// PASS_LEVEL sends the level and the current score. Any other type sends a LEVEL_RANK request
	/// with just the level. Replies arrive through ParseMsg.
	/// </summary>
	public void Request(SeverInfo.MsgType type){

		if(type == SeverInfo.MsgType.PASS_LEVEL){
			SeverInfo.MsgData data = new SeverInfo.MsgData();
			data.type = SeverInfo.MsgType.PASS_LEVEL;
			data.customs = myglobal.loadBoardNum;
			data.score = ScoresManager.CurrentPoints;
			
			MsgDispatch.SendMsg((int) ModuleID.UI , data , true);
		}else{
			SeverInfo.MsgData data = new SeverInfo.MsgData();
			data.type = SeverInfo.MsgType.LEVEL_RANK;
			data.customs = myglobal.loadBoardNum;
			MsgDispatch.SendMsg((int) ModuleID.UI , data , false);
		}
	
	}
	
	private void DelayEffect (){
		Effect_Copper.GetComponent<ParticleSystem> ().Play ();
	}
	
	/// <summary>
	/// Sums the saved best scores for levels 1 through LevelOK. With LevelOK 3 it reads keys "1",
	/// "2" and "3", and an unplayed level's missing key adds 0. It returns 0 when nothing is
	/// unlocked.
	/// </summary>
	private int countScore() {
		int LevelOK = PlayerPrefs.GetInt ("LevelOK");
		int sumScore = 0;
		if (LevelOK != 0) {
			for (int i = 1; i < LevelOK + 1; i++) {
				sumScore += PlayerPrefs.GetInt (i.ToString ());
			}
		}
		return sumScore;
	}
	
	public void move_ToolPanel () {
		GameObject ToolPanel = GameObject.Find ("ToolPanel");
		// The offset is added to ToolPanel's current position, so each call lifts it another 70
		// units plus the iPhone X offset.
		GSTweenExtends.MoveTo(ToolPanel,new object[]{"position", new Vector3(ToolPanel.transform.localPosition.x , ToolPanel.transform.localPosition.y + 70 + myglobal.GetIphoneXOffect(2), 3.8f),"time",0.2f,"EaseType", iTween.EaseType.linear});
		if (Board.levelStyle == LevelType.timepass ) {
			GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{"position", new Vector3(-128.6593f, 450f,0f),"time",0.3f,"EaseType", iTween.EaseType.linear});
		} else if (Board.levelStyle == LevelType.collectpass || Board.levelStyle == LevelType.getworm)
		{
			GSTweenExtends.MoveTo(board.TopBar,new object[]{"position", new Vector3(88.92109f, 450f,0f),"time",0.3f,"EaseType", iTween.EaseType.linear});
		} else {
			GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{"position", new Vector3(108.2922f, 450f, 0f),"time",0.3f,"EaseType", iTween.EaseType.linear});
		}
	}

	/// <summary>
	/// The anchor is switched off first so it does not override the position the tween moves the
	/// panel to.
	/// </summary>
	public void move_ScorePanel () {
		this.ScorePanel.GetComponent<UIAnchor>().enabled = false;
		GSTweenExtends.MoveTo(ScorePanel,new object[]{"position",new Vector3(800, -700.0f, -10.0f),"time",0.8f,"EaseType", iTween.EaseType.linear}); 
	}
	
	/// <summary>
	/// Picks the chapter title sprite by level range: 1–11 zi001, 12–20 zi002, 21–35 zi003, 36–50
	/// zi004, 51–65 zi005, 66–80 zi006, 81–95 zi007, and 96 and up zi008. For example, level 36
	/// gets zi004.
	/// </summary>
	void level_sprite () {
		int levelnum = myglobal.loadBoardNum;
		if (levelnum < 12) {
			levelSprite.spriteName = "zi001";
		} else if (levelnum > 11 && levelnum < 21) {
			levelSprite.spriteName = "zi002";
		} else if (levelnum > 20 && levelnum < 36) {
			levelSprite.spriteName = "zi003";
		} else if (levelnum > 35 && levelnum < 51) {
			levelSprite.spriteName = "zi004";
		} else if (levelnum > 50 && levelnum < 66) {
			levelSprite.spriteName = "zi005";
		} else if (levelnum > 65 && levelnum < 81) {
			levelSprite.spriteName = "zi006";
		} else if (levelnum > 80 && levelnum < 96) {
			levelSprite.spriteName = "zi007";
		} else if (levelnum > 95){
			levelSprite.spriteName = "zi008";
		}
		levelSprite.transform.localScale = new Vector3(136f, 33.6f, 1f);
		levelSprite.transform.localPosition = new Vector3(14f, 321f, -1f);
	}
	
	/// <summary>
	/// Settle scale each star tweens to after bouncing to destination (70).
	/// </summary>
	Vector3 _v3 = new Vector3 (94f, 94f, 1f);
	
	/// <summary>
	/// End of the 1-star chain: settles the copper star, calls starOver after 0.8 s and plays the
	/// one-star sparkles.
	/// </summary>
	private void tmp_Show() {
		Star_Copper.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Copper, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.02f, "EaseType", iTween.EaseType.linear));
		Invoke ("starOver", 0.8f);
		again_star ();
	}
	
	/// <summary>
	/// First step of the 2-star chain: settles copper, then bounces the gold star in, with
	/// Show_Star_one1 as the next step.
	/// </summary>
	private void Show_Star_one() {
		Star_Copper.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Copper, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.02f, "EaseType", iTween.EaseType.linear));
		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_one1");
		args.Add("oncompletetarget", this.gameObject);
		Star_Gold.SetActive(true);
		Effect_Gold.GetComponent<ParticleSystem> ().Play ();
		iTween.ScaleTo(Star_Gold, args);
	}
	
	/// <summary>
	/// End of the 2-star chain: settles gold, calls starOver after 0.8 s and plays the two-star
	/// sparkles.
	/// </summary>
	private void Show_Star_one1() {
		Star_Gold.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Gold, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.02f, "EaseType", iTween.EaseType.linear));
		Invoke ("starOver", 0.8f);
		again_star (2);
	}
	
	/// <summary>
	/// First step of the 3-star chain: settles copper, then bounces the gold star in, with
	/// Show_Star_three as the next step.
	/// </summary>
	private void Show_Star_two() {
		Star_Copper.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Copper, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.02f, "EaseType", iTween.EaseType.linear));
		Effect_Gold.GetComponent<ParticleSystem> ().Play ();
		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_three");
		args.Add("oncompletetarget", this.gameObject);
		Star_Gold.SetActive(true);
		iTween.ScaleTo(Star_Gold, args);
	}
	
	/// <summary>
	/// Settles gold and bounces the silver star in, with Show_Star_three1 finishing the chain.
	/// </summary>
	private void Show_Star_three() {
		Star_Gold.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Gold, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.01f, "EaseType", iTween.EaseType.linear));
		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_three1");
		args.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(Star_Silver, args);
		Star_Silver.SetActive(true);
		Effect_Silver.GetComponent<ParticleSystem> ().Play ();
	}
	
	private void Show_Star_three1() {
		Star_Silver.GetComponent<AudioSource>().Play ();
		iTween.ScaleTo (Star_Silver, iTween.Hash ("scale", _v3, "time", 0.3f, "delay", 0.01f, "EaseType", iTween.EaseType.linear));
		Invoke ("starOver", 0.8f);
		again_star (3);
	}
	
	/// <summary>
	/// Marks the effect as finished for LeaderBoardHelper. On dialogue levels the result buttons
	/// stay disabled until out_Dialogue enables them.
	/// </summary>
	private void starOver () {
		LeaderBoardHelper.finishEffect = true;
		if (Dialogue_arr.Contains (myglobal.loadBoardNum)) {
			_Dialogue ();
			return;
		}
		this.NextButton.GetComponent<Collider> ().enabled = true;
		this.levelButton.GetComponent<Collider> ().enabled = true;
	}
	
	private void _Dialogue () {
		DialoguePanel.SetActive (true);
	}

	/// <summary>
	/// Called when the dialogue is dismissed. It re-enables the result buttons and lets Update fade
	/// the panel out.
	/// </summary>
	public void out_Dialogue () {
		NextButton.GetComponent<Collider> ().enabled = true;
		levelButton.GetComponent<Collider> ().enabled = true;
		DialoguePanel_out = true;
	}
	
	/// <summary>
	/// UnityEngine.Random.Range with int arguments excludes the maximum, so each delay is a whole
	/// 0, 1 or 2 seconds. One star plays the zero and five sparkles. Two stars add one and three.
	/// Three stars add two and four.
	/// </summary>
	private void again_star (int stars = 1)
	{
		float t1 = UnityEngine.Random.Range (0, 3);
		float t2 = UnityEngine.Random.Range (0, 3);
		float t3 = UnityEngine.Random.Range (0, 3);
		float t4 = UnityEngine.Random.Range (0, 3);
		float t5 = UnityEngine.Random.Range (0, 3);
		float t6 = UnityEngine.Random.Range (0, 3);
		Invoke ("again_star_zero", t1);
		if (stars > 1) {
			Invoke ("again_star_one", t2);
			Invoke ("again_star_three", t4);
		}
		if (stars > 2) {
			Invoke ("again_star_two", t3);
			Invoke ("again_star_four", t5);
		}
		Invoke ("again_star_five", t6);
	}
	
	private void again_star_zero () {
		Star_Copper.GetComponent<AudioSource>().Play ();
		Effect_Copper_fire.GetComponent<ParticleSystem> ().Play ();
	}
	
	private void again_star_one () {
		Star_Gold.GetComponent<AudioSource>().Play ();
		Effect_Gold_fire.GetComponent<ParticleSystem> ().Play ();
	}
	
	private void again_star_two () {
		Star_Silver.GetComponent<AudioSource>().Play ();
		Effect_Silver_fire.GetComponent<ParticleSystem> ().Play ();
	}
	
	private void again_star_three () {
		Star_Silver.GetComponent<AudioSource>().Play ();
		Effect_Gold_fire2.GetComponent<ParticleSystem> ().Play ();
	}

	void again_star_four()
	{
		Star_Silver.GetComponent<AudioSource>().Play ();
		Effect_Silver_fire2.GetComponent<ParticleSystem> ().Play ();
	}
	
	void again_star_five()
	{
		Star_Silver.GetComponent<AudioSource>().Play ();
		Effect_Copper_fire2.GetComponent<ParticleSystem> ().Play ();
	}

	/// <summary>
	/// Moves setPanel under Bottom_Left and places the hidden purchase panel. The x offset is 150,
	/// or 168 when the original factor is above 1, or 186 when it is above 2. With Bottom_Left at x
	/// -400 and a factor of 1.5, the x is -400 + 168 × 1.5 = -148.
	/// </summary>
	public void ShowSetPanel () {
		GameObject Bottom_left = GameObject.Find("Bottom_Left");
		setPanel.transform.parent = Bottom_left.transform;
		GSTweenExtends.MoveTo (setPanel,new object[]{"position",new Vector3(0f, 0f, -1f),"time",1f});
		GSTweenExtends.ScaleTo (setButton,new object[]{"scale", new Vector3(4.6f, 4.6f, 5.0f), "time", 1.5f, "EaseType", iTween.EaseType.linear,"LoopType","pingPong" });

		float _x = Bottom_left.transform.localPosition.x;
		float x = 150;
		if (myglobal.mUIFactorOriginal > 1f) {
			x = 168;
		}
		if (myglobal.mUIFactorOriginal > 2f) {
			x = 186;
		}
		buyBomb_PanelPos = _x + x * myglobal.mUIFactorOriginal;
		// The purchase panel is parked at y 800. Show_Buy slides it to 48 and out_BoyBomb slides
		// it back.
		buyBomb_Panel.transform.localPosition = new Vector3 (buyBomb_PanelPos, 800, -300);
	}
	
	/// <summary>
	/// Fills the shared purchase panel for one item. The first lines reset the layout and the close
	/// handler because the "addMove2" case moves BuyButton and changes the close method. An unknown
	/// str leaves the previous item's text and sprite in place. Buy actions are bound by method
	/// name on GSUIClick.
	/// </summary>
	public void Show_Buy (string str) {
		button_set_false ();
		BuyButton.transform.localPosition = new Vector3 (100, -197.7566f, -70.2f);
		BuyButton.transform.localScale = new Vector3 (0.8464413f, 0.8464413f, 0.8464413f);
		returnBuyButton.transform.localScale = new Vector3 (0.8464413f, 0.8464413f, 0.8464413f);
		outBuyBomb_Panel.GetComponent<GSUIClick> ().MethodName = "outBombPanel";
		BuyButton.SetActive (true);
		BuyButton.GetComponent<Collider> ().enabled = true;
		UseAddMove.SetActive (false);
		returnBuyLabel.SetActive (false);
		returnBuyLabels.SetActive (false);
		returnBuyButton.SetActive (false);
		Buy_fruit_Sprite.SetActive (false);
		board.board_true ();
		BombButton.GetComponent<Collider> ().enabled = true;
		gameController1.buy_label.SetActive(false);
		gameController1.isStoreClick = false;
		buyBomb_Panel.GetComponent<AudioSource>().Play();
		GSTweenExtends.MoveTo(buyBomb_Panel,new object[]{"position", new Vector3(buyBomb_PanelPos, 48, -300),"time",0.8f,"EaseType",iTween.EaseType.easeOutBack});
		GSTweenExtends.ScaleTo (outBuyBomb_Panel,new object[]{ "scale", new Vector3 (0.67f, 0.73f, 2.15f), "time", 1.0f, "LoopType", "pingPong" ,"EaseType", iTween.EaseType.linear});
		UISprite sprite1 = buy_PanelSpr.GetComponent<UISprite>();
		switch (str) {
		case "Bomb":
			sprite1.spriteName = "SD020_zhadantang";
			buy_PanelLabel.GetComponent<UILabel> ().text = "爆炸球礼包";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "这里有3颗爆炸球，看看那颗球最碍事，扔过去炸掉它吧。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			buyButtonLabel.GetComponent<UILabel> ().text = "1000";
			BuyButton.GetComponent<GSUIClick> ().MethodName = "store_Bomb_buy";
			break;
		case "Brush":
			sprite1.spriteName = "SD008_saozi";
			buy_PanelLabel.GetComponent<UILabel> ().text = "彩色魔术刷";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "永久道具。一次购买，关关能用。它能让一个普通足球变成能炸翻整条街的条纹球，每关游戏限定使用1次。出奇制胜的法宝。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			buyButtonLabel.GetComponent<UILabel> ().text = "3000";
			BuyButton.GetComponent<GSUIClick> ().MethodName = "store_Brush_buy";
			break;
		case "Exchange":
			sprite1.spriteName = "SD016_jiaohuan";
			buy_PanelLabel.GetComponent<UILabel> ().text = "足球交换工具礼包";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "可以使用3次，让足球互换位置吧。也许能让你有些更好的创意。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			buyButtonLabel.GetComponent<UILabel> ().text = "2000";
			BuyButton.GetComponent<GSUIClick> ().MethodName = "store_Exchange_buy";
			break;
		case "addMove":
			sprite1.spriteName = "SD014_yidongbushu";
			buy_PanelLabel.GetComponent<UILabel> ().text = "太空步礼包";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "立刻增加5次移动步数。当移动步数不足时，使用它，增加你的移动次数来赢得挑战。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			buyButtonLabel.GetComponent<UILabel> ().text = "5000";
			BuyButton.GetComponent<GSUIClick> ().MethodName = "store_addMove_buy";
			break;
		case "addMove2":
			sprite1.spriteName = "SD014_yidongbushu";
			buy_PanelLabel.GetComponent<UILabel> ().text = "太空步礼包";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "立刻增加5次移动步数。当移动步数不足时，使用它，增加你的移动次数来赢得挑战。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			buyButtonLabel.GetComponent<UILabel> ().text = "5000";
			BuyButton.GetComponent<GSUIClick> ().MethodName = "store_addMove_buy";
			BuyButton.transform.localPosition = new Vector3 (198, -197.7566f, -70.2f);
			UseAddMove.SetActive (true);
			outBuyBomb_Panel.GetComponent<GSUIClick> ().MethodName = "outAddMove2";
			break;
		case "Brush_exp":
			sprite1.spriteName = "SD008_saozi";
			buy_PanelLabel.GetComponent<UILabel> ().text = "彩色魔术刷";
			buy_PanelLabel.GetComponent<UILabel> ().color = new Color (251f / 255f, 191f / 255f, 62f / 255f);
			Buy_sum_Label.GetComponent<UILabel> ().text = "彩色魔术刷每关游戏限定使用1次。";
			Buy_sum_Label.transform.localScale = new Vector3(23f, 23f,1f);
			// This case only informs, so the buy button is hidden.
			BuyButton.SetActive (false);
			break;
		}
		// The sprite is set to its native size and then reduced to 60 percent.
		sprite1.MakePixelPerfect ();
		sprite1.transform.localScale = new Vector3 (sprite1.transform.localScale.x * 0.6f,sprite1.transform.localScale.y * 0.6f,1f);
		
		GSTweenExtends.ScaleTo (returnBuyButton,new object[]{ "scale", new Vector3 (0.81f, 0.87f, 2.15f), "time", 1.0f, "LoopType", "pingPong","EaseType", iTween.EaseType.linear });
	}
	
	/// <summary>
	/// Closes the purchase panel: unlocks the buttons, stops the pulsing tweens and slides the
	/// panel back to y 800.
	/// </summary>
	public void out_BoyBomb () {
		button_set_true ();
		board.board_false ();
		Buy_fruit_Sprite.SetActive (false);
		iTween.Stop (BuyButton);
		iTween.Stop (returnBuyButton);
		BuyButton.GetComponent<Collider> ().enabled = true;
		outBuyBomb_Panel.GetComponent<Collider> ().enabled = true;
		GSTweenExtends.MoveTo(buyBomb_Panel,new object[]{"position", new Vector3(buyBomb_PanelPos, 800, -300), "time", 0.8f, "EaseType", iTween.EaseType.easeInBack });
	}
	
	/// <summary>
	/// Shows the level's task banner. Levels in new_Element take their text and sprite from the XML
	/// by array index. The number and time types format their label with targetScore[0]. Other
	/// types switch to their own panel. The banner's scale tween then calls renwuMove.
	/// </summary>
	public void showData () {
		levelStyle = Board.levelStyle;
		if (new_Element.Contains (myglobal.loadBoardNum)) {
			parsexml ();
			for (int i=0; i<new_Element.Length; i++) {
				if (new_Element [i] == myglobal.loadBoardNum) {
					BarLabel.SetActive (false);
					spPanel.SetActive (true);
					spLabel.SetActive (true);
					spSprite.SetActive (true);
					spLabel.GetComponent<UILabel> ().text = new_Element_list [i];
					spLabel.transform.localScale = new Vector3 (6.5f, 6.5f, 1);
					// The literal "null" in the XML means the level has no sprite, so the sprite
					// is hidden and the task button is allowed instead.
					if (new_spSprite [i] == "null") {
						spSprite.GetComponent<UISprite> ().enabled = false;
						null_renwu=true;
					} else {
						spSprite.GetComponent<UISprite> ().spriteName = new_spSprite [i];
						if (myglobal.loadBoardNum==66) {
							spSprite.transform.localScale=new Vector3(26f,17f,1);
						}
						else if(myglobal.loadBoardNum==11){
							spSprite.transform.localScale=new Vector3(22.5f,25f,1);
						}
					}
				}
			}
		} else if (levelStyle == LevelType.number) {
			string format = BarLabel.GetComponent<UILabel>().text;
			// The label's own text serves as the format string, with the target in its
			// placeholder.
			BarLabel.GetComponent<UILabel>().text = string.Format(format, Board.targetScore[0]);
		} else if (levelStyle == LevelType.collectpass) {
			BarLabel.SetActive (false);
			collectPanel.SetActive (true);
			if (board.Hexapod_two==0) {
				Hexapod_two.SetActive(false);
			}
		} else if (levelStyle == LevelType.deletepass) {
			BarLabel.SetActive (false);
			deletePanel.SetActive (true);
		} else if (levelStyle == LevelType.timepass) {
			BarLabel.SetActive (false);
			timePanel.SetActive (true);
			string format = timeLabel.GetComponent<UILabel> ().text;
			timeLabel.GetComponent<UILabel> ().text = string.Format (format, Board.targetScore [0]);
		} else if (levelStyle == LevelType.getworm) {
			BarLabel.SetActive (false);
			wormPanel.SetActive (true);
		}
		board.board_true ();
		button_set_false ();
		sound_in ();
		GSTweenExtends.ScaleTo(BarPanel,new object[]{"scale",new Vector3(0.1266807f, 0.1266807f, 0.1266807f),"time",0.2f,"EaseType",iTween.EaseType.linear,"oncomplete","renwuMove","oncompletetarget",this.gameObject});
	}
	
	/// <summary>
	/// Shows the swinging task button for ordinary levels, and for custom-text levels only when
	/// they have no sprite (shifted 1.29 left). It then sets BarShowOver.
	/// </summary>
	void renwuMove() {
		if (new_Element.Contains (myglobal.loadBoardNum)) {
			if(null_renwu){
				renwuButton.SetActive(true);
				renwuButton.transform.localPosition = new Vector3(renwuButton.transform.localPosition.x - 1.29f, renwuButton.transform.localPosition.y, renwuButton.transform.localPosition.z );
				GSTweenExtends.RotateTo(renwuButton,new object[]{"rotation",new Vector3(0f,0f,-25f),"time",0.9f,"LoopType", "pingPong","EaseType",iTween.EaseType.linear});
			}
		}else{
			renwuButton.SetActive(true);
			GSTweenExtends.RotateTo(renwuButton,new object[]{"rotation",new Vector3(0f,0f,-25f),"time",0.9f,"LoopType", "pingPong","EaseType",iTween.EaseType.linear});
		}
		barShowOver ();
	}
	
	/// <summary>
	/// Collapses the banner's height to almost zero, and the tween's oncomplete calls outBar.
	/// </summary>
	public void outData () {
		renwuButton.SetActive(false);
		GSTweenExtends.ScaleTo(BarPanel,new object[]{"scale",new Vector3(0.1266807f,0.0001f,0.1266807f),"time",0.1f,"EaseType",iTween.EaseType.linear,"oncomplete","outBar","oncompletetarget",this.gameObject});
	}
	
	void outBar()
	{
		renwuButton.SetActive(false);
		// Level 1 starts its tutorial once the banner is gone.
		__over();
		if (myglobal.loadBoardNum == 1) {
			board.teach ();
		}
	}
	
	/// <summary>
	/// Hands control to play: bumps slideDownFlag, calls board_false, sets timeStop and destroys
	/// the banner and task button. The fields are nulled afterwards, so showData and outData must
	/// not run again after this.
	/// </summary>
	void __over()
	{
		board.slideDownFlag ++;
		board.board_false ();
		board.timeStop = true;
		Destroy (BarPanel);
		Destroy (renwuButton);
		button_set_true ();
		BarPanel = null;
		renwuButton = null;
		Resources.UnloadUnusedAssets ();
	}
	
	void barShowOver () {
		BarShowOver = true;
	}
	
	public bool BarShowOver;
	
	/// <summary>
	/// Runs the frame-based fades and the tip countdown. All of them use fixed steps per frame
	/// except the tip timer, which uses Time.deltaTime.
	/// </summary>
	void Update() {
		if (Dark_bg.activeSelf) {
			if (Dark_bg_str == "in") {
				if (Dark_bg_UISprite.alpha < 1) {
					Dark_bg_UISprite.alpha += 0.05f;
				}
			} else if (Dark_bg_str == "out") {
				if (Dark_bg_UISprite.alpha > 0) {
					Dark_bg_UISprite.alpha -= 0.1f;
				}
				if (Dark_bg_UISprite.alpha <= 0) {
					Dark_bg.SetActive(false);
				}
			}
		}
		
		if (DialoguePanel_out == true) {
			DialoguePanel_UIPanel.alpha -= 0.06f;
			if (DialoguePanel_UIPanel.alpha <= 0) {
				DialoguePanel_out = false;
				DialoguePanel.SetActive(false);
			}
		}

		//Alert
		if(timeAlert > 0 ){
			// Counts down in real seconds. When it reaches zero, the next frame hides the tip.
			timeAlert -= Time.deltaTime;
		}else if( isPlayAlert){
			AlertHide();
		}
	}

	/// <summary>
	/// Plain UTF-8 conversion helpers.
	/// </summary>
	public byte[] GetUTF8Bytes(string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}

	public string GetUTF8String(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	private string cn_Bomb;
	public GameObject Hexapod_two;
	
	/// <summary>
	/// Loads Data/newElement from Resources and, for each child of &lt;datas&gt; whose tag is one
	/// of the listed levels, appends its data and spSprite attributes in document order. Tags not
	/// listed are skipped. Each child is cast to XmlElement, so the file must hold only element
	/// children. XmlResolver is null, so no external entities are fetched.
	/// </summary>
	private void parsexml() {
		string str=string.Empty;
		TextAsset txt = (TextAsset)Resources.Load ("Data/newElement");
		if (txt == null)
		{
			Debug.LogError("Failed to load the board file!");
			return;
		}
		StringReader stringReader = new StringReader(txt.text);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(stringReader);
		XmlNode root = xmlDoc.SelectSingleNode("datas");
		if (root != null) {
			XmlNodeList firstNodeList = root.ChildNodes;
			foreach (XmlNode preNote in firstNodeList) {
				XmlElement xe = (XmlElement)preNote;
				switch (xe.Name) {//Name属性 可以获取到标签的头，其他的一些都是字符串的属性
				case "L2":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L6":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L11":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L18":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L21":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L25":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L51":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L66":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L81":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L96":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L112":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L121":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L131":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L165":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L181":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				case "L193":
					str = xe.GetAttribute ("data");
					_spLabel =xe.GetAttribute("spSprite");
					new_Element_list.Add (str);
					new_spSprite.Add(_spLabel);
					break;
				}
			}
		}
		
		txt = null;
		stringReader = null;
		return;
	}

	private void sound_in () {
		GameObject soundIn = GameObject.Find("sound_in");
		soundIn.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Re-enables every in-game button collider. It mirrors button_set_false, and the add-move
	/// clone is touched only when it exists.
	/// </summary>
	public void button_set_true () {
		GameObject addMoveButton =GameObject.Find("addMoveButton(Clone)");
		if (addMoveButton!=null) {
			GameObject.Find("addMoveButton(Clone)").GetComponent<Collider>().enabled = true;
		}
		BombButton.GetComponent<Collider>().enabled = true;
		BrushButton.GetComponent<Collider>().enabled = true;
		EcChangeButton.GetComponent<Collider>().enabled = true;
		setButton.GetComponent<Collider>().enabled = true;
		gameController1.explainButton.GetComponent<Collider>().enabled=true;
		gameController1.exitButton.GetComponent<Collider>().enabled=true;
		gameController1.stopButton.GetComponent<Collider>().enabled=true;
		gameController1.soundButton.GetComponent<Collider>().enabled=true;
	}
	
	/// <summary>
	/// Disables the same colliders while a panel is open so play cannot continue underneath.
	/// </summary>
	public void button_set_false () {
		GameObject addMoveButton =GameObject.Find("addMoveButton(Clone)");
		if (addMoveButton!=null) {
			GameObject.Find("addMoveButton(Clone)").GetComponent<Collider>().enabled = false;
		}
		BombButton.GetComponent<Collider>().enabled = false;
		BrushButton.GetComponent<Collider>().enabled = false;
		EcChangeButton.GetComponent<Collider>().enabled = false;
		setButton.GetComponent<Collider>().enabled = false;
		gameController1.explainButton.GetComponent<Collider>().enabled=false;
		gameController1.exitButton.GetComponent<Collider>().enabled=false;
		gameController1.stopButton.GetComponent<Collider>().enabled=false;
		gameController1.soundButton.GetComponent<Collider>().enabled=false;
	}

	/// <summary>
	/// Shows a tip for delay seconds (2 by default). Calling it again replaces the text and
	/// restarts the timer.
	/// </summary>
	public void Alert(string str, float delay = 2f){
		isPlayAlert = true;
		timeAlert = delay;
		tipsText.text = str;

		tipsText.gameObject.SetActive(true);
		tipsBg.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clears the tip and its timer. Update calls it once the timer runs out.
	/// </summary>
	public void AlertHide(){
		isPlayAlert = false;
		timeAlert = 0 ;
		tipsText.text = string.Empty;

		tipsText.gameObject.SetActive(false);
		tipsBg.gameObject.SetActive(false);
	}
}
