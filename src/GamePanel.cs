using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : GameCore
{
    public Text currentLevelText; //当前关卡
    public Material qieHenMaterial;
    public AnimationCurve qieHenWidthCurve;
    private TrailRenderer trailRenderer;

    public GameObject preZiDanGo;
    public GameObject prePaoDanGo;
    public GameObject preZhaDanTeXiaoGo;
    public GameObject preHeDanTeXiaoGo;
    public GameObject preHongXinGo;

    /// <summary>
    /// Pointer position in screen space at the previous frame of the swipe; moved forward every
    /// held frame so each overlap test covers only the latest stretch of movement.
    /// </summary>
    private Vector3 startPosition;

    private void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        RefreshLine();
        if (!GameManager.gameManagerInsta.isEditMode)
        {
            HuaHenManager();
        }
    }

    // 开始游戏
    public void DoGameStart()
    {
        gameObject.SetActive(true); // 打开游戏界面
        // Clearing first keeps a restart from stacking a second copy of the level on the first.
        ClearAllZuJian();

        // With int.MinValue no level is built and the counter text keeps its old value.
        if (GameManager.gameManagerInsta.currentLevel != int.MinValue)
        {
            CreateGameLevel();
            currentLevelText.text = GameManager.gameManagerInsta.currentLevel + "/" + CommonDefine.sumLevel;
        }
        EditManager.editManagerInsta.zuJianButtonsPanel.nullImageGo.SetActive(GameManager.gameManagerInsta.isEditMode);
        GameManager.gameManagerInsta.PlayGamePanel();
    }

    //清除所有组件
    public void ClearAllZuJian()
    {
        foreach (PreZuJianItem item in zuJianItemList)
        {
            if (item.uiButtonGo != null)
            {
                Destroy(item.uiButtonGo);
            }
            Destroy(item.gameObject);
        }
        // Destroy only takes effect at the end of the frame, but the lists are emptied now so
        // later code sees no old entries.
        zuJianItemList.Clear();

        foreach (GameObject go in lineGoList)
        {
            Destroy(go);
        }
        lineGoList.Clear();
    }

    //创建关卡设计
    private void CreateGameLevel()
    {
        // 读取关卡设计文本信息
        TextAsset asset = Resources.Load("GameLevelDatas/" + GameManager.gameManagerInsta.currentLevel) as TextAsset;
        // The asset must exist and hold at least two lines separated by CRLF; otherwise asset or
        // allStrings[1] fails with an exception.
        string[] allStrings = asset.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);

        // Eight fields per piece: id, type name, position x, y, z, then Euler angles x, y, z; e.g.
        // "7,Player,1.5,-2,0,0,0,90" places piece 7 at (1.5, -2, 0) turned 90° about z.
        string[] zuJianStrings = allStrings[0].Split(new char[] { ',' }); //组件信息数据集
        // 记录创建出来的组件，创建枢轴时，传参
        Dictionary<int, PreZuJianItem> zuJianItemDict = new Dictionary<int, PreZuJianItem>();
        // 依次创建组件
        for (int i = 0; i < zuJianStrings.Length; i += 8)
        {
            int id = int.Parse(zuJianStrings[i]);
            enZuJianType type = (enZuJianType)System.Enum.Parse(typeof(enZuJianType), zuJianStrings[i + 1]);
            Vector3 position = new Vector3(float.Parse(zuJianStrings[i + 2], CultureInfo.InvariantCulture), float.Parse(zuJianStrings[i + 3], CultureInfo.InvariantCulture), float.Parse(zuJianStrings[i + 4], CultureInfo.InvariantCulture));
            Vector3 eulerAngles = new Vector3(float.Parse(zuJianStrings[i + 5], CultureInfo.InvariantCulture), float.Parse(zuJianStrings[i + 6], CultureInfo.InvariantCulture), float.Parse(zuJianStrings[i + 7], CultureInfo.InvariantCulture));

            // 创建组件
            GameObject zuJianGo = Instantiate(zuJianYuSheGoList[(byte)type], GameManager.gameManagerInsta.gameSceneTransfrom);
            zuJianGo.transform.position = position;
            zuJianGo.transform.rotation = Quaternion.Euler(eulerAngles);

            // 2D组件
            PreZuJianItem zuJian = zuJianGo.GetComponent<PreZuJianItem>();
            zuJian.zuJianId = id;
            // Duplicate ids make Dictionary.Add throw; the hinge pass below finds pieces through
            // this dictionary.
            zuJianItemDict.Add(id, zuJian);
            zuJianItemList.Add(zuJian);

            // 组件根状态的不同初始化
            if (!GameManager.gameManagerInsta.isEditMode)
            {
                // The behaviour is chosen from the zuJianType stored on the prefab, not the parsed
                // type; types with no case, such as DiBan, get nothing extra.
                switch (zuJian.zuJianType)
                {
                    case enZuJianType.ShengZi:
                        zuJianGo.AddComponent<PreShengZiItem>();
                        break;
                    case enZuJianType.Player:
                        zuJianGo.AddComponent<PlayerController>();
                        break;
                    case enZuJianType.JianCi1:
                    case enZuJianType.JianCi2:
                        zuJianGo.AddComponent<PreJianCiItem>();
                        break;
                    case enZuJianType.ShaShou:
                        zuJianGo.AddComponent<PreShaShouItem>();
                        break;
                    case enZuJianType.Men:
                        zuJianGo.AddComponent<PreMenItem>();
                        break;
                    case enZuJianType.DaPao:
                        zuJianGo.AddComponent<PreDaPaoItem>();
                        break;
                    case enZuJianType.ZhaDan:
                        zuJianGo.AddComponent<PreZhaDanItem>();
                        break;
                    case enZuJianType.JinQian:
                        zuJianGo.AddComponent<PreJinQianItem>();
                        break;
                    case enZuJianType.MeiNv:
                        zuJianGo.AddComponent<PreMeiNvItem>();
                        break;
                    case enZuJianType.ShiWu:
                        zuJianGo.AddComponent<PreShiWuItem>();
                        break;
                    case enZuJianType.LaoHu:
                    case enZuJianType.ShiZi:
                    case enZuJianType.Lang:
                    case enZuJianType.Gou:
                        zuJianGo.AddComponent<PreYeShouItem>();
                        break;
                    case enZuJianType.HeWuQi:
                        zuJianGo.AddComponent<PreHeDanItem>();
                        break;
                    case enZuJianType.TiaoBan:
                        zuJianGo.AddComponent<PreTiaoBanItem>();
                        break;
                    case enZuJianType.Qiang1:
                    case enZuJianType.Qiang2:
                        zuJianGo.AddComponent<PreQiangItem>();
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // In edit mode pieces get no behaviour and are handled through a button in the
                // edit panel.
                EditManager.editManagerInsta.zuJianButtonsPanel.DoCreateUiButton(zuJianGo);
            }
        }

        string[] shuZhouStrings = allStrings[1].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries); //枢轴信息数据集
        for (int i = 0; i < shuZhouStrings.Length; i += 2)
        {
            int idA = int.Parse(shuZhouStrings[i]);
            int idB = int.Parse(shuZhouStrings[i + 1]);
            PreZuJianItem itemA = zuJianItemDict[idA];
            // 创建枢轴
            HingeJoint2D jointA = itemA.gameObject.AddComponent<HingeJoint2D>();
            CommonDefine.ChangeHingeJointAnchor(itemA, jointA);
            jointA.connectedBody = zuJianItemDict[idB].GetComponent<Rigidbody2D>();
        }
    }






    //画痕管理
    private void HuaHenManager()
    {
        //判断手指或鼠标按下
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (trailRenderer != null)
            {
                Destroy(trailRenderer.gameObject);
            }
            trailRenderer = new GameObject().AddComponent<TrailRenderer>();
            trailRenderer.material = qieHenMaterial;
            trailRenderer.sortingOrder = 2;
            trailRenderer.time = 0.15f;
            trailRenderer.widthCurve = qieHenWidthCurve;
            // With the screen point's z at 0, ScreenToWorldPoint returns the camera's z;
            // subtracting it puts the trail on z = 0, e.g. camera at -10 gives -10 - (-10) = 0.
            trailRenderer.transform.position = GameManager.gameManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition) - new Vector3(0, 0, GameManager.gameManagerInsta.sceneCamera.transform.position.z);
            startPosition = Input.mousePosition;
        }
        //手指或鼠标正在按压状态
        if (Input.GetKey(KeyCode.Mouse0))
        {
            trailRenderer.transform.position = GameManager.gameManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition) - new Vector3(0, 0, GameManager.gameManagerInsta.sceneCamera.transform.position.z);


            Vector3 startVe = GameManager.gameManagerInsta.sceneCamera.ScreenToWorldPoint(startPosition);
            Vector3 endVe = GameManager.gameManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition);
            // The two points are opposite corners of an axis-aligned box, so a diagonal stroke
            // tests the whole rectangle between them.
            Collider2D[] collider2Ds = Physics2D.OverlapAreaAll(startVe, endVe);
            foreach (Collider2D col in collider2Ds)
            {
                PreZuJianItem item = col.gameObject.GetComponent<PreZuJianItem>();
                // Only ShengZi pieces are cut; other colliders in the box are ignored.
                if (item != null && item.zuJianType == enZuJianType.ShengZi)
                {
                    DeleteZuJian(item.gameObject);
                    GameManager.gameManagerInsta.PlayGeShengZi();
                }
            }
            startPosition = Input.mousePosition;
        }
    }

    //-----------UI按钮相关--------------
    //返回在此开始按钮点击
    public void OnChongZhiButtonClick()
    {
        GameManager.gameManagerInsta.PlayButton();
        GameManager.gameManagerInsta.DoGameStart();
    }

    //返回按钮
    public void OnFanHuiButtonClick()
    {
        GameManager.gameManagerInsta.PlayButton();
        gameObject.SetActive(false);
        ClearAllZuJian();
        GameManager.gameManagerInsta.startPanel.ShowPanel();
    }
}
