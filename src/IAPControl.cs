using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 内购数据
/// </summary>
public class iapData
{
    public string iapString;
    public double rmb;

    public iapData(string iapString, double rmb)
    {
        this.iapString = iapString;
        this.rmb = rmb;
    }
}

/// <summary>
/// 向苹果验证回执后，
/// 返回的数据解析后的类
/// </summary>
public class clProvideContentResult
{
    public string purchaseDate;
    public string strBid;
    public string strProductId;
    public string strTransactionId;
    public int iQuantity;
    public int iStatus;
    public byte isProduct;

    public clProvideContentResult()
    {

    }
}

public partial class IAPControl : MonoBehaviour
{
    /// <summary>
    /// 初始化IOS和Native之间的通信
    /// </summary>
    [DllImport("__Internal")]
    public static extern void InitIAPManager();

    /// <summary>
    /// 客户端检查一次是否开启了内购功能
    /// </summary>
    [DllImport("__Internal")]
    public static extern bool IsProductAvailable();

    /// <summary>
    /// 根据产品的名称信息向苹果请求确切的信息
    /// </summary>
    [DllImport("__Internal")]
    public static extern void RequstProductInfo(string s);

    /// <summary>
    /// 根据产品的名称信息向苹果发起购买请求
    /// </summary>
    [DllImport("__Internal")]
    public static extern void BuyProduct(string s);

    /// <summary>
    /// 恢复非消耗性内购
    /// </summary>
    [DllImport("__Internal")]
    public static extern void RestoreProduct(string s);

    /// <summary>
    /// 告诉苹果已经完成了一次内购事件
    /// </summary>
    [DllImport("__Internal")]
    public static extern void FinishDeal(string s);

    /// <summary>
    /// 获取idfa
    /// </summary>
    /// <returns></returns>
    [DllImport("__Internal")]
    public static extern string GetIdfa();

    //----------------------------------------------
    
    public static IAPControl iapControlInsta = new IAPControl();
    public static Dictionary<enIAP,iapData> iapDatas = new Dictionary<enIAP, iapData>()
    {
        { enIAP.REMOVEAD, new iapData("com.selnero.zjbdny.removead", 12d) }
    }; //key:enIAP value:iapData
    static enIAP currentIap = enIAP.NULL;   
    public static clProvideContentResult provideContentResult; //客户端收到苹果返回的信息后，解析到的订单数据
    static string provideContent = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public static void InitIAP()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //provideContent是C++传过来的支付成功数据
    public void ProvideContent(string s)
    {
        provideContent = s;
        Debug.Log("回执：" + s);   //回执是苹果提供的
        provideContentResult = CheckProvideContent(s);
        Debug.Log("provideContentResult = " + provideContentResult);
        if (provideContentResult == null) return;

        iapData iapData = null;
        foreach (var pair in iapDatas)
        {
            if (pair.Value.iapString == provideContentResult.strProductId)
            {
                iapData = pair.Value;
                break;
            }
        }
        if (iapData == null)
        {
            FinishDealWithInitProvideContent(provideContentResult.strTransactionId);
            return;
        }
        //去除广告的内购
        if (provideContentResult.strProductId == iapDatas[enIAP.REMOVEAD].iapString)
        {
            //购买道具
            PlayerPrefs.SetInt(CommonDefine.isShowAdKey, 0);
            CommonDefine.isShowAd = false;
#if UNITY_IPHONE || UNITY_ANDROID
            AdController.adControllerInsta.StopBanner();
#endif
            string prompt = "去除广告成功";
            if (!CommonDefine.isChinese)
            {
                prompt = "Remove ad success";
            }
            GameManager.gameManagerInsta.ShowPromptText(prompt, false);
            Umeng.GA.Pay(iapData.rmb, Umeng.GA.PaySource.AppStore_RemoveAd, 0d);
            FinishDealWithInitProvideContent(provideContentResult.strTransactionId);
        }
    }

    public static void Buy(enIAP iap)
    {   
    }

    public static void Restore(enIAP iap)
    {
    }

    /// <summary>
    /// 苹果通知取消购买
    /// </summary>
    public void CancleBuy(string s)
    {
    }

    /// <summary>
    /// 苹果通知购买成功
    /// </summary>
    public void CommitBuy(string s)
    {
    }

    /// <summary>
    /// 没有需要恢复的购买
    /// </summary>
    public void NoRestoreProduct()
    {
        string prompt = "无商品可供恢复购买！";
        if (!CommonDefine.isChinese)
        {
            prompt = "No Restore";
        }
        GameManager.gameManagerInsta.ShowPromptText(prompt, true);
    }

    /// <summary>
    /// 调用FinishDeal告诉苹果已经结束了此次内购，可以通知下次其他内购
    /// </summary>
    public void FinishDealWithInitProvideContent(string s)
    {
        FinishDeal(s);
        provideContent = string.Empty;
    }

    /// <summary>
    /// 客户端收到苹果的回执后进行验证
    /// </summary>
    public bool CheckProvideContent()
    {
        if (provideContent == string.Empty) return false;
        ProvideContent(provideContent);
        return true;
    }

    /// <summary>
    /// 将回执发送向苹果验证，
    /// 防止越狱内购
    /// </summary>
    /// <param name="provideContent"></param>
    /// <returns></returns>
    public static clProvideContentResult CheckProvideContent(string provideContent)
    {
        string strJson = "{\"receipt-data\":\"" + provideContent + "\"}";
        clProvideContentResult checkResult = GetIOSOrderInfo(HttpPost_Json("https://buy.itunes.apple.com/verifyReceipt", strJson));
        if (checkResult == null)
        {
            checkResult = GetIOSOrderInfo(HttpPost_Json("https://sandbox.itunes.apple.com/verifyReceipt", strJson));
        }
        return checkResult;
    }

    private static clProvideContentResult GetIOSOrderInfo(string strResponse)
    {
        clProvideContentResult checkResult = new clProvideContentResult();

        int startIndex, endIndex;
        String searchStr;

        searchStr = "\"purchase_date\":\"";
        startIndex = strResponse.IndexOf(searchStr, 0);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("\"", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.purchaseDate = strResponse.Substring(startIndex, endIndex - startIndex);
        }
        else
        {
            return null;
        }
        searchStr = "\"bid\":\"";
        startIndex = strResponse.IndexOf(searchStr, 0);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("\"", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.strBid = strResponse.Substring(startIndex, endIndex - startIndex);
        }
        else
        {
            return null;
        }
        searchStr = "\"product_id\":\"";
        startIndex = strResponse.IndexOf(searchStr, 0);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("\"", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.strProductId = strResponse.Substring(startIndex, endIndex - startIndex);
        }
        else
        {
            return null;
        }
        searchStr = "\"original_transaction_id\":\"";
        startIndex = strResponse.IndexOf(searchStr, 0);
        searchStr = "\"transaction_id\":\"";
        startIndex = strResponse.IndexOf(searchStr, startIndex + 1);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("\"", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.strTransactionId = strResponse.Substring(startIndex, endIndex - startIndex);
        }
        else
        {
            return null;
        }
        searchStr = "\"quantity\":\"";
        startIndex = strResponse.IndexOf(searchStr, 0);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("\"", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.iQuantity = Convert.ToInt32(strResponse.Substring(startIndex, endIndex - startIndex));
        }
        else
        {
            return null;
        }
        searchStr = "\"status\":";
        startIndex = strResponse.IndexOf(searchStr, 0);
        if (startIndex != -1) startIndex += searchStr.Length;
        endIndex = startIndex == -1 ? -1 : strResponse.IndexOf("}", startIndex);
        if ((startIndex != -1) && (endIndex != -1))
        {
            checkResult.iStatus = Convert.ToInt32(strResponse.Substring(startIndex, endIndex - startIndex));
        }
        else
        {
            return null;
        }
        if (checkResult.iStatus != 0)
        {
            return null;
        }
        if (checkResult.strBid != Application.identifier)
        {
            return null;
        }

        return checkResult;
    }
}
