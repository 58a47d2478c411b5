/*
 * Plays a level through the Play harness and checks the tool props end to end: buy panels, gold
 * and prop counts in PlayerPrefs, pieces and moves on Board, and the pause, settings, help, quit
 * and story panels. StartLevel opens a level, Buy runs one purchase by tool name, and Gold
 * rewrites server.json first when a buy needs coins. MapTests supplies the route through the map
 * and BoardTests a legal swap, whose move cost is measured from MoveNum 20.
 */
using UnityEngine;
using Xunit;

public class ToolTests
{
	static void StartLevel(int level)
	{
		Play.Start(2, level);
		// BarPanel is clicked, with two more seconds to settle, before any step of the calling
		// test.
		Play.Run("wait 3", "click BarPanel", "wait 2");
	}

	static void Buy(string tool)
	{
		// For example, Buy("Brush") clicks BrushButton, then BuyButton, and waits three frames and
		// a second for the purchase to land.
		Play.Run("click " + tool + "Button", "wait 1", "click BuyButton", "frames 3", "wait 1");
	}

	static int Prefs(string key) { return PlayerPrefs.GetInt(key); }

	/// The server stand-in's account holds GOLD and no props.
	static void Gold(int gold)
	{
		// CreateDirectory does nothing if the folder exists, and WriteAllText replaces any earlier
		// file, so each call sets the gold afresh.
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "server.json"), "{\"\":{\"gold\":" + gold + ",\"props\":{},\"lastSign\":\"\",\"scores\":{}}}");
	}

	[Fact]
	public void ToolChosenOnTheLevelPanelAppearsInTheGameWithItsCountAndUsedToolsStaySpentAfterARestart()
	{
		MapTests.ToMap(() =>
		{
			MapTests.Reach(2);
			// This is written after Reach(2) inside the ToMap callback: no gold, two of one prop
			// and one of the other.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "server.json"),
				"{\"player\":{\"gold\":0,\"props\":{\"2101703\":2,\"2101707\":1},\"lastSign\":\"\",\"scores\":{}}}");
		});
		Play.Run("click " + MapTests.ButtonOf(2), "wait 2", "click toolButton(Clone)");
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("toolBar"));
		Play.Run("click Continue", "wait 15");
		Assert.Equal(2, Engine.loadedLevel);
		Assert.NotNull(GameObject.Find("BombButton(Clone)"));
		Assert.Null(GameObject.Find("BrushButton(Clone)"));
		Assert.Equal("2", Play.Text("BombLabel"));
		Play.Run("click BarPanel", "wait 2", "click BombButton(Clone)", "tap 3 3", "wait 3", "click ExchangeButton", "tap 0 0", "tap 1 0", "wait 2");
		// Restarting from scene 0 on the same data path must show the used props as spent:
		// Bomb_num goes from 2 to 1 and Exchange_num from 1 to 0.
		Play.Start(0, 1, Application.persistentDataPath);
		Play.Run("wait 3");
		Assert.Equal(1, Prefs("Bomb_num"));
		Assert.Equal(0, Prefs("Exchange_num"));
	}

	[Fact]
	public void WithNoBombTheBuyPanelSellsThreeForGoldAndABombBlastsTheTappedPiece()
	{
		StartLevel(2);
		Play.Run("click BombButton", "wait 1");
		Assert.Equal("爆炸球礼包", Play.Text("buy_PanelLabel"));
		Assert.Equal("store_Bomb_buy", Play.Find<GSUIClick>("BuyButton").MethodName);
		// The price comes from the label, so coinNum is checked as StartGold minus whatever the
		// label shows.
		int price = int.Parse(Play.Text("buyButtonLabel"));
		Play.Run("click BuyButton", "frames 3", "wait 1");
		Assert.Equal(3, Prefs("Bomb_num"));
		Assert.Equal(GameServer.StartGold - price, Prefs("coinNum"));
		// One tap spends one of the three bombs, scores at least 20 and turns BombOpen off.
		Play.Run("click BombButton", "tap 3 3", "wait 3");
		Assert.Equal(2, Prefs("Bomb_num"));
		Assert.Equal("2", Play.Text("BombLabel"));
		Assert.True(ScoresManager.CurrentPoints >= 20);
		Assert.False(GameController1.BombOpen);
	}

	[Fact]
	public void BrushTurnsTheTappedPieceStripedOnceALevel()
	{
		StartLevel(2);
		Gold(3000);
		Buy("Brush");
		Assert.True(Prefs("Brush_num") > 0);
		Play.Run("click BrushButton", "tap 2 2", "wait 3");
		Assert.NotEqual(spclSta.spTypeNormal, Board.PlayingPieces[2, 2].pieceScript.spcl_type);
		Play.Run("click BrushButton", "wait 1");
		Assert.Equal("彩色魔术刷每关游戏限定使用1次。", Play.Text("Buy_sum_Label"));
		// After the once-per-level notice is closed, a swap leaves MoveNum at 19, so the brush
		// itself cost no move.
		Play.Run("click outBuyBomb_Panel", "wait 1", "swap 0 2 1 2", "wait 2");
		Assert.Equal(19, Board.MoveNum);
	}

	[Fact]
	public void ExchangeSwapsTwoNeighboursEachTimeAndGivesTheBoardBack()
	{
		StartLevel(2);
		Gold(2000);
		Buy("Exchange");
		// The scripts are kept so that Assert.Same proves the two pieces traded places, not just
		// their types.
		PieceScript a = Board.PlayingPieces[0, 0].pieceScript, b = Board.PlayingPieces[1, 0].pieceScript;
		Play.Run("click ExchangeButton", "tap 0 0", "tap 1 0", "wait 2");
		Assert.Same(b, Board.PlayingPieces[0, 0].pieceScript);
		Assert.Same(a, Board.PlayingPieces[1, 0].pieceScript);
		Assert.False(a.ExChange);
		Assert.Equal(2, Prefs("Exchange_num"));
		// Of the three bought exchanges one is used, leaving 2; the ordinary swap then costs a
		// move, from 20 to 19.
		Play.Run("swap 0 2 1 2", "wait 2");
		Assert.Equal(19, Board.MoveNum);
		PieceScript c = Board.PlayingPieces[7, 7].pieceScript;
		Play.Run("click ExchangeButton", "tap 7 7", "wait 1");
		Assert.Same(c, Board.PlayingPieces[7, 7].pieceScript);
		Assert.Equal(2, Prefs("Exchange_num"));
	}

	[Fact]
	public void EveryBuyPanelButtonReachesAMethod()
	{
		StartLevel(2);
		UIControllerGame ui = Play.Find<UIControllerGame>("MainPanel");
		// Both the buy button and the close button of each kind must name a method on
		// GameController1, so a renamed method fails here rather than on a click.
		foreach (string kind in new[] { "Bomb", "Brush", "Exchange", "addMove", "addMove2" })
		{
			ui.Show_Buy(kind);
			foreach (GameObject b in new[] { ui.BuyButton, ui.outBuyBomb_Panel })
				Assert.NotNull(typeof(GameController1).GetMethod(b.GetComponent<GSUIClick>().MethodName));
		}
		Assert.NotNull(typeof(GameController1).GetMethod("Brush_exp"));
	}

	[Fact]
	public void ABuyTheGoldCannotPayIsRefusedWithTheServersMessage()
	{
		StartLevel(2);
		// Without Gold the addMove buy is refused: addMove_num stays 0 and the tip quotes the
		// price from the label.
		Play.Run("click Game addMove_Click", "wait 1", "click BuyButton", "frames 3");
		Assert.Equal(0, Prefs("addMove_num"));
		Assert.Equal("金币不足，需要" + Play.Text("buyButtonLabel") + "金币", Play.Text("tipsText"));
	}

	[Fact]
	public void ABuyWithoutTheNetworkCanBeTriedAgain()
	{
		StartLevel(2);
		Play.Run("network off", "click BombButton", "wait 1", "click BuyButton", "frames 3");
		Assert.Equal("网络异常，请检查网络后重试", Play.Text("tipsText"));
		// The panel stays open after the error, so a second BuyButton click retries and yields 3
		// bombs.
		Play.Run("network on", "click BuyButton", "frames 3");
		Assert.Equal(3, Prefs("Bomb_num"));
	}

	[Fact]
	public void PauseStopsTheBoardSoundTogglesAndTheSetPanelOpensAndCloses()
	{
		StartLevel(2);
		// While the game is paused the swap spends no move; the second stopButton click resumes
		// play.
		Play.Run("click stopButton", "swap 0 2 1 2", "wait 2");
		Assert.Equal(20, Board.MoveNum);
		Play.Run("click stopButton", "click setButton", "wait 1", "click soundButton");
		Assert.Equal(0f, AudioListener.volume);
		Play.Run("click soundButton", "click setButton", "wait 1");
		Assert.Equal(new Vector3(-798f, -813f, -1f), GameObject.Find("setPanel").transform.localPosition);
	}

	[Fact]
	public void TheQuitPanelHoldsTheBoardAndOnEachLevelOfARunItAndTheToolButtonsReachThatLevel()
	{
		MapTests.ToMap(() => MapTests.Reach(2));
		PlayerPrefs.SetInt("Bomb_num", 2);
		for (int visit = 0; visit < 2; visit++)
		{
			Play.Run("click " + MapTests.ButtonOf(2), "wait 2", "click toolButton(Clone)", "click Continue", "wait 15", "click BarPanel", "wait 2");
			// While the quit panel is open the swap does nothing: the level stays 2 and MoveNum
			// stays 20.
			Play.Run("click exitButton", "wait 1", "swap " + string.Join(" ", BoardTests.FindSwap()), "wait 2");
			Assert.Equal("2", Play.Text("Level_num"));
			Assert.Equal(20, Board.MoveNum);
			Play.Run("click back_Game", "wait 1", "swap " + string.Join(" ", BoardTests.FindSwap()), "wait 2", "click BombButton(Clone)");
			Assert.Null(GameObject.Find("OutPanel(Clone)"));
			Assert.Equal(19, Board.MoveNum);
			Assert.True(GameController1.BombOpen);
			Play.Run("click BombButton(Clone)", "click exitButton", "wait 1", "click OKout", "wait 5");
			Assert.Equal(1, Engine.loadedLevel);
		}
	}

	[Fact]
	public void HelpPagesTurnOnATapAndCloseAfterTheLastGivingTheMenuBack()
	{
		StartLevel(2);
		Play.Run("click explainButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1");
		Assert.Null(GameObject.Find("explainPanel(Clone)"));
		Play.Run("click exitButton");
	}

	[Fact]
	public void UnderSixMovesTheFiveMovesButtonBuysOnATapAndThenAddsFive()
	{
		StartLevel(2);
		Gold(5000);
		// From 6, one swap leaves 5, which brings up addMoveButton; the bought pack shows 3, and
		// one tap adds five, giving 10.
		Board.MoveNum = 6;
		Play.Run("swap " + string.Join(" ", BoardTests.FindSwap()), "wait 3", "click addMoveButton(Clone)", "wait 1", "click BuyButton", "frames 3", "wait 1");
		Assert.Equal("3", Play.Text("addMoveLabel"));
		Play.Run("click addMoveButton(Clone)", "frames 3");
		Assert.Equal(10, Board.MoveNum);
	}

	[Fact]
	public void StoryAfterLevelTenAdvancesOnATapAndByItselfThenFreesTheResultButtons()
	{
		StartLevel(10);
		UIControllerGame ui = Play.Find<UIControllerGame>("MainPanel");
		Collider next = ui.NextButton.GetComponent<Collider>();
		// Scoring one point over targetScore[2] and showing the over panel for level 10 starts the
		// story dialogue.
		ScoresManager.AddPoints(Board.targetScore[2] + 1);
		ui.ShowOverPanel(10, ScoresManager.CurrentPoints, true);
		Play.Run("wait 5");
		Assert.Equal("勇士，前面的路有洞又有石头。", Play.Text("Dialogue_label"));
		Assert.False(next.enabled);
		Play.Run("click DialoguePanel");
		Assert.Equal("哈哈，你过不去的！", Play.Text("Dialogue_label"));
		// Waiting 4.1 seconds advances a line without a click; after the last line and 20 more
		// frames the panel is gone and Next is enabled.
		Play.Run("wait 4.1");
		Assert.Equal("小心那些奶油！", Play.Text("Dialogue_label"));
		Play.Run("wait 4.1", "frames 20");
		Assert.Null(GameObject.Find("DialoguePanel"));
		Assert.True(next.enabled);
	}

	[Fact]
	public void MapShowsTheBannerAdvert()
	{
		MapTests.ToMap();
		// Only the log is checked here, for the banner advert's finished entry.
		Assert.True(Play.Logged("[SDK] advert GC_banner finished"));
	}
}
