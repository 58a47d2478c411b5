/*
 * Drives the game through Play to check three front-end features: the interstitial advert shown
 * when a level ends, a debug tool that logs and deletes per-level scores stored in PlayerPrefs
 * under the level number as key, and the grid of level buttons built on the start scene.
 */
using UnityEngine;
using Xunit;

public class AdvertTests
{
	[Fact]
	public void ALevelsEndAsksTheServerThenLoadsShowsAndClosesAnInterstitial()
	{
		MapTests.ToMap(() => MapTests.Reach(2));
		// Opening level 2's panel, pressing Continue and dismissing the goal banner puts the board
		// in play, so that EndTests.LastMove can end the level with 1000 points.
		Play.Run("click " + MapTests.ButtonOf(2), "wait 2", "click Continue", "wait 3", "click BarPanel", "wait 2");
		EndTests.LastMove(1000);
		Assert.NotNull(GameObject.Find("result_Panel"));
		Assert.True(Play.Logged("HandleInterstitialLoaded"));
		Assert.True(Play.Logged("HandleInterstitialOpened"));
		Assert.True(Play.Logged("HandleInterstitialClosed"));
	}
}

public class DebugToolTests
{
	[Fact]
	public void PrefsDataToolLogsAndClearsEveryLevelsScore()
	{
		Play.Start(0);
		Play.Run("wait 3");
		PlayerPrefs.SetInt("1", 700);
		PlayerPrefs.SetInt("10", 900);
		Play.Run("click InitPlayerPrefsData CheckData");
		Assert.True(Play.Logged("关卡：1  分数：700"));
		Assert.True(Play.Logged("关卡：10  分数：900"));
		Play.Run("click InitPlayerPrefsData ClearData");
		Assert.False(PlayerPrefs.HasKey("1"));
		Assert.False(PlayerPrefs.HasKey("10"));
	}
}

public class SubLevelTests
{
	[Fact]
	public void SubLevelCreatorFillsItsGridWithTwentyLevelButtons()
	{
		Play.Start(0);
		Play.Run("frames 2");
		Transform grid = GameObject.Find("SubLevels").transform;
		Assert.Equal(20, grid.childCount);
		Assert.Equal("Level7", grid.GetChild(7).GetComponent<GSUIClick>().MethodName);
		Assert.Equal("Start", grid.GetChild(7).GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(new Vector3(400, -200, 0), grid.GetChild(7).localPosition);
	}
}
