/*
 * After landing, this object patrols sideways and fires at targets one projectile at a time.
 * Collisions remove types listed under ShaShou in xiaoMieDuiXiangs, and the Player also triggers
 * DoGameOver(false). Landing on DiBan or Qiang2 starts MoveIe once; MoveIe walks along the facing
 * and turns at blockers, or heads toward xiYinTransfrom while that is set. Update calls
 * KaiQiangCheck every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreShaShouItem : MonoBehaviour
{
    [HideInInspector]
    public Transform xiYinTransfrom;
    PreZiDanItem ziDanItem;
    Coroutine moveCoroutine;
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
        KaiQiangCheck();
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        PreZuJianItem zuJianItem = collision.gameObject.GetComponent<PreZuJianItem>();
        if (!zuJianItem) return;
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.ShaShou];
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
        if (zuJianItem.zuJianType == enZuJianType.DiBan || zuJianItem.zuJianType == enZuJianType.Qiang2)
        {
            HingeJoint2D[] hingeArray = GetComponents<HingeJoint2D>();
            foreach (HingeJoint2D hinge in hingeArray)
            {
                Destroy(hinge);
            }
            // Only the first landing starts the coroutine and shows HuaBan; later landings only
            // remove hinges.
            if (moveCoroutine != null)
            {
                return;
            }
            moveCoroutine = StartCoroutine(MoveIe());
            huaBanGo.SetActive(true);
        }
    }
    void KaiQiangCheck()
    {
        // While xiYinTransfrom is set, no shot is fired; Unity's overloaded null check treats a
        // destroyed target as null.
        if (xiYinTransfrom != null)
        {
            return;
        }
        // ziDanItem sits on the projectile's child; once that is destroyed it compares equal to
        // null, so this object has at most one projectile alive at a time.
        if (ziDanItem != null)
        {
            return;
        }
        List<PreZuJianItem> zuJianList = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
        if (zuJianList.Count > 0)
        {
            GameObject ziDanGo = GameObject.Instantiate(GameManager.gameManagerInsta.gamePanel.preZiDanGo);
            ziDanGo.transform.position = transform.position;
            // The prefab must hold PreZiDanItem on its first child, which moves the root.
            ziDanItem = ziDanGo.transform.GetChild(0).GetComponent<PreZiDanItem>();
            ziDanItem.targetTransfrom = zuJianList[0].transform;
            //开枪声
            GameManager.gameManagerInsta.PlayKaiQiang();
        }
    }
    IEnumerator MoveIe()
    {
        while (true)
        {
            if (xiYinTransfrom != null)
            {
                // Moves in world space so that direction does not depend on facing; the rotation
                // only turns the object toward the target side.
                if (xiYinTransfrom.position.x > transform.position.x)
                {
                    transform.Translate(Vector3.right * CommonDefine.MoveSpeed * Time.deltaTime, Space.World);
                    if (isDiaoTou)
                    {
                        transform.Rotate(new Vector3(0, 180, 0));
                        isDiaoTou = !isDiaoTou;
                    }
                }
                else
                {
                    transform.Translate(Vector3.right * -CommonDefine.MoveSpeed * Time.deltaTime, Space.World);
                    if (!isDiaoTou)
                    {
                        transform.Rotate(new Vector3(0, 180, 0));
                        isDiaoTou = !isDiaoTou;
                    }
                }
            }
            else
            {
                // Without Space.World, this moves along local right, so after a half turn the
                // object goes toward negative x.
                transform.Translate(Vector3.right * CommonDefine.MoveSpeed * Time.deltaTime);
                bool isBlocked = false;
                //朝向射线
                Ray2D ray = new Ray2D(transform.position, transform.right);
                // The ray is 1 unit long and starts inside the object's own collider, so the hit
                // on itself is skipped.
                RaycastHit2D[] hitArray = Physics2D.RaycastAll(ray.origin, ray.direction, 1f);
                foreach (RaycastHit2D raycastHit in hitArray)
                {
                    if (raycastHit.collider.gameObject == gameObject)
                    {
                        continue;
                    }
                    PreZuJianItem zuJianItem = raycastHit.collider.gameObject.GetComponent<PreZuJianItem>();
                    if (!zuJianItem)
                    {
                        continue;
                    }
                    //只要射线所经过的物体有一个不是地板，哪怕他下面是地板也得转弯
                    if (!CommonDefine.keCaiZuJianTypeList.Contains(zuJianItem.zuJianType))
                    {
                        isBlocked = true;
                        break;
                    }
                }
                // Turning flips transform.right, so on the next frame both the movement and the
                // ray point the other way.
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
