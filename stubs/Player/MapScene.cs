// Stand-in for the Unity player's map scene (not an authored scene): the recipe of scene 1 and
// the prefabs it loads.
using UnityEngine;

public static partial class Scenes
{
	/// A booster button on the level panel: its picture, its tick and its count.
	static GameObject Booster(string name, GameObject parent, GameObject target, out UISprite numBg, out UILabel num)
	{
		GameObject b = Button(name + "Button", parent, target, name + "_Click");
		Sprite(name + "bg", b, name);
		Sprite(name + "True", b, "gou").enabled = false;
		numBg = Sprite(name + "_num_bg", b, "shuzi01");
		num = Label(name + "_num", b);
		return b;
	}

	static void MapScene()
	{
		Camera cam = MainCamera();
		cam.orthographicSize = Screen.height / 2f;

		GameObject main = Obj("MainPanel");
		UIController ui = main.AddComponent<UIController>();
		GameObject gcObj = Obj("GameController");
		GameController gc = gcObj.AddComponent<GameController>();
		ui.gameController = gc;
		gc.UIController = ui;
		gc._camera = cam;

		Obj("Bottom_Left", main);
		ui.ButtonPanel = Obj("ButtonPanel", main);
		ui.setButtonPanel = Obj("setButtonPanel", main);
		ui.setButton = Button("SetButton", ui.setButtonPanel, gcObj, "Set_Click");
		gc.SetPanel = Obj("SetPanel", ui.setButtonPanel);
		gc.SetPanel.transform.localScale = new Vector3(193, 193, 17.22f);
		gc.SetSprite = Obj("SetSprite", gc.SetPanel, false);
		gc.soundButton = Button("soundButton", gc.SetPanel, gcObj, "sound_effect", false);
		ui.soundButton = Sprite("soundButton_bg", gc.soundButton, "soundOn");
		gc.explainButton = Button("explainButton", gc.SetPanel, gcObj, "explain_Click", false);
		gc.pingfen = Button("pingfen", gc.SetPanel, gcObj, "like_Click", false);
		gc.ExitButton = Button("ExitButton", gc.SetPanel, gcObj, "start_screen", false);

		GameObject life = Button("lifePanel", main, gcObj, "time_Panel_Click");
		lifeShow ls = life.AddComponent<lifeShow>();
		Sprite("Lifebg", life, "life");
		ls.lifeLabel = Label("lifeNum", life);
		ls.timeLabel = Label("leftTime", life);
		Button("StoreButton", main, gcObj, "Store_Click");

		ui.databg = Sprite("Databg", main, "databg", false).gameObject;
		ui.databg.GetComponent<UISprite>().alpha = 0f;
		gc.dataBg = ui.databg;

		GameObject data = Obj("dataLevel", main);
		data.transform.localPosition = new Vector3(0, 670, -150);
		ui.dataLevel = data;
		ui.LevelNumLabel = Label("LevelNumLabel", data).gameObject;
		ui.levelSprite = Sprite("levelSprite", data, "zi001");
		ui.Score_Label = Label("Score_Label", data);
		ui._Score_Sprite = Sprite("_Score_Sprite", data, "score");
		ui._one_Sprite = Sprite("_one_Sprite", data, "");
		ui.oneLabel_Label = Label("oneLabel", data);
		ui._two_Sprite = Sprite("_two_Sprite", data, "");
		ui.twoLabel_Label = Label("twoLabel", data);
		ui.threeLabel_Label = Label("threeLabel", data);
		gc.Star_Gold = Sprite("Star_Gold", data, "xing").gameObject;
		gc.Star_Silver = Sprite("Star_Silver", data, "xing").gameObject;
		gc.Star_Copper = Sprite("Star_Copper", data, "xing").gameObject;
		ui.ColorButton = Booster("Color", data, gcObj, out ui.Color_num_bg_spr, out ui.Color_num_La);
		ui.KingButton = Booster("King", data, gcObj, out ui.King_num_bg_spr, out ui.King_num_La);
		ui.BottledButton = Booster("Bottled", data, gcObj, out ui.Bottled_num_bg_spr, out ui.Bottled_num_La);
		ui.Continue = Button("Continue", data, gcObj, "playerGame");
		Engine.Prefabs["toolButton"] = () =>
		{
			GameObject t = new GameObject("toolButton");
			t.AddComponent<BoxCollider>();
			t.AddComponent<toolButton>();
			Sprite("Background", t, "");
			Sprite("NumSprite", t, "shuzi0");
			Label("Num", t);
			return t;
		};
		Obj("DataPanel", data).AddComponent<LevelDataPanel>();
		gc.playGameBtn = Sprite("playGameBtn", ui.Continue, "play").gameObject;
		gc.playGameLoadingIcon = Sprite("playGameLoadingIcon", ui.Continue, "loading", false).gameObject;
		ui.OutLevel = Button("OutLevel", data, gcObj, "level_Click");

		gc.tipsPanel = Obj("tipsPanel", main, false);
		gc.tipsText = Label("tipsText", gc.tipsPanel, "网络异常");
		Button("tipsBack", gc.tipsPanel, gcObj, "NetWork_back");
		Button("tipsSure", gc.tipsPanel, gcObj, "NetWork_sure");
		gc.quitPanel = Obj("quitPanel", main, false);
		Button("BackStartButton", gc.quitPanel, gcObj, "BackStartUI");
		Button("SelectAccountButton", gc.quitPanel, gcObj, "SelectAccount");
		Button("BackButton", gc.quitPanel, gcObj, "BackBtn");
		ui.Sound_in = Obj("sound_in", main);
		ui.sound_Move = Obj("sound_Move", main);
		gc.storeloading = Obj("storeloading", main, false);
		gc.box = Obj("box", main);
		Button("LevelTool", main, null, "").AddComponent<Level_tool>()._UIco = main;

		// The map: a draggable panel holding the looping background and the level map.
		GameObject panel = Obj("Level1Panel");
		panel.AddComponent<UIPanel>();
		gc.uiDragScript = panel.AddComponent<UIDraggablePanel>();
		gc.levelPanel = ui.Level1Panel = panel;
		gc.levelbg = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			gc.levelbg[i] = Sprite("levelbg" + i, panel, "mapbg").transform;
			gc.levelbg[i].localScale = new Vector3(1280, 1280, 1);
		}
		GameObject map = Obj("levelMap", panel);
		gc.levelMap = ui.levelMap = map;
		CountryMap country = map.AddComponent<CountryMap>();
		country.Level1Panel = panel;
		country.levelMap = map.transform;
		GameObject[] sections = new GameObject[10];
		for (int i = 0; i < 10; i++) sections[i] = Sprite("map" + (i / 2 + 1) + "_0" + (i % 2), map, "map").gameObject;
		country.map1_00 = sections[0]; country.map1_01 = sections[1]; country.map2_00 = sections[2]; country.map2_01 = sections[3];
		country.map3_00 = sections[4]; country.map3_01 = sections[5]; country.map4_00 = sections[6]; country.map4_01 = sections[7];
		country.map5_00 = sections[8]; country.map5_01 = sections[9];
		DrawTheLine line = Obj("lines", map).AddComponent<DrawTheLine>();
		line.lineObj = Prefab("lineDot", g => g.AddComponent<UISprite>().spriteName = "dot");
		line.lineObj.transform.localScale = new Vector3(60, 60, 1);
		// The level markers the scene lays out on the map, which the level-position tool writes.
		for (int i = 0; i < myglobal.posList.Count; i++)
		{
			GameObject marker = Obj("levelPos" + i, map);
			marker.transform.localPosition = myglobal.posList[i];
			ui.Level_arr.Add(marker);
		}
		GameObject player = Sprite("player", map, "plane").gameObject;
		player.AddComponent<player_pos>();
		ui.player = player;
		// The map's ends, the screen's sides and where the background loops.
		gc.y_Min = Obj("y_Min", map).transform;
		gc.y_Min.localPosition = new Vector3(0, -500, 0);
		gc.y_Max = Obj("y_Max", map).transform;
		gc.y_Max.localPosition = new Vector3(0, 1400, 0);
		gc.x_Min = Obj("x_Min").transform;
		gc.x_Max = Obj("x_Max").transform;
		gc.minY = ui.minY = Obj("minY").transform;
		gc.minY.position = new Vector3(0, -1800, 0);
		gc.maxY = ui.maxY = Obj("maxY").transform;
		gc.maxY.position = new Vector3(0, 1800, 0);
	}

	static GameObject LevelButton()
	{
		GameObject g = new GameObject("Level_button");
		Level_button b = g.AddComponent<Level_button>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<UIDragPanelContents>();
		b.Numlabel = Label("Numlabel", g).transform;
		b.Bg = Sprite("Bg", g, "").transform;
		b.star = Sprite("star", g, "").gameObject;
		return g;
	}

	static GameObject OverTimePanel()
	{
		GameObject g = new GameObject("overTimePanel");
		overTimePanel p = g.AddComponent<overTimePanel>();
		SceneButton("OutButton", g, "Out_OverTimePanel");
		Label("_time", g);
		p.life_full = Label("life_full", g, "体力已满").gameObject;
		p.life_full.SetActive(false);
		SceneButton("buyLifeButton", g, "_buy_life");
		Obj("shareButton", g).AddComponent<BoxCollider>();
		p.shareLoading = new GameObject[0];
		p.shareButtons = new GameObject[0];
		return g;
	}

	static GameObject StorePanel()
	{
		GameObject g = new GameObject("_storePanel");
		_storePanel p = g.AddComponent<_storePanel>();
		p.itemSprite = Sprite("item", g, "");
		p.priceLabel = Label("price", g);
		p.buyButton = Obj("buyButton", g);
		p.buyButton.AddComponent<GSUIClick>();
		p.buy_label = Label("buy_label", g, "网络异常，购买失败").gameObject;
		p.closeButton = Obj("closeButton", g);
		p.closeButton.AddComponent<GSUIClick>();
		return g;
	}

	static GameObject Store()
	{
		GameObject g = new GameObject("Store");
		g.AddComponent<storePanel>();
		Button("outStore", g, g, "outStore");
		return g;
	}
}
