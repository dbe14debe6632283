/*
 * After landing on DiBan or Qiang2, it keeps taking the first entry of GetMuBiaoZuJianList and
 * sets that target's PreYeShouItem.xiYinTransfrom to this object, so the target walks here.
 * Touching a type listed under ShiWu in xiaoMieDuiXiangs removes both objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreShiWuItem : MonoBehaviour
{
    Coroutine xiYinCoroutine;
    PreZuJianItem xiYinZuJianItem;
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
        PreZuJianItem zuJianItem = collision.gameObject.GetComponent<PreZuJianItem>();
        if (!zuJianItem) return;
        if (zuJianItem.zuJianType == enZuJianType.DiBan || zuJianItem.zuJianType == enZuJianType.Qiang2)
        {
            HingeJoint2D[] hingeArray = GetComponents<HingeJoint2D>();
            foreach (HingeJoint2D hinge in hingeArray)
            {
                Destroy(hinge);
            }
            // The coroutine starts only once; later landings only remove hinges.
            if (xiYinCoroutine == null)
            {
                xiYinCoroutine = StartCoroutine(XiYinCheck());
            }
        }
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.ShiWu];
        if (typeList.Contains(zuJianItem.zuJianType))
        {
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(collision.gameObject);
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);
        }
    }
    IEnumerator XiYinCheck()
    {
        while (true)
        {
            // The loop ends only when the game status is GameOver.
            if (GameManager.gameManagerInsta.gameStatus == enGameStatus.GameOver)
            {
                break;
            }
            // A destroyed target compares equal to null, so a new one is picked after the old one
            // is gone.
            if (xiYinZuJianItem == null)
            {
                List<PreZuJianItem> zuJianList = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
                if (zuJianList.Count > 0)
                {
                    // The first target must carry a PreYeShouItem for this line to succeed.
                    zuJianList[0].gameObject.GetComponent<PreYeShouItem>().xiYinTransfrom = transform;
                    xiYinZuJianItem = zuJianList[0];
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
