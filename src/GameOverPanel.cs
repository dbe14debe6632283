/*
 * Shows the pass or fail result in Chinese or English according to CommonDefine.isChinese. It
 * records progress and may show an interstitial ad, and its two buttons call back into GameManager
 * to start a level.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
	public GameObject successZhGo;
	public GameObject successEnGo;

	public GameObject failZhGo;
	public GameObject failEnGo;

	public Text nextLevelButtonText;
	public Text restartButtonText;

	private float lastShowAdTime;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// All four result objects are hidden first, so exactly one stays visible.
	/// </summary>
	public void ShowPanel(bool isPass)
	{
		successZhGo.SetActive(false);
		successEnGo.SetActive(false);
		failZhGo.SetActive(false);
		failEnGo.SetActive(false);
		if(CommonDefine.isChinese)
		{
			successZhGo.SetActive(isPass);
			failZhGo.SetActive(!isPass);

			nextLevelButtonText.text = "下一关";
			restartButtonText.text = "重新开始";
		}
		else
		{
			successEnGo.SetActive(isPass);
			failEnGo.SetActive(!isPass);

			nextLevelButtonText.text = "Next";
			restartButtonText.text = "Restart";
		}

		// Each text's parent is treated as its button: Next only after a pass, Restart only after
		// a fail.
		nextLevelButtonText.transform.parent.gameObject.SetActive(isPass);
		restartButtonText.transform.parent.gameObject.SetActive(!isPass);
		gameObject.SetActive(true);

		if(isPass)
		{
			// maxLevel only ever grows; replaying an earlier level doesn't lower it.
			if(GameManager.gameManagerInsta.currentLevel > CommonDefine.maxLevel)
			{
				CommonDefine.maxLevel = GameManager.gameManagerInsta.currentLevel;
				CommonDefine.SaveMaxLevel();
			}

			// Clearing the final level leaves the game scene and shows juQingPanel, hiding this
			// panel at once.
			if(GameManager.gameManagerInsta.currentLevel == CommonDefine.sumLevel)
			{
				GameManager.gameManagerInsta.gamePanel.ClearAllZuJian();

				GameManager.gameManagerInsta.gamePanel.gameObject.SetActive(false);
				GameManager.gameManagerInsta.juQingPanel.ShowPanel();
				gameObject.SetActive(false);
			}

			// Ads come only after level 3, at most once every 10 seconds of Time.time;
			// lastShowAdTime starts at 0.
			if(GameManager.gameManagerInsta.currentLevel > 3 && CommonDefine.isShowAd && Time.time - lastShowAdTime >= 10)
			{
				lastShowAdTime = Time.time;
				AdController.adControllerInsta.ShowInterstitialAd();
			}

			GameManager.gameManagerInsta.PlayKaiMen();
		}
		else
		{
			GameManager.gameManagerInsta.PlayFail();
		}
	}

	public void OnNextLevelButtonClick()
	{
		GameManager.gameManagerInsta.PlayButton();
		// Increments before DoGameStart, so gamePanel starts the following level.
		GameManager.gameManagerInsta.currentLevel ++;
		GameManager.gameManagerInsta.DoGameStart();
		gameObject.SetActive(false);
	}

	public void OnRestartButtonClick()
	{
		GameManager.gameManagerInsta.PlayButton();
		GameManager.gameManagerInsta.DoGameStart();
		gameObject.SetActive(false);
	}
}
