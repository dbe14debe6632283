/*
 * On contact it removes its hinges if the other is DiBan or Qiang2. If the other type is listed
 * under ZhaDan in xiaoMieDuiXiangs, it removes that object, spawns preZhaDanTeXiaoGo, plays a
 * sound and removes itself. A Player contact also calls DoGameOver(false).
 */
using System.Collections.Generic;
using UnityEngine;

public class PreZhaDanItem : MonoBehaviour
{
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
        }

        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.ZhaDan];
        // An unlisted type ends handling here, so this object survives that contact.
        if (!typeList.Contains(zuJianItem.zuJianType))
        {
            return;
        }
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
        // The effect takes this object's position, not the position of the other object.
        GameObject teXiaoGo = GameObject.Instantiate(GameManager.gameManagerInsta.gamePanel.preZhaDanTeXiaoGo);
        teXiaoGo.transform.position = transform.position;
        //爆炸声
        GameManager.gameManagerInsta.PlayZhaDanBaoZha();
        GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);

    }
}
