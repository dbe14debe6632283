/*
 * Attracts every eligible target, unlike PreJinQianItem, which keeps one. After the first landing
 * on DiBan or Qiang2, XiYinCheck runs each frame until gameStatus is NoPlay. Each time, it points
 * every listed player still heading for the door, and every ShaShou without an attractor, at this
 * transform and marks it with a HongXin. Touching the player ends the game and stops its walk;
 * touching a ShaShou deletes only the ShaShou.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreMeiNvItem : MonoBehaviour
{
    private Coroutine xiYinCoroutine;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //碰撞触发
    public void OnCollisionEnter2D(Collision2D collision)
    {
        //碰撞到的组件
        PreZuJianItem zuJianItem = collision.gameObject.GetComponent<PreZuJianItem>();
        if (zuJianItem == null) { return; }
        // 落地
        if (zuJianItem.zuJianType == enZuJianType.DiBan || zuJianItem.zuJianType == enZuJianType.Qiang2)
        {
            // 结束所有的圆周运动
            HingeJoint2D[] hinges = GetComponents<HingeJoint2D>();
            foreach (HingeJoint2D joint in hinges)
            {
                Destroy(joint);
            }
            // Guards against a second coroutine on later landings.
            if (xiYinCoroutine == null)
            {
                xiYinCoroutine = StartCoroutine(XiYinCheck()); //吸引目标物的检测
            }
        }

        if (zuJianItem.zuJianType == enZuJianType.Player)
        {
            GameManager.gameManagerInsta.DoGameOver(false);
            zuJianItem.gameObject.GetComponent<PlayerController>().menTransfrom = null;
        }
        if (zuJianItem.zuJianType == enZuJianType.ShaShou)
        {
            // This piece stays in play after removing the ShaShou.
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(collision.gameObject);
        }
    }

    /// <summary>
    /// 吸引目标物的协程
    /// </summary>
    private IEnumerator XiYinCheck()
    {
        while (true)
        {
            //退出协程
            if (GameManager.gameManagerInsta.gameStatus == enGameStatus.NoPlay)
            {
                break;
            }
            //寻找要吸引的目标序列
            List<PreZuJianItem> zuJianItemList = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
            //针对序列中的每个组件进行追踪
            foreach (PreZuJianItem item in zuJianItemList)
            {
                //仅对自己的目标属性描述有效
                if (item.zuJianType == enZuJianType.Player)
                {
                    // Once a player points here its target no longer equals the door, so later
                    // frames skip it and no second marker is added; the ShaShou check below works
                    // the same way.
                    if (item.gameObject.GetComponent<PlayerController>().menTransfrom != GameManager.gameManagerInsta.gamePanel.GetMenTransfrom())
                    {
                        continue;
                    }
                    item.gameObject.GetComponent<PlayerController>().menTransfrom = transform;
                }
                //仅对自己的目标属性描述有效
                else if (item.zuJianType == enZuJianType.ShaShou)
                {
                    if (item.gameObject.GetComponent<PreShaShouItem>().xiYinTransfrom != null)
                    {
                        continue;
                    }
                    item.gameObject.GetComponent<PreShaShouItem>().xiYinTransfrom = transform;
                }
                GameObject hongXinGo = Instantiate(GameManager.gameManagerInsta.gamePanel.preHongXinGo, item.transform);
                hongXinGo.transform.localPosition = new Vector3(0, 1.7f, 0);
            }
            // The whole list is rescanned every frame, so targets that enter it later are claimed
            // too.
            yield return new WaitForEndOfFrame();
        }
    }
}
