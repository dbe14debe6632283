/*
 * On Awake, fits both canvas scalers and the scene camera to the screen shape, loads game data,
 * and publishes itself as gameManagerInsta. On Start, it picks the first panel from saved
 * progress, or shows the editing buttons in edit mode. Level flow runs from DoGameStart to
 * gamePanel, then DoGameOver hands the result to gameOverPanel, whose buttons change currentLevel
 * and call DoGameStart again. Other objects also use it to find targets by raycast, to show a
 * rising prompt, and to play sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{	
	public bool	 isEditMode;

	public JuQingPanel	juQingPanel;
	public StartPanel 	startPanel;
	public GamePanel 	gamePanel;
	public GameOverPanel gameOverPanel;
	public Camera sceneCamera;
	public CanvasScaler backGroundCanvasScaler;
	public CanvasScaler uiCanvasScaler;

	public Text promptText;
	public AudioSource audioSource;
	public AudioClip buttonAudioClip;
	public AudioClip dongWuGongJiAudioClip;
	public AudioClip failAudioClip;
	public AudioClip gamePanelAudioClip;
	public AudioClip geShengZiAudioClip;
	public AudioClip heDanBaoZhaAudioClip;
	public AudioClip kaiMenAudioClip;
	public AudioClip kaiPaoAudioClip;
	public AudioClip kaiQiangAudioClip;
	public AudioClip startPanelAudioClip;
	public AudioClip tanFeiAudioClip;
	public AudioClip zhaDanBaoZhaAudioClip;

	private Coroutine promptTextCoroutine;
	public Transform gameSceneTransfrom;
	/// <summary>
	/// Assigned in Awake, so other objects' Awake methods may run before it is set; their Start
	/// methods and later calls can use it.
	/// </summary>
	public static GameManager gameManagerInsta;
	[HideInInspector]
	public int currentLevel = int.MinValue;
	[HideInInspector] 
	public enGameStatus gameStatus;
	void Awake()
	{
		Debug.Log("-------------进入程序--------------------");
		gameManagerInsta = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Cross-multiplied test of width/height > 1080/1920, which avoids division. For 1080x2400:
		// 2,073,600 > 2,592,000 is false, so the else branch runs.
		if(Screen.width * 1920 > 1080 * Screen.height)//比1920*1080的比例还要长
		{
			// Screens wider than the 1080x1920 reference match on height.
			backGroundCanvasScaler.matchWidthOrHeight = 1;
			uiCanvasScaler.matchWidthOrHeight = 1;
		}
		else
		{
			backGroundCanvasScaler.matchWidthOrHeight = 0;
			uiCanvasScaler.matchWidthOrHeight = 0;

			// Taller screens match width and enlarge the orthographic size by the height ratio so
			// the same world width stays visible. For 1080x2400 the factor is
			// 1080*2400/(1080*1920) = 1.25; the 1080.0f keeps this a float division.
			sceneCamera.orthographicSize =  sceneCamera.orthographicSize * (1080.0f * Screen.height/(Screen.width * 1920));
		}
		// Runs in Awake so CommonDefine.maxLevel and sumLevel are loaded before Start branches on
		// them.
		CommonDefine.InitGameData();
		startPanel.RefreshSoundButton();

	}

	// Use this for initialization
	void Start ()
	{
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY" , enChannelId.TapTap.ToString());
		AdController.adControllerInsta.InitAd(enAdType.Interstitial , "YOUR_AD_APP_ID" , "YOUR_AD_PLACEMENT_ID");

		IAPControl.InitIAP();

		if(isEditMode)
		{
			EditManager.editManagerInsta.zuJianButtonsPanel.gameObject.SetActive(true);
			startPanel.ShowPanel();
		}
		else
		{
			// maxLevel 0 shows juQingPanel first, all levels cleared shows the start panel, and
			// anything else resumes at the next level: maxLevel 4 with sumLevel 10 starts level 5.
			if(CommonDefine.maxLevel == 0)
			{
				juQingPanel.ShowPanel();
			}
			else if(CommonDefine.maxLevel >= CommonDefine.sumLevel)
			{
				startPanel.ShowPanel();
			}
			else
			{
				currentLevel = CommonDefine.maxLevel + 1;
				DoGameStart();
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void DoGameStart()
	{
		startPanel.gameObject.SetActive(false);
		gameStatus = enGameStatus.Game;
		gamePanel.DoGameStart();	
	}

	public void DoGameOver(bool isPass)
	{
		gameStatus = enGameStatus.NULL;
		gameOverPanel.ShowPanel(isPass);
	}


	/// <summary>
	/// Returns at most two items, the first valid one found to the right and to the left within 100
	/// units. Items whose type is in keCaiZuJianTypeList but not in the source's xiaoMieDuiXiangs
	/// set are ignored. The nearest remaining item on each side is added only if its type is in
	/// that set, so any other item blocks that side.
	/// </summary>
	public List<PreZuJianItem> GetMuBiaoZuJianList(PreZuJianItem zhiDingZuJianItem)
	{	
		List<PreZuJianItem> resultList = new List<PreZuJianItem>();
		for(int i = 0 ; i < 2 ; i ++)
		{
			Vector3 direction = Vector3.right;
			if(i == 1)
			{
				// The second pass casts leftward.
				direction = direction * -1;
			}

			PreZuJianItem preZuJianItem = null;
			RaycastHit2D[] raycast2DArray = Physics2D.RaycastAll(zhiDingZuJianItem.transform.position , direction , 100.0f);
			foreach(RaycastHit2D raycast2D in raycast2DArray)
			{
				// The ray starts inside the source's own collider, so its own hit is skipped.
				if(raycast2D.collider.gameObject == zhiDingZuJianItem.gameObject)
				{
					continue;
				}

				PreZuJianItem otherZuJianItem = raycast2D.collider.gameObject.GetComponent<PreZuJianItem>();
				if(otherZuJianItem != null)
				{
					if(!CommonDefine.xiaoMieDuiXiangs[zhiDingZuJianItem.zuJianType].Contains(otherZuJianItem.zuJianType)
					&& CommonDefine.keCaiZuJianTypeList.Contains(otherZuJianItem.zuJianType))
					{
						continue;
					}

					if(preZuJianItem == null)
					{
						preZuJianItem = otherZuJianItem;
					}
					else
					{
						// Keeps whichever candidate is closer, because RaycastAll results are
						// compared by distance here rather than taken in order.
						float previousDistance = Vector3.Distance(preZuJianItem.transform.position , zhiDingZuJianItem.transform.position);
						float nextDistance = Vector3.Distance(otherZuJianItem.transform.position , zhiDingZuJianItem.transform.position);

						if(nextDistance < previousDistance)
						{
							preZuJianItem = otherZuJianItem;
						}
					}
					
				}

			}

			if(preZuJianItem != null)
			{
				if(CommonDefine.xiaoMieDuiXiangs[zhiDingZuJianItem.zuJianType].Contains(preZuJianItem.zuJianType))
				{
					resultList.Add(preZuJianItem);
				}
			}

		}

		return resultList;
	}

	/// <summary>
	/// Stops any running prompt coroutine first, so a new message restarts the rise from the origin
	/// instead of two coroutines moving the same text.
	/// </summary>
	public void ShowPromptText(string promptString , bool isError)
	{
		promptText.gameObject.SetActive(true);
		promptText.text = promptString;
		if(isError)
		{
			promptText.color = Color.red;
		}
		else{
			promptText.color = Color.green;
		}

		if(promptTextCoroutine != null)
		{
			StopCoroutine(promptTextCoroutine);
		}
		promptTextCoroutine = StartCoroutine(ShowPromptTextIe());
	}

	/// <summary>
	/// Moves the text from local origin up to y = 200 at 100 units per second, about two seconds.
	/// The loop ends once MoveTowards lands exactly on the target, then hides the text and clears
	/// the handle.
	/// </summary>
	IEnumerator ShowPromptTextIe()
	{
		float moveSpeed = 100.0f;
		promptText.gameObject.transform.localPosition = Vector3.zero;
		Vector3 targetPosition =new Vector3(0 , 200  , 0);
		while(promptText.gameObject.transform.localPosition != targetPosition)
		{
			promptText.gameObject.transform.localPosition = Vector3.MoveTowards(promptText.gameObject.transform.localPosition , 
				targetPosition , moveSpeed * Time.deltaTime);
				yield return new WaitForEndOfFrame();
		}
		promptText.gameObject.SetActive(false);
		promptTextCoroutine = null;
	}

	public void PlayButton()
	{
		audioSource.PlayOneShot(buttonAudioClip);
	}

	public void PlayDongWuGongJi()
	{
		audioSource.PlayOneShot(dongWuGongJiAudioClip);
	}

	public void PlayFail()
	{
		audioSource.PlayOneShot(failAudioClip);
	}

	/// <summary>
	/// Returns early when this clip is already assigned, so repeated calls don't restart the music.
	/// PlayOneShot leaves audioSource.clip unchanged, so effects layer over it.
	/// </summary>
	public void PlayGamePanel()
	{
		if(audioSource.clip == gamePanelAudioClip)
		{
			return;
		}
		audioSource.clip = gamePanelAudioClip;
		audioSource.Play();
	}

	public void PlayStartPanel()
	{
		// Unlike PlayGamePanel, this always restarts the clip from the beginning.
		audioSource.clip = startPanelAudioClip;
		audioSource.Play();
	}

	public void PlayGeShengZi()
	{
		audioSource.PlayOneShot(geShengZiAudioClip);
	}

	public void PlayHeDanBaoZha()
	{
		audioSource.PlayOneShot(heDanBaoZhaAudioClip);
	}

	public void PlayKaiMen()
	{
		audioSource.PlayOneShot(kaiMenAudioClip);
	}

	public void PlayKaiQiang()
	{
		audioSource.PlayOneShot(kaiQiangAudioClip);
	}

	public void PlayKaiPao()
	{
		audioSource.PlayOneShot(kaiPaoAudioClip);
	}

	public void PlayTanFei()
	{
		audioSource.PlayOneShot(tanFeiAudioClip);
	}

	public void PlayZhaDanBaoZha()
	{
		audioSource.PlayOneShot(zhaDanBaoZhaAudioClip);
	}


}
