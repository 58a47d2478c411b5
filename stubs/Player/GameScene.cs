// Stand-in for the Unity player's game scene (scene 2, not the authored scene): the board with its
// piece, tile and effect prefabs, the HUD and panels the board and UIControllerGame look up, the
// game controller and the sounds. Art is a blank placeholder: a named object.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] Colours = { "Blue", "Green", "Orange", "Purple", "Red", "Yellow" };

	static void GamePrefabs()
	{
		Engine.Prefabs["Time_Bar"] = () => Bar("Time_Bar", "TimeLabel");
		Engine.Prefabs["Move_Bar"] = () => Bar("Move_Bar", "Move_Target_Label");
		Engine.Prefabs["Score_Bar1"] = () => Bar("Score_Bar1", "copperPanel", "silverPanel");
		Engine.Prefabs["Score_Move_Bar"] = () => Bar("Score_Move_Bar", "copperPanel", "silverPanel");
		Engine.Prefabs["HexPanel"] = () =>
		{
			GameObject g = new GameObject("HexPanel");
			Label("HexOneLabel", g, "{0}/{1}");
			Label("HexTwoLabel", g, "{0}/{1}");
			Sprite("one", g, "teshu3");
			Sprite("two", g, "teshu1");
			return g;
		};
		Engine.Prefabs["EnlargeBoard"] = () => { GameObject g = new GameObject("EnlargeBoard"); g.AddComponent<showEnlarge>(); return g; };
		Engine.Prefabs["Aperture"] = () => { GameObject g = new GameObject("Aperture"); g.AddComponent<Aperture_Scripts>(); return g; };
		Engine.Prefabs["king/Slash06"] = () => { GameObject g = new GameObject("Slash06"); g.AddComponent<CurveMovement>(); return g; };
		Engine.Prefabs["DownPrefabs"] = () =>
		{
			GameObject g = new GameObject("DownPrefabs");
			g.AddComponent<DownPrefabs>().DownPrefabs_spr = g.GetComponent<UISprite>();
			return g;
		};
		foreach (string praise in new[] { "Godlike", "Perfect", "Great", "Good" })
		{
			string name = praise;
			Engine.Prefabs[name] = () => { GameObject g = new GameObject(name); g.AddComponent<sweet>(); return g; };
		}
		Engine.Prefabs["BombSprite"] = () => { GameObject g = new GameObject("BombSprite"); g.AddComponent<Bomb_Sprite>(); return g; };
		Engine.Prefabs["FX Comic Explosion 2 Medium KABOOM"] = () => { GameObject g = new GameObject("FX Comic Explosion 2 Medium KABOOM"); g.AddComponent<Bomb_effect>(); return g; };
		Engine.Prefabs["BombButton"] = () => ToolButton("BombButton", "Bomb_Click");
		Engine.Prefabs["BrushButton"] = () => ToolButton("BrushButton", "Brush_Click", "BrushLabel");
		Engine.Prefabs["OutPanel"] = () =>
		{
			GameObject g = new GameObject("OutPanel");
			OutPanel p = g.AddComponent<OutPanel>();
			p.levelSprite = Sprite("levelSprite", g, "");
			p.Level_num = Label("Level_num", g).gameObject;
			p.back_Game = SceneButton("back_Game", g, "back_Game");
			p.OKout = SceneButton("OKout", g, "OKout");
			return g;
		};
		Engine.Prefabs["HexLosePanel"] = () =>
		{
			GameObject g = new GameObject("HexLosePanel");
			HexLosePanel p = g.AddComponent<HexLosePanel>();
			p.return_Button = SceneButton("return_Button", g, "level_Click").transform;
			p.Out_Button = SceneButton("Out_Button", g, "again_Click").transform;
			p.levelSprite = Sprite("levelSprite", g, "zi001");
			foreach (string n in new[] { "one", "two", "three" })
			{
				Label("hex_" + n + "_Label", g);
				Sprite("hex_" + n + "_sp", g, "");
				Sprite("hex_" + n + "_true", g, "");
			}
			Label("LevelLabel", g);
			return g;
		};
		Engine.Prefabs["addMoveButton"] = () =>
		{
			GameObject g = SceneButton("addMoveButton", null, "addMove_Click");
			Sprite("addMoveNum", g, "");
			Label("addMoveLabel", g);
			return g;
		};
		Engine.Prefabs["MoveOverPanel"] = () =>
		{
			GameObject g = new GameObject("MoveOverPanel");
			MoveOverPanel p = g.AddComponent<MoveOverPanel>();
			p.ContinueButton = Button("ContinueButton", g, g, "PrompaddMoveNum");
			p.stopGameButton = Button("stopGameButton", g, g, "stopGame");
			p.watchAdvertButton = Button("watchAdvertButton", g, g, "awardAddMoveNum");
			p.ScoreLabel = Label("ScoreLabel", g);
			p.ScoreExplain = Obj("ScoreExplain", g);
			p.OneLabel = Label("OneLabel", g);
			p.OneExplain = Sprite("OneExplain", g, "");
			p.TwoLabel = Label("TwoLabel", g);
			p.TwoExplain = Sprite("TwoExplain", g, "");
			p.buyLoading = Obj("buyLoading", g, false);
			p.buyPromp = Obj("buyPromp", g, false);
			p.notNetwork = Obj("notNetwork", g, false);
			return g;
		};
	}

	// A tool bar button: a GSUIClick sending FN to the game controller of the scene it is shown in, and its labels.
	static GameObject ToolButton(string name, string fn, params string[] labels)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<BoxCollider>();
		GSUIClick c = g.AddComponent<GSUIClick>();
		c.MethodName = fn;
		g.AddComponent<SceneTarget>();
		foreach (string l in labels) Label(l, g);
		return g;
	}

	// A button whose GSUIClick sends the method the game names at the time to TARGET.
	static GameObject GsButton(string name, GameObject parent, GameObject target)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<BoxCollider>();
		g.AddComponent<GSUIClick>().target = target;
		return g;
	}

	static GameObject Bar(string name, params string[] children)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<UISlider>();
		foreach (string c in children) Label(c, g);
		if (name.StartsWith("Score"))
		{
			score_Star stars = g.AddComponent<score_Star>();
			stars.copper = Star("copperStar", g);
			stars.silver = Star("silverStar", g);
			stars.gold = Star("goldStar", g);
		}
		return g;
	}

	// A star on the score bar: hidden until the score reaches it, then it pops.
	static GameObject Star(string name, GameObject bar)
	{
		GameObject star = Sprite(name, bar, "xing", false).gameObject;
		star.AddComponent<LabelShake>();
		return star;
	}

	// A piece prefab: a named object holding a PieceScript (a bomb also its count label).
	static GameObject Piece(string name)
	{
		return Prefab(name, g => { g.AddComponent<PieceScript>(); if (name.EndsWith("Bomb")) Label("BombMove", g); });
	}

	static List<GameObject> Pieces(string kind)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (string c in Colours) list.Add(Piece(c + kind));
		return list;
	}

	// ---------- scene 2: the game ----------

	static void GameScene()
	{
		GamePrefabs();
		// Started straight at this scene, nothing has read the level count yet (the start scene does).
		if (myglobal.maxLevel == 0)
			myglobal.maxLevel = int.Parse(Regex.Match(((TextAsset)Resources.Load("Data/planePos")).text, "maxLevel=\"(\\d+)\"").Groups[1].Value);
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographic = false;
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraContrillers>();
		GameObject gameTransform = Obj("GameObject");

		GameObject main = Obj("MainPanel");
		main.AddComponent<UIPanel>();
		UIControllerGame ui = main.AddComponent<UIControllerGame>();
		ui._dataPanel = Obj("dataPanel", main).transform;
		Sprite("tmp_bg", main, "");
		ui.ScorePanel = Obj("ScorePanel", main);
		UILabel score = Label("ScoreLabel", ui.ScorePanel, "0");
		score.gameObject.AddComponent<LabelShake>();
		Obj("Bottom_Left", main);
		ui.setPanel = Obj("setPanel", main);
		ui.ToolPanels = Obj("ToolPanel", main);
		ui.ToolPanels.AddComponent<ToolPanel>();
		GameObject game = Obj("Game");
		ui.BombButton = Button("BombButton", ui.ToolPanels, game, "Bomb_Click");
		Sprite("BombNum", ui.BombButton, "shuzi0");
		Label("BombLabel", ui.BombButton);
		ui.BrushButton = Button("BrushButton", ui.ToolPanels, null, "");
		GSUIClick brush = ui.BrushButton.AddComponent<GSUIClick>();
		brush.target = game;
		brush.MethodName = "Brush_Click";
		Sprite("BrushNum", ui.BrushButton, "shuzi0");
		Sprite("BrushBg", ui.BrushButton, "Brush");
		ui.EcChangeButton = Button("ExchangeButton", ui.ToolPanels, game, "Exchange_Click");
		Sprite("ExchangeNum", ui.EcChangeButton, "shuzi0");
		Label("ExchangeLabel", ui.EcChangeButton);
		Obj("ToolPanel2", main);

		ui.BarPanel = Button("BarPanel", main, main, "outData");
		ui.BarLabel = Label("BarLabel", ui.BarPanel, "目标分数 {0}").gameObject;
		ui.collectPanel = Obj("collectPanel", ui.BarPanel, false);
		ui.Hexapod_two = Obj("Hexapod_two", ui.collectPanel);
		ui.deletePanel = Obj("deletePanel", ui.BarPanel, false);
		ui.timePanel = Obj("timePanel", ui.BarPanel, false);
		ui.timeLabel = Label("timeLabel", ui.timePanel, "{0} 分").gameObject;
		ui.wormPanel = Obj("wormPanel", ui.BarPanel, false);
		ui.spPanel = Obj("spPanel", ui.BarPanel, false);
		ui.spLabel = Label("spLabel", ui.spPanel).gameObject;
		ui.spSprite = Sprite("spSprite", ui.spPanel, "").gameObject;
		ui.renwuButton = Button("renwuButton", main, main, "outData", false);
		ui.Dark_bg = Sprite("Dark_bg", main, "", false).gameObject;
		ui.DialoguePanel = Obj("DialoguePanel", main, false);
		ui.DialoguePanel.AddComponent<UIPanel>();
		ui.DialoguePanel.AddComponent<BoxCollider>();
		Dialogue dialogue = ui.DialoguePanel.AddComponent<Dialogue>();
		dialogue.Dialogue_label = Label("Dialogue_label", ui.DialoguePanel).gameObject;
		dialogue.King_sprite = Obj("King_sprite", ui.DialoguePanel);
		dialogue.Monsters_sprite = Obj("Monsters_sprite", ui.DialoguePanel);
		dialogue.bg = Obj("Dialogue_bg", ui.DialoguePanel);
		ui.tipsBg = Sprite("tipsBg", main, "", false);
		ui.tipsText = Label("tipsText", ui.tipsBg.gameObject);
		GameObject teach = Obj("teach_bg", main, false);

		GameObject buy = Obj("buyBomb_Panel", main);
		ui.buyBomb_Panel = buy;
		ui.buy_PanelLabel = Label("buy_PanelLabel", buy).gameObject;
		ui.buy_PanelSpr = Sprite("buy_PanelSpr", buy, "").gameObject;
		ui.Buy_sum_Label = Label("Buy_sum_Label", buy).gameObject;
		ui.BuyButton = GsButton("BuyButton", buy, game);
		ui.buyButtonLabel = Label("buyButtonLabel", ui.BuyButton).gameObject;
		ui.outBuyBomb_Panel = GsButton("outBuyBomb_Panel", buy, game);
		ui.UseAddMove = Button("UseAddMove", buy, game, "addMove_Click", false);
		ui.returnBuyButton = Obj("returnBuyButton", buy, false);
		ui.returnBuyLabel = Obj("returnBuyLabel", buy, false);
		ui.returnBuyLabels = Obj("returnBuyLabels", buy, false);
		ui.Buy_fruit_Sprite = Obj("Buy_fruit_Sprite", buy, false);

		ui._resultPanel = Obj("resultPanel", main).transform;
		ui.result_Panel = Obj("result_Panel", ui._resultPanel.gameObject, false);
		GameObject r = ui.result_Panel;
		ui.NextButton = Button("NextButton", r, null, "");
		ui.levelButton = Button("levelButton", r, null, "");
		ui.ShowAdButton = Button("ShowAdButton", r, null, "");
		ui.over_Score = Label("over_Score", r).gameObject;
		ui.LevelNumLabel = Label("LevelNumLabel", r).gameObject;
		ui.levelSprite = Sprite("levelSprite", r, "");
		ui.Star_Copper = Obj("Star_Copper", r, false);
		ui.Star_Silver = Obj("Star_Silver", r, false);
		ui.Star_Gold = Obj("Star_Gold", r, false);
		ui.Effect_Copper = ui.Effect_Silver = ui.Effect_Gold = Obj("Effect", r);
		ui.Effect_Copper_fire = ui.Effect_Silver_fire = ui.Effect_Gold_fire = Obj("Effect_fire", r);
		ui.Effect_Copper_fire2 = ui.Effect_Silver_fire2 = ui.Effect_Gold_fire2 = Obj("Effect_fire2", r);
		foreach (string n in new[] { "two", "three" })
		{
			Sprite(n + "Sprite", r, "");
			Sprite(n + "_sp", r, "");
			Label(n + "_Label", r);
		}
		ui._PaiHangBang = Obj("PaiHangBang", main).transform;
		ui.rankPerant = Obj("rankGrid", ui._PaiHangBang.gameObject).transform;
		ui.rankPerant.gameObject.AddComponent<UIGrid>();
		ui.rankItem = Prefab("rankItem", g => { g.AddComponent<ItemHandler>(); Label("rank", g); Label("name", g); Label("score", g); });

		GameController1 gc = game.AddComponent<GameController1>();
		gc.UIController_Game = ui;
		gc.stopButton = Button("stopButton", game, game, "stop_Click");
		gc.stopPanel = Obj("stopPanel", game, false);
		gc.explainButton = Button("explainButton", game, game, "explain_Click");
		gc.exitButton = Button("exitButton", game, game, "exit_Click");
		gc.soundButton = Button("soundButton", game, game, "sound_Click");
		gc.buy_label = Obj("buy_label", game, false);
		ui.setButton = Button("setButton", main, game, "Set_Click");
		foreach (GameObject button in new[] { ui.NextButton, ui.levelButton })
		{
			button.GetComponent<UIButtonMessage>().target = game;
			button.GetComponent<UIButtonMessage>().functionName = button == ui.NextButton ? "Next_Click" : "level_Click";
		}
		ui.gameController1 = gc;

		foreach (string s in new[] { "Bomb", "Four", "Move_am", "Time", "blizzard3", "changeColor", "changebottled", "color", "destroyBottled",
			"godlike", "good", "great", "kingBg", "perfect", "tool", "in", "win", "lose", "Knife0" })
			Obj("sound_" + s).AddComponent<AudioSource>();
		for (int i = 1; i <= 12; i++) Obj("sound_des" + i).AddComponent<AudioSource>();
		foreach (string s in new[] { "sound_Gamebg", "sound_Gamebg2" })
		{
			GameObject g = Obj(s);
			g.AddComponent<AudioSource>();
			g.AddComponent<sound_delay>();
		}
		GameObject newPiece = Obj("sound_newPiece");
		newPiece.AddComponent<AudioSource>();

		GameObject boardObj = Obj("board01");
		Board b = boardObj.AddComponent<Board>();
		ui.board = b;
		b.reward = boardObj.AddComponent<Reward1>();
		boardObj.AddComponent<OnTouchPiece>();
		b.gameStyle = GameStyle.Classic;
		b.UIController_Game = ui;
		b.gameController1 = gc;
		b.maincamera = camera.GetComponent<Camera>();
		b.zTilePosition = 10f;
		b.GameTransform = gameTransform.transform;
		b.ScoreLabel = score.gameObject;
		b.teach_bg = teach;
		b.sound_newPiece = newPiece.AddComponent<SoundController>();
		b.leftMark = Obj("leftMark");
		b.leftMark.transform.position = new Vector3(-8f, 7f, 0f);
		b.rightMark = Obj("rightMark");
		b.rightMark.transform.position = new Vector3(8f, -9f, 0f);

		b.tile = Prefab("tile");
		b.activeEffect = Prefab("activeEffect", g => g.AddComponent<ParticleEmitter>()).GetComponent<ParticleEmitter>();
		b.hintEffect = Prefab("hint");
		b.pieceDestroyedEffect = Prefab("pieceDestroyedEffect");
		b.IceDestroyedEffect = Prefab("IceDestroyedEffect", g => Obj("spark 08", g));
		b.lightingEffect = Prefab("lightingEffect");
		b.BombCandyEffect2 = Prefab("BombCandyEffect");
		b.MoveOverPanel2 = (GameObject)Resources.Load("MoveOverPanel");
		// The effect prefabs Board.InitResource would load.
		b.DownPrefabs2 = (GameObject)Resources.Load("DownPrefabs");
		b.UpTunnel2 = (GameObject)Resources.Load("UpTunnel");
		b.DownTunnel2 = (GameObject)Resources.Load("DownTunnel");
		b.colorEffect2 = (GameObject)Resources.Load("colorEffect");
		b.XorYEffect2 = (GameObject)Resources.Load("XorYEffect");
		b.ScoreLabel2 = (GameObject)Resources.Load("ScoreLabel");
		b.EnlargeBoard2 = (GameObject)Resources.Load("EnlargeBoard");
		b.Godlike2 = (GameObject)Resources.Load("Godlike");
		b.Perfect2 = (GameObject)Resources.Load("Perfect");
		b.Great2 = (GameObject)Resources.Load("Great");
		b.Good2 = (GameObject)Resources.Load("Good");
		b.coinPanel2 = (GameObject)Resources.Load("coinPanel");
		b.Aperture2 = (GameObject)Resources.Load("Aperture");
		b.addMoveButton2 = (GameObject)Resources.Load("addMoveButton");
		b.ShowTime2 = (GameObject)Resources.Load("ShowTime");
		b.jiese2 = (GameObject)Resources.Load("king/jiese");
		b.Brush_spr2 = (GameObject)Resources.Load("Brush_spr");
		b.Light_frame2 = (GameObject)Resources.Load("Light_frame");
		b.BombSprite2 = (GameObject)Resources.Load("BombSprite");
		b.FX_Comic_Explosion_2_Medium_KABOOM2 = (GameObject)Resources.Load("FX Comic Explosion 2 Medium KABOOM");
		b.Destroy_Pieces_xin2 = (GameObject)Resources.Load("Destroy_Pieces_xin");
		b.timeline2 = (GameObject)Resources.Load("timeline");
		b.addTimeLabel2 = (GameObject)Resources.Load("addTimeLabel");
		b.destroyBottled2 = (GameObject)Resources.Load("Bottle");
		b.destroyBottled3 = (GameObject)Resources.Load("Bottled_sui");

		b.specialPiece = Piece("Special");
		b.VinesPiece = Piece("Vines");
		b.ShalePiece = Piece("Shale");
		b.ChomperPiece = Piece("Chomper");
		b.hexapodPiece = Piece("hexapod_one");
		b.hexapod_two_Piece = Piece("hexapod_two");
		b.CreamOnePiece = Piece("CreamOne");
		b.CreamTwoPiece = Piece("CreamTwo");
		b.CreamThreePiece = Piece("CreamThree");
		b.CreamFourPiece = Piece("CreamFour");
		b.MarmaladePiece = Prefab("Marmalade");
		b.PopcornPiece = Piece("Popcorn");
		b.WormPieces = new GameObject[8];
		for (int i = 0; i < 8; i++) b.WormPieces[i] = Prefab("Worm" + (i + 1));
		b.PiecesNormal = Pieces("");
		b.PiecesStrong = Pieces("_2");
		b.PiecesExtraStrong = Pieces("_3");
		b.PiecesSuperStrong = Pieces("_4");
		b.PiecesSpecialX = Pieces("_X");
		b.PiecesSpecialY = Pieces("_Y");
		b.PiecesSpecialS = Pieces("_S");
		b.PiecesAddTime = Pieces("_Time");
		b.PiecesBombPieces = Pieces("_Bomb");
		b.PiecesCageBombPieces = Pieces("_CageBomb");
		b.PiecesWenhaoPieces = Pieces("_Wenhao");
		b.PiecesKingPieces = Pieces("_King");
	}
}
