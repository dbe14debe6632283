using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

//Admob广告控制器
public class AdmobController
{
    /// <summary>
    /// Process-wide single instance. The handlers are attached through this instance, never through
    /// a new object.
    /// </summary>
    private static AdmobController admobControllerInsta = new AdmobController();
    public static AdmobController GetAdController()
    {
        return admobControllerInsta;
    }
    /// <summary>
    /// One ad unit per type. A second InitAd for the same type throws from Dictionary.Add before
    /// any loading starts.
    /// </summary>
    private Dictionary<enAdType, string> adUnitIds = new Dictionary<enAdType, string>();
    private InterstitialAd interstitialAd;//插屏广告
    private RewardBasedVideoAd rewardBasedVideoAd;//奖赏广告
    private BannerView bannerView;//旗帜广告
    private bool isVedioFinish = false;

    /// <summary>
    /// 加载显示横幅广告
    /// </summary>
    void LoadBannerAd()
    {
        // Each call creates a new BannerView. The old one is never destroyed here.
        bannerView = new BannerView(adUnitIds[enAdType.Banner], AdSize.SmartBanner, AdPosition.Bottom);
        // Load a banner ad.
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }
    /// <summary>
    /// 加载插屏广告
    /// </summary>
    void LoadinterstitialAd()
    {
        // A new InterstitialAd is created on every load, including after each close, and handlers
        // are attached to that fresh object; the previous one is destroyed first.
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
        interstitialAd = new InterstitialAd(adUnitIds[enAdType.Interstitial]);
        // Called when the ad fails to load.
        interstitialAd.OnAdFailedToLoad += HandlerOnInterstitialAdFailedToLoad;
        // Called when an ad is shown.
        interstitialAd.OnAdOpening += HandlerOnInterstitialAdOpening;
        // Called when the ad is loaded.
        interstitialAd.OnAdLoaded += HandlerOnInterstitialAdLoaded;
        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandlerOnInterstitialAdClosed;
        // Load an interstitial ad
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }
    /// <summary>
    /// 加载奖赏视频广告
    /// </summary>
    void LoadRewardBasedVideoAd()
    {
        // Needs InitAd for Rewarded to have run first, or rewardBasedVideoAd is null and this
        // throws.
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), adUnitIds[enAdType.Rewarded]);
    }
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // The ID is stored before loading because the Load methods read it back from this
        // dictionary. appId is not used.
        adUnitIds.Add(adType, adUnitId);
        switch (adType)
        {
            case enAdType.Banner:
                LoadBannerAd();
                break;
            case enAdType.Interstitial:
                LoadinterstitialAd();
                break;
            case enAdType.Rewarded:
                //奖赏广告
                rewardBasedVideoAd = RewardBasedVideoAd.Instance;
                // 当加载奖赏广告时调用。
                rewardBasedVideoAd.OnAdLoaded += admobControllerInsta.HandlerOnRewardBasedVideoAdLoaded;
                // 奖赏广告未能加载时调用。
                rewardBasedVideoAd.OnAdFailedToLoad += admobControllerInsta.HandlerOnRewardBasedVideoAdFailedToLoad;
                // 当奖赏广告以全屏打开时调用。
                rewardBasedVideoAd.OnAdOpening += admobControllerInsta.HandlerOnRewardBasedVideoAdOpening;
                // 当奖赏广告开始播放时调用。
                rewardBasedVideoAd.OnAdStarted += admobControllerInsta.HandlerOnRewardBasedVideoAdStarted;
                // 当用户关闭奖赏广告时调用。
                rewardBasedVideoAd.OnAdClosed += admobControllerInsta.HandlerOnRewardBasedVideoAdClosed;
                // 当用户触发奖赏广告的奖赏时调用。
                rewardBasedVideoAd.OnAdRewarded += admobControllerInsta.HandlerOnRewardBasedVideoAdRewarded;
                // 当广告引导用户离开应用程序时调用。
                rewardBasedVideoAd.OnAdLeavingApplication += admobControllerInsta.HandlerOnRewardBasedVideoAdLeavingApplication;
                // 当奖赏广告视频完成播放时调用。
                rewardBasedVideoAd.OnAdCompleted += admobControllerInsta.HandlerOnRewardBasedVideoAdCompleted;
                LoadRewardBasedVideoAd();
                break;
        }
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitialAd()
    {
        // Throws if Interstitial was never initialised. When nothing is loaded, the call logs and
        // loads again, as the reward video does.
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            Debug.Log("没有可显示的广告");
            LoadinterstitialAd();
        }
    }
    AdCallBack doUserReward;
    AdCallBack doNoUserReward;
    AdCallBack doNoRewardVedioAd;
    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        // The callbacks are saved before showing because the ad handlers call them later. A new
        // call replaces the previous ones.
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
            return;
        }
        else
        {
            Debug.Log("没有可显示的广告");
            // Reloads only after this failure path. After a successful show, the close handler
            // starts the reload.
            if (doNoRewardVedioAd != null)
            {
                doNoRewardVedioAd();
            }
        }
        //由于插屏广告和视频广告只能显示一次，显示完几后需要隐藏，所以需要再次申请广告
        LoadRewardBasedVideoAd();
    }
    /// <summary>
    /// 停止横幅广告
    /// </summary>
    public void StopBanner()
    {
    }

    //---插屏广告回调---

    /// <summary>
    /// 当显示插屏广告时调用。
    /// </summary>
    public void HandlerOnInterstitialAdOpening(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdAdOpening");
    }
    /// <summary>
    /// 插屏广告未能加载时调用。
    /// </summary>
    public void HandlerOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdFailedToLoad");
    }
    /// <summary>
    /// 当插屏加载时广告调用。
    /// </summary>
    public void HandlerOnInterstitialAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdLoaded");
    }
    /// <summary>
    /// 当用户点击插屏广告上的关闭按钮时调用。
    /// </summary>
    public void HandlerOnInterstitialAdClosed(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdClosed");
        //由于插屏广告和视频广告只能显示一次，显示完几后需要隐藏，所以需要再次申请广告
        LoadinterstitialAd();
    }
    //---视频广告回调---

    /// <summary>
    /// 当加载奖赏广告时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLoaded");
    }
    /// <summary>
    /// 当奖赏广告未能加载时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdFailedToLoad");
    }
    /// <summary>
    /// 当奖赏广告以全屏打开时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdOpening(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdOpening");
    }
    /// <summary>
    /// 当奖赏广告开始播放时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdStarted(object sender, EventArgs args)
    {
        //广告开始后；游戏设置为暂停
        Time.timeScale = 0;
        isVedioFinish = false;
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdStarted");
    }
    /// <summary>
    /// 当用户关闭奖赏广告时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdClosed(object sender, EventArgs args)
    {
        //广告结束后；游戏设置为播放
        Time.timeScale = 1;
        if (isVedioFinish == false)
        {
            if (doNoUserReward != null)
            {
                doNoUserReward();
            }
        }
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdClosed");
        //由于插屏广告和视频广告只能显示一次，显示完几后需要隐藏，所以需要再次申请广告
        LoadRewardBasedVideoAd();
    }
    /// <summary>
    /// 当用户触发奖赏广告的奖赏时调用。看广告完成后
    /// </summary>
    public void HandlerOnRewardBasedVideoAdRewarded(object sender, Reward args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdRewarded: " + args.Type);
        // Set before the close event, so the close handler knows the reward was already given.
        isVedioFinish = true;
        if (doUserReward != null)
        {
            doUserReward();
        }
    }
    /// <summary>
    /// 当广告引导用户离开应用程序时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLeavingApplication");
    }
    /// <summary>
    /// 当奖赏广告视频完成播放时调用。
    /// </summary>
    public void HandlerOnRewardBasedVideoAdCompleted(object sender, EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdCompleted");
    }

}
