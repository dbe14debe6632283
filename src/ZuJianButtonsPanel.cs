/*
 * Editor controls for building a level. Every scene item gets an overlay UI button, sized to its
 * sprite and re-placed each frame. Clicks on empty space or on buttons act according to
 * editStatus: placing an item, selecting one, or joining two with a hinge. Items live in
 * gamePanel.zuJianItemList, which id allocation and saving both read. The selected object is held
 * in currentZuJianGo, whose original sprite colour is kept so it can be restored on deselect.
 * Saving writes items and hinge links as text through CommonDefine.WriteFile.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZuJianButtonsPanel : MonoBehaviour
{
	public GameObject 		nullImageGo				;
	public GameObject		preZuJianUiButtonGo		;
	public Transform		zuJianUiButtonRoot		;

	public GameObject 		caoZuoButtonsGo			;

	public GameObject 		addJieDianButtonGo		;
	public GameObject 		deleteJieDianButtonGo	;
	public GameObject 		lianJieJieDianButtonGo  ;

	private GameObject		currentZuJianGo			;
	/// <summary>
	/// Colour the selected sprite had before it was tinted red.
	/// </summary>
	private Color			currentJieDianOldColor	;

	[HideInInspector]
	public enEditStatus	   	editStatus				;

	// Use this for initialization
	void Start ()
	{
        
    }
	
	// Update is called once per frame
	void Update ()
	{
		RefreshUiButtonPosition();	
	}

	/// <summary>
	/// Size is measured in screen pixels by projecting points one sprite-width right and one
	/// sprite-height up and subtracting the projected origin. If 2 world units span 150 pixels, a
	/// 2-unit-wide sprite gets a 150-pixel button.
	/// </summary>
	public void DoCreateUiButton(GameObject sceneGo)
	{
		GameObject uiButtonGo		= Instantiate(preZuJianUiButtonGo , zuJianUiButtonRoot);
		uiButtonGo.GetComponent<PreZuJianUiButtonItem>().zuJianGo = sceneGo;

		Vector3 uiPosition = EditManager.editManagerInsta.sceneCamera.WorldToScreenPoint(sceneGo.transform.position);
		uiButtonGo.transform.position = uiPosition;

		SpriteRenderer sceneSr = sceneGo.GetComponent<SpriteRenderer>();
		float width = EditManager.editManagerInsta.sceneCamera.WorldToScreenPoint(sceneGo.transform.position + new Vector3(sceneSr.size.x , 0 ,0)).x - uiPosition.x;
		float height = EditManager.editManagerInsta.sceneCamera.WorldToScreenPoint(sceneGo.transform.position + new Vector3(0 , sceneSr.size.y ,0)).y - uiPosition.y;
		uiButtonGo.GetComponent<RectTransform>().sizeDelta = new Vector2(width , height);
		        
        // The closure captures this button, so the click handler knows which object it belongs to.
        uiButtonGo.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnUiButtonClick(uiButtonGo);
        });

		// Back link that RefreshUiButtonPosition reads.
		sceneGo.GetComponent<PreZuJianItem>().uiButtonGo = uiButtonGo;
		
	}

	/// <summary>
	/// Runs every Update, so buttons follow their objects as they move; only position is refreshed,
	/// while size stays as set at creation.
	/// </summary>
	private void RefreshUiButtonPosition()
	{
		foreach(PreZuJianItem zuJianItem in GameManager.gameManagerInsta.gamePanel.zuJianItemList)
		{
			Vector3 uiPosition = EditManager.editManagerInsta.sceneCamera.WorldToScreenPoint(zuJianItem.transform.position);
			zuJianItem.uiButtonGo.transform.position = uiPosition;
		}
	}

	public void OnNullClick()
	{
        if(editStatus == enEditStatus.AddZuJian)
		{
			// With an orthographic camera the result carries the camera's z, so z is zeroed below
			// to place the item in the scene plane.
			Vector3 position 		= EditManager.editManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition);

			// The prefab is chosen by the enum value cast to int, so zuJianYuSheGoList must follow
			// the enum order.
			GameObject sceneGo 		= Instantiate(GameManager.gameManagerInsta.gamePanel.zuJianYuSheGoList[(int)EditManager.editManagerInsta.addZuJianPanel.currentZuJianType]);
			position.z 				= 0;
			sceneGo.transform.position	= position;
			PreZuJianItem zuJianItem = sceneGo.GetComponent<PreZuJianItem>();
			zuJianItem.zuJianId	= GetCurrentZuJianId();
			GameManager.gameManagerInsta.gamePanel.zuJianItemList.Add(zuJianItem);

			DoCreateUiButton(sceneGo);
			editStatus 		= enEditStatus.NULL;
		}
        else
        {
            // Clicking empty space outside add mode deselects, restores the colour, and hides the
            // operation buttons.
            if (currentZuJianGo != null)
            {
                currentZuJianGo.GetComponent<SpriteRenderer>().color = currentJieDianOldColor;
                currentZuJianGo = null;
            }
            editStatus = enEditStatus.NULL;
            caoZuoButtonsGo.SetActive(false);
        }
	}


    public void OnUiButtonClick(GameObject uiButtonGo)
    {
		GameObject sceneGo = uiButtonGo.GetComponent<PreZuJianUiButtonItem>().zuJianGo;
		// Join mode: the clicked object gets a HingeJoint2D bound to the selected object's
		// Rigidbody2D, unless the target is ShengZi, which is rejected with a prompt. The
		// selection is cleared either way.
		if(editStatus == enEditStatus.LianJieZuJian)
		{
			if(sceneGo.GetComponent<PreZuJianItem>().zuJianType == enZuJianType.ShengZi)
			{
				GameManager.gameManagerInsta.ShowPromptText("绳子不能连绳子" , true);
			}
			else
			{
				
				HingeJoint2D hingeJoint = sceneGo.AddComponent<HingeJoint2D>();
				hingeJoint.connectedBody = currentZuJianGo.GetComponent<Rigidbody2D>();
				CommonDefine.ChangeHingeJointAnchor(currentZuJianGo.GetComponent<PreZuJianItem>() , hingeJoint);
			}

			currentZuJianGo.GetComponent<SpriteRenderer>().color  = currentJieDianOldColor;
			currentZuJianGo = null;
			editStatus 		= enEditStatus.NULL;
		}
		else
		{
			DoSelectZuJian(sceneGo);

			Vector2 uiPosition;
			Vector3 sceneposition = EditManager.editManagerInsta.sceneCamera.WorldToScreenPoint(currentZuJianGo.transform.position);
    		// Converts the object's screen point into canvas-local coordinates so the operation
    		// buttons appear over it.
    		RectTransformUtility.ScreenPointToLocalPointInRectangle(EditManager.editManagerInsta.canvas.transform as RectTransform,sceneposition,EditManager.editManagerInsta.canvas.worldCamera,out uiPosition);

			caoZuoButtonsGo.transform.localPosition = uiPosition;
        	caoZuoButtonsGo.SetActive(true);

			PreZuJianItem preZuJianItem = sceneGo.GetComponent<PreZuJianItem>();
			addJieDianButtonGo.SetActive(false);
			lianJieJieDianButtonGo.SetActive(false);
			// Add-node is offered for ZhiDian and ShengZi; join only for ShengZi.
			if(preZuJianItem.zuJianType == enZuJianType.ZhiDian || preZuJianItem.zuJianType == enZuJianType.ShengZi)
			{
				addJieDianButtonGo.SetActive(true);
			}
			if(preZuJianItem.zuJianType == enZuJianType.ShengZi)
			{
				lianJieJieDianButtonGo.SetActive(true);
			}
		}
    }


	/// <summary>
	/// The previous selection's colour is restored before the new one is read. Reselecting the same
	/// object therefore saves its real colour, not red.
	/// </summary>
	private void DoSelectZuJian(GameObject selectZuJianGo)
	{
		if(currentZuJianGo != null)
		{
			currentZuJianGo.GetComponent<SpriteRenderer>().color  = currentJieDianOldColor;
		}
		currentZuJianGo = selectZuJianGo;
		currentJieDianOldColor = currentZuJianGo.GetComponent<SpriteRenderer>().color;
		currentZuJianGo.GetComponent<SpriteRenderer>().color = Color.red;

	}

	public void OnAddZuJianButtonClick()
	{
		EditManager.editManagerInsta.addZuJianPanel.gameObject.SetActive(true);
	}


	private float	lastAddJieDianTime;
	public void OnAddJieDianButton()
	{

		// Presses within 0.2 seconds of the last added node are ignored.
		if(Time.time - lastAddJieDianTime < 0.2f)
		{
			return;
		}

		DoAddJieDian();
		
	}

	/// <summary>
	/// Spawns prefab 0, hinges it to the selected object, and registers it with an id and button.
	/// It then places it 0.5 units below its parent and selects it, so repeated presses build a
	/// chain downward. The button is created before the move; the next Update re-places it.
	/// </summary>
	private void DoAddJieDian()
	{
		GameObject newSceneGo = Instantiate(GameManager.gameManagerInsta.gamePanel.zuJianYuSheGoList[0]);
		HingeJoint2D hingeJoint = newSceneGo.AddComponent<HingeJoint2D>();
		hingeJoint.connectedBody = currentZuJianGo.GetComponent<Rigidbody2D>();

		PreZuJianItem zuJianItem = newSceneGo.GetComponent<PreZuJianItem>();		
		zuJianItem.zuJianId	= GetCurrentZuJianId();


		GameManager.gameManagerInsta.gamePanel.zuJianItemList.Add(zuJianItem);

		DoCreateUiButton(newSceneGo);


		CommonDefine.ChangeHingeJointAnchor(zuJianItem , hingeJoint);

		float offsetY = 0.5f;
		newSceneGo.transform.position = (Vector2)hingeJoint.connectedBody.transform.position - new Vector2(0 , offsetY);

		lastAddJieDianTime = Time.time;
		//自动选中
		DoSelectZuJian(newSceneGo);
	}

	/// <summary>
	/// Returns one more than the highest id in use, or 0 when the list is empty: ids 0, 3, 1 give
	/// 4. Gaps left by deletion are not reused.
	/// </summary>
	private int GetCurrentZuJianId()
	{
		int id = 0;
		foreach(PreZuJianItem zuJianItem in GameManager.gameManagerInsta.gamePanel.zuJianItemList)
		{
			if(zuJianItem.zuJianId >= id)
			{
				id = zuJianItem.zuJianId + 1;
			}
		}
		return id;
	}

	public void OnDeleteZuJianButtonClick()
	{
		GameManager.gameManagerInsta.gamePanel.DeleteZuJian(currentZuJianGo);
		caoZuoButtonsGo.SetActive(false);
	}

	/// <summary>
	/// The next button click completes the join in OnUiButtonClick.
	/// </summary>
	public void OnLianJieJieDianButtonClick()
	{
		editStatus	 =  enEditStatus.LianJieZuJian;
		caoZuoButtonsGo.SetActive(false);
	}

	public void OnInitLevelButtonClick()
	{
		GameManager.gameManagerInsta.startPanel.gameObject.SetActive(false);
		// Marks the level as unnumbered, so a later save passes a null file name.
		GameManager.gameManagerInsta.currentLevel = int.MinValue;
		GameManager.gameManagerInsta.gamePanel.DoGameStart();		
	}

	public void OnSaveGuanKaButtonClick()
	{
		// Saving requires non-null results from both gamePanel.GetMenTransfrom() and
		// GetPlayerTransfrom().
		if(GameManager.gameManagerInsta.gamePanel.GetMenTransfrom() == null)
		{
			GameManager.gameManagerInsta.ShowPromptText("没有出口" , true);
			return;
		}

		if(GameManager.gameManagerInsta.gamePanel.GetPlayerTransfrom() == null)
		{
			GameManager.gameManagerInsta.ShowPromptText("没有角色" , true);
			return;
		}

		
 		string 	jiedianString	 = string.Empty;
	 	string	lianjieString	= string.Empty;
		 	// The first output line is a flat comma list of eight fields per item: id, type name,
		 	// position x y z, Euler x y z. An item with id 2 at (1.5, -3, 0) with no rotation adds
		 	// "2,<type>,1.5,-3,0,0,0,0". Invariant culture keeps the decimal point as a dot.
		 	foreach(PreZuJianItem zuJianItem in GameManager.gameManagerInsta.gamePanel.zuJianItemList)
		{
			if(jiedianString != string.Empty)
			{
				jiedianString = jiedianString + ",";
			}
			jiedianString = jiedianString + zuJianItem.zuJianId 
				+ "," + zuJianItem.zuJianType 
				+ "," + zuJianItem.transform.position.x.ToString(CultureInfo.InvariantCulture) 
				+ "," + zuJianItem.transform.position.y.ToString(CultureInfo.InvariantCulture)
				+ "," + zuJianItem.transform.position.z.ToString(CultureInfo.InvariantCulture)
				+ "," + zuJianItem.transform.rotation.eulerAngles.x.ToString(CultureInfo.InvariantCulture)
				+ "," + zuJianItem.transform.rotation.eulerAngles.y.ToString(CultureInfo.InvariantCulture)
				+ "," + zuJianItem.transform.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture)					
				;
			// The second line gets one id pair per HingeJoint2D: the owner's id, then the
			// connected body's id.
			HingeJoint2D[] hingeJointArray = zuJianItem.gameObject.GetComponents<HingeJoint2D>();
			foreach(HingeJoint2D hingeJoint in hingeJointArray)
			{
				if(lianjieString != string.Empty)
				{
					lianjieString = lianjieString + ",";
				}
				lianjieString = lianjieString + zuJianItem.zuJianId 
					+ "," +   hingeJoint.connectedBody.GetComponent<PreZuJianItem>().zuJianId;
			}
		}


 		string fileName = null;   
		if(GameManager.gameManagerInsta.currentLevel != int.MinValue)  
		{
			fileName = GameManager.gameManagerInsta.currentLevel.ToString();
		}

		CommonDefine.WriteFile(jiedianString + "\r\n" + lianjieString , fileName );

		GameManager.gameManagerInsta.ShowPromptText("保存成功" , false);
	}
}
