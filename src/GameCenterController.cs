using UnityEngine;

/// <summary>
/// ios排行榜
/// </summary>
public class GameCenterController : MonoBehaviour
{
    bool GameCenterState;
    string userInfo;  
    
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void HandleAuthenticated(bool success)
    {
        
    }
    
    /// <summary>
    /// Returns false on every call, and no leaderboard is opened.
    /// </summary>
    public  bool OpenPaiHang()
    {
        
        return false;
    }
    /// <summary>
    /// score and board are not read, and false is returned for any input.
    /// </summary>
    public  bool ReportScore(long score,string board )
    {
        
        return false;
    }
    void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }

  
}
