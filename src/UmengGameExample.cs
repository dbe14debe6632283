using UnityEngine;

using Umeng;

//友盟分析例子
public class UmengGameExample : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{   //软件开始时调用 友盟API 初始化
		Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "umeng");
        // SDK logging is on only in development builds.
        Analytics.SetLogEnabled(Debug.isDebugBuild);
	}

	void OnGUI()
	{
    }
}
