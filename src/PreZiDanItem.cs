/*
 * Moves its parent toward targetTransfrom at 20 units per second. A trigger hit with a type listed
 * under ShaShou in xiaoMieDuiXiangs removes the hit object and destroys the parent. A Player hit
 * also calls DoGameOver(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreZiDanItem : MonoBehaviour
{
    [HideInInspector]
    public Transform targetTransfrom;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MoveIe());
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PreZuJianItem zuJianItem = collision.GetComponent<PreZuJianItem>();
        if (!zuJianItem) return;
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.ShaShou];
        if (!typeList.Contains(zuJianItem.zuJianType)) return;
        switch (zuJianItem.zuJianType)
        {
            case enZuJianType.Player:
                //撞到玩家的话就方法结束游戏，并死掉
                GameManager.gameManagerInsta.DoGameOver(false);
                break;
            default:
                break;
        }
        GameManager.gameManagerInsta.gamePanel.DeleteZuJian(collision.gameObject);
        Destroy(transform.parent.gameObject);
    }
    IEnumerator MoveIe()
    {
        float moveSpeed = 20;
        while (true)
        {
            //找不到对象时就停止移动
            if (!targetTransfrom)
            {
                break;
            }
            transform.parent.LookAt(targetTransfrom);
            // MoveTowards stops at the target, so with a deltaTime of 0.05 each frame moves at
            // most 1 unit.
            transform.parent.position = Vector3.MoveTowards(transform.parent.position, targetTransfrom.position, moveSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // Without a target, only this child is destroyed; PreShaShouItem then sees its ziDanItem
        // as null and may fire again.
        Destroy(gameObject);
    }
}
