// Stand-in for the analytics SDK: no data leaves the machine. Each call is logged and the values it
// got are kept.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static string appKey { get; private set; }
        public static string channelId { get; private set; }
        public static bool logEnabled { get; private set; }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Analytics start " + appKey + " " + channelId);
            Analytics.appKey = appKey;
            Analytics.channelId = channelId;
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("Analytics log " + value);
            logEnabled = value;
        }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore_RemoveAd }

        public static double cash { get; private set; }
        public static PaySource source { get; private set; }
        public static double coin { get; private set; }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Debug.Log("Analytics pay " + cash + " " + source + " " + coin);
            GA.cash = cash;
            GA.source = source;
            GA.coin = coin;
        }
    }
}
