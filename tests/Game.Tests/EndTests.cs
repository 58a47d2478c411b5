/*
 * Checks how a level ends: the bonus from leftover moves, the stars and the saved and ranked score
 * on a win; the out-of-moves panel with its advert and prop offers; losing and the lives it costs;
 * going on to the next level; and the HUD stars and chain praise. LastMove is the shared driver:
 * it adds points, sets the move count and plays one matching swap found by BoardTests.FindSwap,
 * then waits for either end panel.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndTests
{
	/// Plays the last move with the score at SCORE, then waits for the level to end.
	internal static void LastMove(int score, int moves = 1)
	{
		ScoresManager.AddPoints(score);
		Board.MoveNum = moves;
		Play.Run("swap " + string.Join(" ", BoardTests.FindSwap()));
		// Waits in one-second steps, at most 40 of them, until result_Panel or MoveOverPanel
		// appears, so a level that never ends fails at the asserts.
		for (int i = 0; i < 40 && GameObject.Find("result_Panel") == null && GameObject.Find("MoveOverPanel") == null; i++) Play.Run("wait 1");
	}

	/// <summary>
	/// This file holds the gold, props and scores; tests seed it and read it back.
	/// </summary>
	static string ServerFile { get { return Path.Combine(Application.persistentDataPath, "server.json"); } }

	[Fact]
	public void AWinTurnsLeftoverMovesIntoABonusShowsTheStarsAndSavesAndRanksTheScore()
	{
		BoardTests.Start(2);
		LastMove(1000, 3);
		int score = ScoresManager.CurrentPoints;
		// The swap spends one of the 3 moves; the two that are left must add a bonus, so the total
		// goes past 1000 plus two lines at 60.
		Assert.True(score > 1000 + 2 * 60, "the two leftover moves scored a bonus");
		Assert.Equal(score.ToString(), Play.Text("over_Score"));
		Assert.NotNull(GameObject.Find("Star_Copper"));
		Play.Run("wait 3");
		Assert.NotNull(GameObject.Find("Star_Silver"));
		Assert.NotNull(GameObject.Find("Star_Gold"));
		Assert.Equal(score, PlayerPrefs.GetInt("2"));
		Assert.Equal(3, PlayerPrefs.GetInt("2_star"));
		// LevelOK rising to 3 unlocks the next level.
		Assert.Equal(3, PlayerPrefs.GetInt("LevelOK"));
		Assert.Contains("\"2\":" + score, File.ReadAllText(ServerFile));
		Assert.Equal(score.ToString(), GameObject.Find("rankItem(Clone)").transform.Find("score").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OutOfMovesAnAdvertAddsFiveMovesAndPlayGoesOn()
	{
		BoardTests.Start(2);
		LastMove(0);
		Assert.NotNull(GameObject.Find("MoveOverPanel"));
		Play.Run("click watchAdvertButton", "wait 4");
		Assert.Null(GameObject.Find("MoveOverPanel"));
		Assert.Equal(5, Board.MoveNum);
		Play.Run("swap " + string.Join(" ", BoardTests.FindSwap()), "wait 2");
		Assert.Equal(4, Board.MoveNum);
		Board.MoveNum = 1;
		LastMove(0);
		// Five extra moves from the advert are offered only once per level, so the second time the
		// player runs out the button is absent.
		Assert.Null(GameObject.Find("watchAdvertButton"));
	}

	[Fact]
	public void OutOfMovesAPropAddsFiveMovesOnceThenThePanelOffersToBuy()
	{
		BoardTests.Start(2);
		Directory.CreateDirectory(Application.persistentDataPath);
		// The save is seeded with one prop and no gold: the first Continue spends the prop, and
		// the second can only offer to buy.
		File.WriteAllText(ServerFile, "{\"\":{\"gold\":0,\"props\":{\"2101706\":1},\"lastSign\":\"\",\"scores\":{}}}");
		LastMove(0);
		Play.Run("click ContinueButton", "frames 2");
		Assert.Equal(5, Board.MoveNum);
		Assert.Null(GameObject.Find("MoveOverPanel"));
		LastMove(0);
		Play.Run("click ContinueButton", "frames 2");
		Assert.NotNull(GameObject.Find("buyPromp"));
		// A move count of 0 shows that no moves were added without the prop.
		Assert.Equal(0, Board.MoveNum);
	}

	[Fact]
	public void RefusingMoreMovesShowsTheLosePanelAndSpendsALife()
	{
		BoardTests.Start(6);
		LastMove(0);
		Assert.EndsWith("/" + Board.Instance.IceNum, Play.Text("OneLabel"));
		Play.Run("click stopGameButton", "wait 1");
		Assert.NotNull(GameObject.Find("HexLosePanel(Clone)"));
		Assert.Equal(ScoresManager.CurrentPoints + "/" + Board.targetScore[0], Play.Text("hex_one_Label"));
		// Refusing costs one life, so the count is 4; replaying with Out_Button reloads scene 2
		// and spends another, leaving 3.
		Assert.Equal(4, lifeCtrl.getlife());
		Play.Run("click Out_Button", "wait 2");
		Assert.Equal(2, Engine.loadedLevel);
		Assert.Equal(3, lifeCtrl.getlife());
		Play.Run("wait 3", "click BarPanel", "wait 2");
		LastMove(0);
		Play.Run("click stopGameButton", "wait 1", "click return_Button", "frames 2");
		// return_Button sets loadScenes to 1, the map scene.
		Assert.Equal(1, myglobal.loadScenes);
	}

	[Fact]
	public void NextLevelGoesBackToTheMapAndOpensTheNewLevelsPanel()
	{
		MapTests.ToMap(() => MapTests.Reach(2));
		Play.Run("click " + MapTests.ButtonOf(2), "wait 2", "click Continue", "wait 3", "click BarPanel", "wait 2");
		Assert.Equal(2, Engine.loadedLevel);
		LastMove(1000, 2);
		Play.Run("wait 5", "click NextButton", "wait 12");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal("3", Play.Text("LevelNumLabel"));
		Assert.Equal(5, lifeCtrl.getlife());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HudStarsPopAsTheScorePassesEachTargetAndLongChainsArePraised()
	{
		BoardTests.Start(2);
		ScoresManager.AddPoints(1000);
		Play.Run("frames 1");
		Assert.NotNull(GameObject.Find("copperStar"));
		Assert.Null(GameObject.Find("silverStar"));
		ScoresManager.AddPoints(2000);
		Play.Run("frames 1");
		Assert.NotNull(GameObject.Find("goldStar"));
		// Setting clearCnt by reflection makes the next swap count as a long chain, which brings
		// up the Godlike praise.
		typeof(Board).GetField("clearCnt", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Board.Instance, 5);
		Play.Run("swap " + string.Join(" ", BoardTests.FindSwap()), "wait 1");
		Assert.NotNull(GameObject.Find("Godlike(Clone)"));
	}
}
