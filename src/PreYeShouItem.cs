/*
 * After landing on DiBan or Qiang2, this object patrols and chases. GongJiCheck sets
 * xiYinTransfrom to the first entry of GetMuBiaoZuJianList whenever it is unset, and PreShiWuItem
 * may also set it from outside. While it is set, MoveIe walks toward its x ten times faster than
 * patrol speed; otherwise it patrols and turns at blockers. Collisions remove types listed under
 * this object's own type, and the Player also triggers DoGameOver(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreYeShouItem : MonoBehaviour
{
    [HideInInspector]
    public Transform xiYinTransfrom;
    Coroutine moveCoroutine;
    Coroutine gongJiCoroutine;
    GameObject huaBanGo;
    /// <summary>
    /// Records whether the object is turned 180 degrees about Y, so that its local right points
    /// toward negative world x.
    /// </summary>
    bool isDiaoTou = false;
    void Awake()
    {
        huaBanGo = transform.Find("HuaBan").gameObject;
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        PreZuJianItem zuJianItem = collision.gameObject.GetComponent<PreZuJianItem>();
        if (!zuJianItem) return;
        if (zuJianItem.zuJianType == enZuJianType.DiBan || zuJianItem.zuJianType == enZuJianType.Qiang2)
        {
            HingeJoint2D[] hingeArray = GetComponents<HingeJoint2D>();
            foreach (HingeJoint2D hinge in hingeArray)
            {
                Destroy(hinge);
            }
            // Each coroutine starts only once, but HuaBan is activated on every landing.
            if (moveCoroutine == null)
            {
                moveCoroutine = StartCoroutine(MoveIe());
            }
            if (gongJiCoroutine == null)
            {
                gongJiCoroutine = StartCoroutine(GongJiCheck());
            }
            huaBanGo.SetActive(true);
        }
        // The list key comes from this object's own PreZuJianItem, not from a fixed type.
        enZuJianType zuJianType = gameObject.GetComponent<PreZuJianItem>().zuJianType;
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[zuJianType];
        if (typeList.Contains(zuJianItem.zuJianType))
        {
            switch (zuJianItem.zuJianType)
            {
                case enZuJianType.Player:
                    //撞到玩家的话就方法结束游戏，并死掉
                    GameManager.gameManagerInsta.DoGameOver(false);
                    break;
                default:
                    break;
            }
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(zuJianItem.gameObject);

        }
    }
    IEnumerator GongJiCheck()
    {
        while (true)
        {
            // A destroyed target reads as null, so after it is gone the next target is picked and
            // the sound plays again.
            if (xiYinTransfrom == null)
            {
                List<PreZuJianItem> zuJianList = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
                if (zuJianList.Count > 0)
                {
                    xiYinTransfrom = zuJianList[0].transform;
                    GameManager.gameManagerInsta.PlayDongWuGongJi();
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator MoveIe()
    {
        while (true)
        {
            if (xiYinTransfrom != null)
            {
                if (xiYinTransfrom.position.x > transform.position.x)
                {
                    // Using MoveSpeed times 10, chasing covers ten times the patrol distance per
                    // frame; Space.World keeps the direction independent of facing.
                    transform.Translate(Vector3.right * CommonDefine.MoveSpeed * Time.deltaTime * 10, Space.World);
                    if (isDiaoTou)
                    {
                        transform.Rotate(new Vector3(0, 180, 0));
                        isDiaoTou = !isDiaoTou;
                    }
                }
                else
                {
                    transform.Translate(Vector3.right * -CommonDefine.MoveSpeed * Time.deltaTime * 10, Space.World);
                    if (!isDiaoTou)
                    {
                        transform.Rotate(new Vector3(0, 180, 0));
                        isDiaoTou = !isDiaoTou;
                    }
                }
            }
            else
            {
                transform.Translate(Vector3.right * CommonDefine.MoveSpeed * Time.deltaTime);
                bool isBlocked = false;
                //朝向射线
                Ray2D ray = new Ray2D(transform.position, transform.right);
                // The ray is 1.5 units long and starts inside the object's own collider, whose hit
                // is skipped.
                RaycastHit2D[] hitArray = Physics2D.RaycastAll(ray.origin, ray.direction, 1.5f);
                foreach (RaycastHit2D raycastHit in hitArray)
                {
                    if (raycastHit.collider.gameObject == gameObject)
                    {
                        //卡壳行动中，不加判断可能出现死循环
                        continue;
                    }
                    PreZuJianItem zuJianItem = raycastHit.collider.gameObject.GetComponent<PreZuJianItem>();
                    if (!zuJianItem)
                    {
                        continue;
                    }
                    //只要射线所经过的物体有一个是可侵犯的物体，哪怕他下面是地板也得转弯
                    if (!CommonDefine.keCaiZuJianTypeList.Contains(zuJianItem.zuJianType))
                    {
                        isBlocked = true;
                        break;
                    }

                }
                // Turning flips transform.right, so on the next frame the move and the ray both go
                // the other way.
                if (isBlocked)
                {
                    //调头
                    transform.Rotate(new Vector3(0, 180, 0));
                    isDiaoTou = !isDiaoTou;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
