/*
 * Walks the player toward a target once it lands. A collision with a DiBan or Qiang2 piece removes
 * its hinge joints. On the first such landing only, it also starts MoveToMen, shows the HuaBan
 * child and destroys the ShengZi child. The target starts as the panel's door transform; attractor
 * pieces may redirect it, and setting it to null halts the walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Public so attractor pieces can retarget it; while null, MoveToMen keeps running but takes no
    /// steps.
    /// </summary>
    [HideInInspector]
    public Transform menTransfrom;   //最近的门位置

    private Coroutine moveToMenCoroutine;   //走向门的协程
    /// <summary>
    /// True while the player is turned 180° about Y to face left.
    /// </summary>
    private bool isDiaoTou = false;    //是否翻了头
    private GameObject shengZiGo;   //生子
    private GameObject huaBanGo;    //画板

    private void Awake()
    {
        // Requires children named ShengZi and HuaBan; without them Find returns null and
        // .gameObject throws.
        shengZiGo = transform.Find("ShengZi").gameObject;
        huaBanGo = transform.Find("HuaBan").gameObject;
    }

    private void Start()
    {
        menTransfrom = GameManager.gameManagerInsta.gamePanel.GetMenTransfrom();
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

            // Later landings still drop new joints but return here, so the walk and the child
            // changes happen once.
            if (moveToMenCoroutine != null) { return; }
            moveToMenCoroutine = StartCoroutine(MoveToMen());
            huaBanGo.SetActive(true);  //打开画版
            //销毁生子
            if (shengZiGo != null)
            {
                Destroy(shengZiGo);
            }
        }
    }

    // 碰撞过程
    public void OnCollisionExit2D(Collision2D collision)
    {

    }

    private IEnumerator MoveToMen()
    {
        while (true)
        {
            if (menTransfrom != null)
            {
                // Moves in world space along x, so the 180° Y flip, tracked by isDiaoTou so it
                // happens only when the direction changes, does not turn the step around.
                if (menTransfrom.position.x > transform.position.x)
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
            // One step per frame, so the speed is MoveSpeed world units per second.
            yield return new WaitForEndOfFrame();
        }
    }

}
