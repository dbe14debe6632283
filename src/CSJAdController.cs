/*
 * Bridges game code to ad calls on the current Android activity through JNI. GetAdController
 * lazily builds one GameObject holding this component, and its Awake caches the activity before
 * any call uses it. InitAd, ShowRewardVideoAd, ShowInteractionAd and StopBanner forward to Java
 * methods of the same name. ShowRewardVideoAd first stores three callbacks, which DoRewardVerify,
 * DoNotRewardVerify and DoNoRewardVideoAd later run.
 */
using UnityEngine;

public class CSJAdController : MonoBehaviour
{
    static CSJAdController csjAdControllerInsta;

    public static CSJAdController GetAdController()
    {
        // AddComponent runs Awake at once on the new active object, so mJo is set before the
        // instance is returned.
        if (csjAdControllerInsta == null)
        {
            GameObject go = new GameObject();
            go.name = "CSJAdController";
            csjAdControllerInsta = go.AddComponent<CSJAdController>();
        }
        return csjAdControllerInsta;
    }

    public AdCallBack doUserReward;
    public AdCallBack doNoUserReward;
    public AdCallBack doNoRewardVedioAd;

    /// <summary>
    /// These are static, so all instances share the activity handle, and Awake on any later
    /// instance overwrites it.
    /// </summary>
    static AndroidJavaClass mJc;
    static AndroidJavaObject mJo;

    private void Awake()
    {
        mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mJo = mJc.GetStatic<AndroidJavaObject>("currentActivity");
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // The Java side gets the ad type as a string code: Banner is "1", Interstitial "2" and
        // Rewarded "3". Any other enum value sends nothing.
        switch(adType)
        {
            case enAdType.Banner:
                {
                    mJo.Call("InitAd", new object[] { "1", appId, adUnitId });
                    break;
                }
            case enAdType.Interstitial:
                {
                    mJo.Call("InitAd", new object[] { "2", appId, adUnitId });
                    break;
                }
            case enAdType.Rewarded:
                {
                    mJo.Call("InitAd", new object[] { "3", appId, adUnitId });
                    break;
                }
        }
    }
    /// <summary>
    /// These callbacks replace any stored earlier and stay until the next call.
    /// </summary>
    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;

        mJo.Call("ShowRewardVideoAd");
    }
    public void ShowInteractionAd()
    {
        mJo.Call("ShowInteractionAd");
    }
    public void StopBanner()
    {
        mJo.Call("StopBanner");
    }


    /// <summary>
    /// Each Do method runs its stored callback and does nothing if none was set.
    /// </summary>
    public void DoRewardVerify()
    {
        if (doUserReward != null) doUserReward();
    }
    public void DoNotRewardVerify()
    {
        if (doNoUserReward != null) doNoUserReward();
    }
    public void DoNoRewardVideoAd()
    {
        if (doNoRewardVedioAd != null) doNoRewardVedioAd();
    }

}
