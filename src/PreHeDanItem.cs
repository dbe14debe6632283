/*
 * Explodes on its first collision with any PreZuJianItem, not only on landing. It removes its
 * hinges when the other piece is DiBan or Qiang2. It then deletes every piece in range whose type
 * is listed under HeWuQi in xiaoMieDuiXiangs, and ends the game if the player is in range. Finally
 * it spawns the blast effect, plays the sound and deletes itself.
 */
using UnityEngine;

public class PreHeDanItem : MonoBehaviour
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

        // Collects colliders overlapping a 3-unit circle around this piece; objects without
        // PreZuJianItem are skipped below.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 3f);

        foreach (Collider2D targetCol in colliders)
        {
            zuJianItem = targetCol.gameObject.GetComponent<PreZuJianItem>();
            if (zuJianItem == null)
            {
                continue;
            }
            if (CommonDefine.xiaoMieDuiXiangs[enZuJianType.HeWuQi].Contains(zuJianItem.zuJianType))
            {
                GameManager.gameManagerInsta.gamePanel.DeleteZuJian(targetCol.gameObject);
            }
            if (zuJianItem.zuJianType == enZuJianType.Player)
            {
                GameManager.gameManagerInsta.DoGameOver(false);
            }
        }

        Instantiate(GameManager.gameManagerInsta.gamePanel.preHeDanTeXiaoGo).transform.position = transform.position;

        GameManager.gameManagerInsta.PlayHeDanBaoZha();
        GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);
    }
}
