/*
 * Moves its parent toward a target each frame. A trigger hit with a type listed under PaoDan in
 * xiaoMieDuiXiangs removes the hit object and destroys the parent. Hitting the Player also calls
 * DoGameOver(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrePaoDanItem : MonoBehaviour
{
    [HideInInspector]
    public Transform targetTransfrom;
    // Start is called before the first frame update
    void Start()
    {
        // targetTransfrom must be set before Start runs; otherwise the first pass finds no target
        // and the parent is destroyed at once.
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
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.PaoDan];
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
            // MoveTowards never passes the target: at 20 units per second and a deltaTime of 0.02,
            // the parent moves 0.4 units, or less when closer.
            transform.parent.position = Vector3.MoveTowards(transform.parent.position, targetTransfrom.position, moveSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // The target is gone: the whole shell goes, as on a hit.
        Destroy(transform.parent.gameObject);
    }
}
