/*
 * Tests the map scene, scene 1, and the panels opened from it, reached from the start screen
 * through ToMap. The save is written to PlayerPrefs and server.json before the start button is
 * pressed, so the map builds from it: LevelOK is the highest unlocked level, player_now and
 * player_cur place the plane, a key per level number holds its best score, and Life and LifeTime
 * hold the lives. Level buttons are pooled, so ButtonOf finds one by its number label rather than
 * by name.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// From the start screen to the map, as a player who signed in today; PREPARE sets the save.
	internal static void ToMap(Action prepare = null)
	{
		Play.Start(0);
		// LastSignDate is set before prepare runs, so a preparation can still override it.
		PlayerPrefs.SetString("LastSignDate", SignLogicController.Today());
		if (prepare != null) prepare();
		// Ten seconds cover loading the map, and the assert then requires scene 1 to be loaded.
		Play.Run("wait 3", "click startButton", "wait 10");
		Assert.Equal(1, Engine.loadedLevel);
	}

	/// The save has reached LEVEL: it is unlocked and the plane stands on it.
	internal static void Reach(int level)
	{
		PlayerPrefs.SetInt("LevelOK", level); PlayerPrefs.SetInt("player_now", level); PlayerPrefs.SetInt("player_cur", level);
	}

	/// The pooled button that shows level N.
	internal static string ButtonOf(int level)
	{
		foreach (Level_button b in UnityEngine.Object.FindObjectsOfType<Level_button>())
			if (b.transform.Find("Numlabel").GetComponent<UILabel>().text == level.ToString()) return b.name;
		return null;
	}

	static string Sprite(string button, string child) { return GameObject.Find(button).transform.Find(child).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void MapShowsOpenAndLockedLevelsWithStarsAndThePlaneFliesToTheNewLevel()
	{
		// Levels 1 to 3 are unlocked and the plane stands on 2; level 1's best is 1600 and level
		// 2's is only 100.
		ToMap(() => { PlayerPrefs.SetInt("LevelOK", 3); PlayerPrefs.SetInt("player_cur", 2); PlayerPrefs.SetInt("player_now", 2); PlayerPrefs.SetInt("1", 1600); PlayerPrefs.SetInt("2", 100); });
		Assert.Equal("01", Sprite(ButtonOf(1), "Bg"));
		Assert.Equal("xing04", Sprite(ButtonOf(1), "star"));
		// Level 2's 100 points earn no star, so its star child is hidden; asserting a null string
		// makes a failure print "star shown".
		Assert.Null(GameObject.Find(ButtonOf(2)).transform.Find("star").gameObject.activeSelf ? "star shown" : null);
		Assert.Equal("002", Sprite(ButtonOf(3), "Bg"));
		// Level 4 lies beyond LevelOK, so it shows the locked background and its collider is off,
		// which stops taps.
		Assert.Equal("001", Sprite(ButtonOf(4), "Bg"));
		Assert.False(Play.Find<BoxCollider>(ButtonOf(4)).enabled);
		Vector3 target = GameObject.Find(ButtonOf(3)).transform.localPosition;
		// Since LevelOK is past player_cur, the plane flies to level 3's button and stops there at
		// z = -33.
		Assert.Equal(new Vector3(target.x, target.y, -33), GameObject.Find("player").transform.localPosition);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackgroundLoopsAsTheMapScrolls()
	{
		ToMap();
		Transform[] bg = { GameObject.Find("levelbg0").transform, GameObject.Find("levelbg1").transform, GameObject.Find("levelbg2").transform };
		float top = bg[1].localPosition.y;
		// Dragging 6000 units scrolls the map far enough that the background tiles are recycled,
		// moving the bottom tile above the former top one.
		Play.Run("drag " + ButtonOf(1) + " 0 -6000", "frames 2");
		Assert.True(bg[2].localPosition.y > top, "the bottom tile went over the top one");
		Assert.True(GameObject.Find("y_Max").transform.position.y >= 359f, "the map stops at its top");
	}

	[Fact]
	public void TappingAnOpenLevelShowsItsPanelWithGoalAndScore()
	{
		ToMap(() => { Reach(5); PlayerPrefs.SetInt("5", 7000); });
		Play.Run("click " + ButtonOf(5), "wait 2");
		Assert.Equal("5", Play.Text("LevelNumLabel"));
		Assert.Equal("7000", Play.Text("Score_Label"));
		Assert.Equal("teshu3", Play.Find<UISprite>("_one_Sprite").spriteName);
		Assert.Equal("0/3", Play.Text("oneLabel"));
		Assert.NotNull(GameObject.Find("Star_Gold"));
		// The level panel slides in to y = 35 and goes back to 670 when it is closed; isClick
		// returns to false so the map takes taps again.
		Assert.Equal(new Vector3(0, 35, -150), GameObject.Find("dataLevel").transform.position);
		Play.Run("click OutLevel", "wait 1");
		Assert.Equal(new Vector3(0, 670, -150), GameObject.Find("dataLevel").transform.position);
		Assert.False(Play.Find<GameController>("GameController").isClick);
	}

	[Fact]
	public void WithoutLivesTheOutOfLivesPanelCountsDownAndClosesWhenALifeComesBack()
	{
		ToMap(() =>
		{
			PlayerPrefs.SetInt("Life", 0);
			// The recovery period is set to end 20 seconds after these prefs are written; ToMap's
			// waits and the tap use up most of that, so the countdown is expected under ten
			// seconds and the 10-second wait below outlasts it.
			PlayerPrefs.SetString("LifeTime", (DateTimeOffset.Now.ToUnixTimeSeconds() - lifeCtrl.RecoverSeconds + 20).ToString());
		});
		Play.Run("click " + ButtonOf(1), "wait 1");
		Assert.NotNull(GameObject.Find("overTimePanel(Clone)"));
		Assert.Matches("00:0[0-9]", Play.Text("_time"));
		Play.Run("wait 10");
		Assert.Null(GameObject.Find("overTimePanel(Clone)"));
		Assert.Equal(1, lifeCtrl.getlife());
	}

	[Fact]
	public void OutOfLivesPanelButtonsCloseItAndBuyLivesAlsoAfterTheStoreIsClosed()
	{
		ToMap(() => { PlayerPrefs.SetInt("Life", 0); PlayerPrefs.SetString("LifeTime", DateTimeOffset.Now.ToUnixTimeSeconds().ToString()); });
		// The store is opened and closed first, to check that the out-of-lives panel's own buttons
		// still work afterwards.
		Play.Run("click " + ButtonOf(1), "wait 1", "click buyLifeButton", "wait 1", "click closeButton", "wait 1", "click OutButton", "wait 1");
		Assert.Null(GameObject.Find("overTimePanel(Clone)"));
		Play.Run("click " + ButtonOf(1), "wait 1", "click buyLifeButton", "wait 1", "click closeButton", "wait 1", "click buyLifeButton", "wait 1", "click buyButton", "wait 3");
		// Buying from zero lives gives 3 lives.
		Assert.Equal(3, lifeCtrl.getlife());
		Assert.Null(GameObject.Find("overTimePanel(Clone)"));
	}

	[Fact]
	public void BoostersToggleWhenOwnedAndTheStoreSellsThemForGold()
	{
		ToMap(() =>
		{
			Reach(2);
			// The save starts with 350 gold and one of a prop; it is the one that Continue spends
			// in the next test.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "server.json"),
				"{\"player\":{\"gold\":350,\"props\":{\"2101701\":1},\"lastSign\":\"\",\"scores\":{}}}");
		});
		Play.Run("click " + ButtonOf(2), "wait 2", "click KingButton");
		Assert.True(Play.Find<UISprite>("KingTrue").enabled);
		Play.Run("click KingButton");
		Assert.False(Play.Find<UISprite>("KingTrue").enabled);

		Play.Run("click ColorButton", "wait 1", "click buyButton", "frames 2");
		// Buying the colour booster takes 300 gold, from 350 down to 50, and raises its count to
		// 3.
		Assert.Equal(50, PlayerPrefs.GetInt("coinNum"));
		Assert.Equal("3", Play.Text("Color_num"));
		Play.Run("wait 1", "click ColorButton");
		Assert.True(Play.Find<UISprite>("ColorTrue").enabled);

		Play.Run("click BottledButton", "wait 1", "click buyButton", "frames 2");
		// With 50 gold left this purchase fails: the store logs its message and the count stays at
		// 0.
		Assert.True(Play.Logged("金币不足"));
		Assert.Equal(0, PlayerPrefs.GetInt("Bottled_num"));
		// With the network off, the store replaces its buy button with buy_label.
		Play.Run("network off", "click buyButton");
		Assert.NotNull(GameObject.Find("buy_label"));
		Assert.Null(GameObject.Find("buyButton"));
		Play.Run("click closeButton", "wait 1");
		Assert.Null(GameObject.Find("_storePanel(Clone)"));
		// A booster that is not owned opens the store when tapped instead of toggling.
		Play.Run("click BottledButton");
		Assert.NotNull(GameObject.Find("_storePanel(Clone)"));
	}

	[Fact]
	public void ContinueSpendsThePickedBoostersAndALifeThenLoadsTheLevel()
	{
		ToMap(() => Reach(2));
		Play.Run("click " + ButtonOf(2), "wait 2", "click KingButton", "click Continue", "frames 2");
		// Only King was picked, giving {0, 0, 1}; the level to load is 2, and one life is spent.
		Assert.Equal(new[] { 0, 0, 1 }, myglobal.Tool_arr);
		Assert.Equal(2, myglobal.loadBoardNum);
		Assert.Equal(4, lifeCtrl.getlife());
		Play.Run("frames 2");
		Assert.Equal(2, Engine.loadedLevel);
		// Two more frames load scene 2, and the save now records the King prop as used.
		Assert.Contains("\"2101701\":0", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "server.json")));
	}

	[Fact]
	public void LivesPanelStoreSettingsAndQuitDialog()
	{
		ToMap();
		Play.Run("click lifePanel", "wait 1");
		Assert.Equal(new Vector3(0, -55, -150), GameObject.Find("TimePanel(Clone)").transform.position);
		Play.Run("click closeButton", "wait 1");
		Assert.Null(GameObject.Find("TimePanel(Clone)"));
		// Done twice to show the store opens again after it has been closed.
		for (int i = 0; i < 2; i++)
		{
			Play.Run("click StoreButton", "wait 1");
			Assert.NotNull(GameObject.Find("Store(Clone)"));
			Play.Run("click outStore", "wait 1");
			Assert.Null(GameObject.Find("Store(Clone)"));
		}
		Play.Run("click SetButton", "wait 1", "click soundButton");
		Assert.Equal("soundOff", Play.Find<UISprite>("soundButton_bg").spriteName);
		Play.Run("click soundButton", "click explainButton", "wait 1");
		Assert.Equal(0f, GameObject.Find("one").transform.position.x, 0);
		// Four nextButton clicks page through the explanation and close it.
		Play.Run("click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1");
		Assert.Null(GameObject.Find("explainPanel(Clone)"));
		// BackButton cancels the quit dialog, and BackStartButton goes back to scene 0.
		Play.Run("click ExitButton", "click BackButton");
		Assert.Null(GameObject.Find("quitPanel"));
		Play.Run("click ExitButton", "click BackStartButton", "wait 2");
		Assert.Equal(0, Engine.loadedLevel);
		Play.Run("wait 3", "click startButton", "wait 10", "click SetButton", "wait 1");
		// Coins are set to 5 before the account switch; reinitialising must log its init message a
		// second time and restore GameServer.StartGold.
		PlayerPrefs.SetInt("coinNum", 5);
		Play.Run("click ExitButton", "click SelectAccountButton", "wait 2");
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Equal(2, Play.Log.FindAll(l => l.StartsWith("init data ok")).Count);
		Assert.Equal(GameServer.StartGold, PlayerPrefs.GetInt("coinNum"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelToolWritesTheLevelPositions()
	{
		ToMap();
		string file = System.IO.Path.Combine(Application.dataPath, "Resources/Data/level_pos.txt");
		// The file is deleted first so its contents must come from LevelTool; the text starts with
		// the first two level positions.
		System.IO.File.Delete(file);
		Play.Run("click LevelTool");
		Assert.Contains("<level_pos data=\"new Vector3(-120f, -300f), new Vector3(0f, -150f), ", System.IO.File.ReadAllText(file));
	}
}
