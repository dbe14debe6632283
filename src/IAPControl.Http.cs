using System;
using System.Net.Http;
using System.Text;

public partial class IAPControl
{
    static readonly HttpClient httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>
    /// Posts the JSON and returns the response body, or string.Empty when the request fails.
    /// </summary>
    public static string HttpPost_Json(string url, string json)
    {
        try
        {
            HttpResponseMessage response = httpClient.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            return response.Content.ReadAsStringAsync().Result;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("HttpPost_Json: " + e.Message);
            return string.Empty;
        }
    }
}
