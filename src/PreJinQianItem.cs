/*
 * Attracts one target after landing. The first landing on DiBan or Qiang2 starts XiYinCheck, which
 * runs each frame until gameStatus is NoPlay. While no target is held, it searches
 * GetMuBiaoZuJianList and claims the first eligible item: a player still heading for the door, or
 * a ShaShou with no attractor. It points that item at this transform and puts a HongXin marker
 * above it. Touching the player ends the game; touching a ShaShou deletes both pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreJinQianItem : MonoBehaviour
{
    /// <summary>
    /// Keeps repeated landings from starting a second coroutine.
    /// </summary>
    private Coroutine xiYinCoroutine;
    /// <summary>
    /// Once set, searching stops; when the target object is destroyed, Unity's null comparison
    /// makes this null again and a new search begins.
    /// </summary>
    private PreZuJianItem xiYinZuJianItem;  //吸引目标物

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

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

            if (xiYinCoroutine == null)
            {
                xiYinCoroutine = StartCoroutine(XiYinCheck()); //吸引目标物的检测
            }
        }
        if (zuJianItem.zuJianType == enZuJianType.Player)
        {
            GameManager.gameManagerInsta.DoGameOver(false);
            // Clearing menTransfrom leaves the player's walk coroutine with nothing to move
            // toward.
            zuJianItem.gameObject.GetComponent<PlayerController>().menTransfrom = null;
        }
        else if (zuJianItem.zuJianType == enZuJianType.ShaShou)
        {
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(collision.gameObject);
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);
        }
    }

    /// <summary>
    /// 吸引目标物的协程
    /// </summary>
    private IEnumerator XiYinCheck()
    {
        //循环的条件：开局状态
        while (true)
        {
            //退出协程
            if (GameManager.gameManagerInsta.gameStatus == enGameStatus.NoPlay)
            {
                break;
            }
            //如果吸引目标物为空
            if (xiYinZuJianItem == null)
            {
                //寻找要吸引的目标序列
                List<PreZuJianItem> zuJianItemList = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
                //并且只针对序列的第一个实例进行追踪
                foreach (PreZuJianItem item in zuJianItemList)
                {
                    //如果是人类，满足追踪的条件（是注视状态并且人类的目标并不是存在吸引物体）
                    if (item.zuJianType == enZuJianType.Player)
                    {
                        // A player whose target differs from the door has already been claimed by
                        // another attractor, so it is skipped.
                        if (item.gameObject.GetComponent<PlayerController>().menTransfrom != GameManager.gameManagerInsta.gamePanel.GetMenTransfrom())
                        {
                            continue;
                        }
                        item.gameObject.GetComponent<PlayerController>().menTransfrom = transform;
                    }
                    //如果是杀手，满足追踪的条件（目标并不是存在吸引物体）
                    else if (item.zuJianType == enZuJianType.ShaShou)
                    {
                        if (item.gameObject.GetComponent<PreShaShouItem>().xiYinTransfrom != null)
                        {
                            continue;
                        }
                        item.gameObject.GetComponent<PreShaShouItem>().xiYinTransfrom = transform;
                    }
                    //仅仅针对序列的第一项
                    xiYinZuJianItem = item;
                    GameObject hongXinGo = Instantiate(GameManager.gameManagerInsta.gamePanel.preHongXinGo, xiYinZuJianItem.transform);
                    // The marker sits 1.7 units above the target's origin in its local space.
                    hongXinGo.transform.localPosition = new Vector3(0, 1.7f, 0);
                    // break keeps the claim to one item per search.
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

}
