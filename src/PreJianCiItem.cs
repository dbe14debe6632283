/*
 * Spike behaviour for both JianCi types. On landing it drops its hinges, and on DiBan it also
 * freezes its Rigidbody2D so it stays put. Any piece whose type is listed under JianCi1 in
 * xiaoMieDuiXiangs is deleted on contact, and if that piece is the player the game ends first.
 */
using UnityEngine;

public class PreJianCiItem : MonoBehaviour
{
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
        }
        if (zuJianItem.zuJianType == enZuJianType.DiBan)
        {
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            if (rigidbody != null)
            {
                rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }

        // 类型检测
        if (!CommonDefine.xiaoMieDuiXiangs[enZuJianType.JianCi1].Contains(zuJianItem.zuJianType)) { return; }
        if (zuJianItem.zuJianType == enZuJianType.Player)
        {
            GameManager.gameManagerInsta.DoGameOver(false);
        }

        GameManager.gameManagerInsta.gamePanel.DeleteZuJian(zuJianItem.gameObject);
    }
}
