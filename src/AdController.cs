using UnityEngine;
//广告管理器
public class AdController
{
    /// <summary>
    /// Eager static instance. The class simply forwards each call to the CSJ controller.
    /// </summary>
    public static AdController adControllerInsta = new AdController();
    /// <summary>
    /// 初始化广告
    /// </summary>
    /// <param name="adType">广告类型</param>
    /// <param name="appId">appID</param>
    /// <param name="adUnitId">广告Code</param>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // Each ad type is started separately, and the call passes straight through.
        CSJAdController.GetAdController().InitAd(adType, appId, adUnitId);
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitialAd()
    {
        CSJAdController.GetAdController().ShowInteractionAd();
    }
    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowRewardBasedVideoAd()
    {
        // All three reward outcomes lead to empty methods, so a reward has no effect here.
        CSJAdController.GetAdController().ShowRewardVideoAd(DoUserReward, DoNoUserReward, DoNoRewardVedioAd);
    }
    /// <summary>
    /// 停止显示横幅广告
    /// </summary>
    public void StopBanner()
    {
        // Forwards only. What stopping the banner does depends on the CSJ controller.
        CSJAdController.GetAdController().StopBanner();
    }
    /// <summary>
    /// 给奖励
    /// </summary>
    public void DoUserReward()
    {
    }
    /// <summary>
    /// 没给奖励
    /// </summary>
    public void DoNoUserReward()
    {
    }
    /// <summary>
    /// 没获取到视频广告
    /// </summary>
    public void DoNoRewardVedioAd()
    {
    }
}
