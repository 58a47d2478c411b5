using UnityEngine;
using Xunit;

public class AdvertTests
{
	[Fact]
	public void ShowAdmobAsksTheServerThenLoadsShowsAndClosesAnInterstitial()
	{
		Play.Start(0);
		Play.Run("wait 1");
		AdvertismentCtrl.SendMsgAdmob(AdvertismentCtrl.show_admob);
		Play.Run("frames 2");
		Assert.True(Play.Logged("HandleInterstitialLoaded"));
		Assert.True(Play.Logged("HandleInterstitialOpened"));
		Assert.True(Play.Logged("HandleInterstitialClosed"));
	}
}
