/*
 * Requests one interstitial ad at a time and shows it as soon as it loads. Request_Interstitial
 * shows the loading indicator and calls RequestInterstitial, which destroys any previous ad and
 * creates a new one for the unit ID from GetUnitId. It then subscribes the five lifecycle handlers
 * and starts loading. The loaded handler hides the indicator and shows the ad, while the failure
 * handler logs the error and hides the indicator. Request, destroy and show all share the single
 * interstitial field, so each new request replaces the last ad.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdvertismentCtrl : MonoBehaviour
{
    private InterstitialAd interstitial;
    /// <summary>
    /// Admob 广告
    /// </summary>
    public const string show_admob = "show_admob";
    public const string adInit = "adInit";

    /// <summary>
    /// Static backing field written only through the OutputMessage setter, since the property has
    /// no getter.
    /// </summary>
    private static string outputMessage = string.Empty;
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    bool isInitAD = false;


    /// <summary>
    /// Wraps str in a SeverInfo.MsgData tagged SHOW_ADMOB and hands it to
    /// AFEngine.MsgDispatch.SendMsg; it is static, so no instance is needed.
    /// </summary>
    public static void SendMsgAdmob(string str)
    {
        SeverInfo.MsgData data = new SeverInfo.MsgData();
        data.type = SeverInfo.MsgType.SHOW_ADMOB;
        data.msg = str;
        AFEngine.MsgDispatch.SendMsg(1, data, true);
    }

    /// <summary>
    /// Read at request time, so a change takes effect on the next request; a null or empty value
    /// selects the hardcoded fallback.
    /// </summary>
    public static string AdappId = string.Empty;
    public static string AdUnitId = string.Empty;

    private string GetAppId()
    {
        string adappId = AdappId;
        if (string.IsNullOrEmpty(adappId))
        {
            adappId = "ca-app-pub-3940256099942544~3347511713";
        }
        return adappId;
    }

    private string GetUnitId()
    {
        string unitId = AdUnitId;
        if (string.IsNullOrEmpty(unitId))
        {
            unitId = "ca-app-pub-3940256099942544/1033173712";
        }
        return unitId; ;
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }



    /// <summary>
    /// The param argument is not used.
    /// </summary>
    public void Request_Interstitial(object param = null)
    {
        Recieve.ShowLoading();
        RequestInterstitial();
    }
    #region Interstitial
    private void RequestInterstitial()
    {
        string adUnitId = GetUnitId();
        Debug.LogError("AdUnitId ===================> " + adUnitId);
        // Destroys the previous ad before the field is overwritten, so an earlier ad does not stay
        // alive with its handlers still attached.
        Destroyinterstitial();
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Load the interstitial with the request.
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// The field keeps the destroyed reference until the next request replaces it.
    /// </summary>
    public void Destroyinterstitial()
    {
        if (interstitial != null)
        {
           
            interstitial.Destroy();
            
           
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
        // Hides the indicator before showing, so it does not sit over the ad.
        Recieve.DestroyLoading();
      
        ShowInterstitial();
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogError(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
       
       
        // Failure also hides the indicator, so both load outcomes close what Request_Interstitial
        // opened; no retry is made.
        Recieve.DestroyLoading();
       
    }
    //广告显示出来接收回调
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    //广告关掉时执行方法
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }
    //广告产生锐击跳转第三方程序回调
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion
    /// <summary>
    /// Reached from the loaded event, so IsLoaded is normally true; the check still prevents
    /// showing an ad that is not ready.
    /// </summary>
    void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Debug.LogError("Interstitial is not ready yet");
        }
    }
}
