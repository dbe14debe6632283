/*
 * Fires a shell at the first target the manager reports. Each frame KaiPaoCheck asks
 * GetMuBiaoZuJianList for this piece's targets. While no shell exists, it spawns the shell prefab
 * under the PaoDanPosition child and aims it at items[0]. Landing on DiBan or Qiang2 removes the
 * hinge joints.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreDaPaoItem : MonoBehaviour
{
    /// <summary>
    /// Stays non-null while the spawned shell component exists, which blocks further shots.
    /// </summary>
    private PrePaoDanItem paoDanItem;   //炮弹

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        KaiPaoCheck();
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
    }


    //开炮的检测
    private void KaiPaoCheck()
    {
        //保证只发射一次
        if (paoDanItem != null) { return; }
        //发射目标物集合
        List<PreZuJianItem> items = GameManager.gameManagerInsta.GetMuBiaoZuJianList(GetComponent<PreZuJianItem>());
        if (items.Count != 0)
        {
            //每次仅获取其中一个发射
            GameObject paoDanGo = Instantiate(GameManager.gameManagerInsta.gamePanel.prePaoDanGo, transform.Find("PaoDanPosition"));
            paoDanGo.transform.localPosition = Vector3.zero;
            // The PrePaoDanItem sits on the prefab's first child, not on its root.
            paoDanItem = paoDanGo.transform.GetChild(0).GetComponent<PrePaoDanItem>();
            paoDanItem.targetTransfrom = items[0].transform;
            GameManager.gameManagerInsta.PlayKaiPao();
        }
    }

}
