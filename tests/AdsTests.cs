using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Ads, analytics, the purchase prompt and the analytics demo menu, on their stand-ins.</summary>
public class AdsTests
{
    // A player resting on the floor walks to the door beside it.
    const string WalkToDoor = "2,Player,0,-2.15,0,0,0,0,3,DiBan,0,-3,0,0,0,0,4,Men,1.5,-2,0,0,0,0";

    static AndroidJavaObject Activity =>
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    /// <summary>
    /// Keeps the recorded calls with the given method name, each as its arguments joined by commas,
    /// so InitAd's three arguments read as the single string asserted below.
    /// </summary>
    static string[] Calls(string method) =>
        Activity.calls.Where(c => c.Key == method).Select(c => string.Join(",", c.Value)).ToArray();

    [Fact]
    public void AnInterstitialFollowsALevelAboveThreeAtMostOnceInTenSecondsAndNotWhenAdsAreOff()
    {
        using var game = new TestGame(withRepoAssets: false);
        for (int n = 1; n <= 7; n++) game.WriteLevel(n, WalkToDoor, "");
        // With level 1 counted as cleared, the game resumes at level 2, which the marked
        // assertions below count from.
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 1);
        PlayerPrefs.Save();
        Activity.calls.Clear();
        game.Start();
        Assert.Equal(new[] { "2,YOUR_AD_APP_ID,YOUR_AD_PLACEMENT_ID" }, Calls("InitAd"));

        Assert.Contains("[GameOverPanel] Success", game.Run("wait 1"));
        // Ten seconds pass before the next level, so the missing ad after level 3 comes from the
        // level rule and not from the interval.
        game.Run("wait 10");
        game.Run("click NextLevelButton");
        Assert.Contains("[GameOverPanel] Success", game.Run("wait 1"));
        Assert.Empty(Calls("ShowInteractionAd"));           // levels 2 and 3

        game.Run("click NextLevelButton");
        Assert.Contains("[GameOverPanel] Success", game.Run("wait 1"));
        Assert.Single(Calls("ShowInteractionAd"));          // level 4

        game.Run("click NextLevelButton");
        Assert.Contains("[GameOverPanel] Success", game.Run("wait 1"));
        Assert.Single(Calls("ShowInteractionAd"));          // level 5, within 10 s

        CommonDefine.isShowAd = false;
        // The interval has passed again, so only isShowAd being off keeps level 6 without an ad.
        game.Run("wait 10");
        game.Run("click NextLevelButton");
        Assert.Contains("[GameOverPanel] Success", game.Run("wait 1"));
        Assert.Single(Calls("ShowInteractionAd"));          // level 6, ads off
        CommonDefine.isShowAd = true;
    }

    [Fact]
    public void RewardVideoAndStopBannerReachTheBridgeAndItsAnswersCallTheCallbacks()
    {
        using var game = new TestGame();
        game.Start();
        Activity.calls.Clear();
        AdController.adControllerInsta.ShowRewardBasedVideoAd();
        AdController.adControllerInsta.StopBanner();
        Assert.Equal(new[] { "ShowRewardVideoAd", "StopBanner" }, Activity.calls.Select(c => c.Key));

        string heard = "";
        var csj = CSJAdController.GetAdController();
        // Each Do call below runs just one of the three callbacks, and their order shows in the
        // joined string.
        csj.ShowRewardVideoAd(() => heard += "reward ", () => heard += "noReward ", () => heard += "noVideo");
        csj.DoRewardVerify();
        csj.DoNotRewardVerify();
        csj.DoNoRewardVideoAd();
        Assert.Equal("reward noReward noVideo", heard);
    }

    [Fact]
    public void AdmobWithoutAnAdLogsItAndLoadsAgainAndTheRewardVideoSaysSo()
    {
        var log = new StringWriter();
        var oldError = Console.Error;
        Console.SetError(log);
        try
        {
            int failedLoads = 0;
            RewardBasedVideoAd.Instance.OnAdFailedToLoad += (s, e) => failedLoads++;
            var admob = AdmobController.GetAdController();
            admob.InitAd(enAdType.Interstitial, "app", "interstitial");
            admob.InitAd(enAdType.Rewarded, "app", "rewarded");
            Assert.Contains("HandlerOnInterstitialAdFailedToLoad", log.ToString());
            Assert.Equal(1, failedLoads);

            admob.ShowInterstitialAd();
            // Showing with no ad loaded logs the no-ad message and then asks for another load,
            // whose failure is logged again at the very end.
            Assert.EndsWith("没有可显示的广告" + Environment.NewLine + "-----------------HandlerOnInterstitialAdFailedToLoad" + Environment.NewLine, log.ToString());

            bool noVideo = false;
            // Null reward callbacks don't throw; with no video only the third callback runs, and
            // the extra load attempt raises failedLoads to 2.
            admob.ShowRewardBasedVideoAd(null, null, () => noVideo = true);
            Assert.True(noVideo);
            Assert.Equal(2, failedLoads);
        }
        finally
        {
            Console.SetError(oldError);
        }
    }

    [Fact]
    public void TheGameAndTheExampleStartAnalyticsWithTheirChannels()
    {
        using var game = new TestGame();
        game.Start();
        Assert.Equal("TapTap", Umeng.Analytics.channelId);

        game.Start(isDemo: true);
        Assert.Equal("umeng", Umeng.Analytics.channelId);
        Assert.True(Umeng.Analytics.logEnabled);
    }

    [Fact]
    public void NoRestoreProductPromptsInRedInTheSystemLanguage()
    {
        using var game = new TestGame();
        // The UI culture picks the prompt's language, so it is saved here and restored in finally.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            game.Start();
            IAPControl.iapControlInsta.NoRestoreProduct();
            Assert.Contains("Prompt (red): No Restore", game.host.ScreenText());

            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            game.Start();
            IAPControl.iapControlInsta.NoRestoreProduct();
            Assert.Contains("Prompt (red): 无商品可供恢复购买！", game.host.ScreenText());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void EntryButtonsAskForTheirScenes()
    {
        using var game = new TestGame();
        game.Start(isDemo: true);
        // Screen y is up; the buttons stand 100, 300 and 500 from the top of a 1080-high screen.
        Assert.Equal("Scene asked for: AnalyticsEntry", game.Run("tap 400 930"));
        Assert.Equal("Scene asked for: PushDemo", game.Run("tap 400 730"));
        Assert.Equal("Scene asked for: SocialDemo", game.Run("tap 400 530"));
        // A tap 780 from the top hits no button, so nothing new is asked for and the screen still
        // shows the last request.
        Assert.Equal("Scene asked for: SocialDemo", game.Run("tap 400 300"));
    }
}
