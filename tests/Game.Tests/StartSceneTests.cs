/*
 * Drives scene 0 through the Play harness and checks what the start screen sets up: PlayerPrefs,
 * the myglobal and Recieve statics, scene objects and the harness log. Each test calls Play.Start
 * and then feeds Play.Run steps in order, so each assert depends on the state the earlier steps
 * left behind.
 */
using UnityEngine;
using Xunit;

public class StartSceneTests
{
	[Fact]
	public void StartScreenLogsInAndShowsTheVersion()
	{
		Play.Start(0);
		// Three seconds lets start-up init finish; after that a fresh profile must hold 1000 coins
		// and maxLevel 10.
		Play.Run("wait 3");
		Assert.Equal("1.0.0", Play.Text("version"));
		Assert.True(myglobal.isInitSuccess);
		Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
		Assert.Equal(10, myglobal.maxLevel);
		Assert.Equal(new Vector3(-269f, 427f, 38f), GameObject.Find("logo").transform.position);
		Assert.True(Play.Find<Collider>("startButton").enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TestLoginRefusesEmptyOrIllegalAccountsAndInitsAGoodOne()
	{
		Play.Start(0);
		// The first click, with nothing typed, must be refused, and so must "a-b"; only "tester_1"
		// reaches PLAYER_ACCOUNT and Recieve.account.
		Play.Run("wait 2", "click testLogin");
		Assert.True(Play.Logged("帐号不能为空"));
		Play.Run("type testInput a-b", "click testLogin");
		Assert.True(Play.Logged("非法字符"));
		Assert.Equal("", PlayerPrefs.GetString("PLAYER_ACCOUNT"));
		Play.Run("type testInput tester_1", "click testLogin", "frames 2");
		Assert.Equal("tester_1", PlayerPrefs.GetString("PLAYER_ACCOUNT"));
		Assert.Equal("tester_1", Recieve.account);
		// Exactly two "init data ok" lines are required, so a skipped or repeated init fails the
		// test.
		Assert.Equal(2, Play.Log.FindAll(l => l.StartsWith("init data ok")).Count);
	}

	[Fact]
	public void SettingsSoundHelpInfoAndRate()
	{
		Play.Start(0);
		Play.Run("wait 3", "click setButton", "wait 1");
		Assert.NotNull(GameObject.Find("soundButton"));
		Assert.NotNull(GameObject.Find("SetSprite"));
		Play.Run("click soundButton");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("soundOff", Play.Find<UISprite>("soundButton_bg").spriteName);
		// The button toggles: the first click mutes and shows the soundOff sprite, and the second
		// restores volume 1.
		Play.Run("click soundButton");
		Assert.Equal(1f, AudioListener.volume);

		Play.Run("click explainButton", "wait 1");
		Assert.False(ItemUIManager.canSign);
		Assert.Equal(0f, GameObject.Find("one").transform.position.x, 0);
		Play.Run("click nextButton", "wait 1");
		Assert.Equal(0f, GameObject.Find("two").transform.position.x, 0);
		// Page one comes first, then page two, then three more next clicks; the last of these
		// destroys the panel, and canSign, false while help was open, is true again.
		Play.Run("click nextButton", "wait 1", "click nextButton", "wait 1", "click nextButton", "wait 1");
		Assert.Null(GameObject.Find("explainPanel(Clone)"));
		Assert.True(ItemUIManager.canSign);

		Play.Run("click BrivaNiaButton", "wait 1");
		Assert.Equal(new Vector3(0, 0, -200), GameObject.Find("BrivaNiaPanel(Clone)").transform.position);
		Play.Run("click backButton", "wait 1");
		Assert.Null(GameObject.Find("BrivaNiaPanel(Clone)"));

		Play.Run("click likeButton");
		Assert.True(Play.Logged("[OpenURL] market://details?id="));

		Play.Run("click setButton", "wait 1");
		Assert.Null(GameObject.Find("soundButton"));
		Assert.Null(GameObject.Find("SetSprite"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlaySignsInOnceADayThenLoadsTheMap()
	{
		Play.Start(0);
		Play.Run("wait 3", "click startButton", "frames 1");
		Assert.NotNull(GameObject.Find("SignPanel"));
		Play.Run("click signButton", "wait 2");
		// Signing adds 100 to the 1000 start coins and stores today's date; scene 3 loads at once
		// and gives way to scene 1 about three seconds later.
		Assert.Equal(1100, PlayerPrefs.GetInt("coinNum"));
		Assert.Equal(SignLogicController.Today(), PlayerPrefs.GetString("LastSignDate"));
		Assert.Equal(3, Engine.loadedLevel);
		Play.Run("wait 3");
		Assert.Equal(1, Engine.loadedLevel);
	}

	[Fact]
	public void PlayWithoutSigningAgainTheSameDayGoesStraightToLoading()
	{
		Play.Start(0);
		// A date already stored for today makes startButton skip the sign panel.
		PlayerPrefs.SetString("LastSignDate", SignLogicController.Today());
		Play.Run("wait 3", "click startButton", "frames 1");
		Assert.Null(GameObject.Find("SignPanel"));
		Assert.Equal(3, Engine.loadedLevel);
	}

	[Fact]
	public void NetworkErrorShowsTheTipAndSureRetries()
	{
		Play.Start(0);
		Play.Run("network off", "wait 3");
		Assert.False(myglobal.isInitSuccess);
		Assert.Equal("网络异常，请检查网络后重试", Play.Text("tipsText"));
		// tipsBack only hides the tip, so startButton shows it again until tipsSure, with the
		// network back on, reruns init.
		Play.Run("click tipsBack");
		Assert.Null(GameObject.Find("tipsPanel"));
		Play.Run("click startButton", "frames 2");
		Assert.NotNull(GameObject.Find("tipsPanel"));
		Play.Run("network on", "click tipsSure", "frames 2");
		Assert.Null(GameObject.Find("tipsPanel"));
		Assert.True(myglobal.isInitSuccess);
	}
}
