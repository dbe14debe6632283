/*
 * Shows one of two child texts by the language flag and reacts to 2D collisions. Landing on DiBan
 * or Qiang2 removes its hinges and freezes it. Touching the Player removes the Player and then
 * calls DoGameOver(true).
 */
using UnityEngine;

public class PreMenItem : MonoBehaviour
{
    void Awake()
    {
        // Find returns null for a missing child, so both named children must exist or reading
        // .gameObject throws.
        GameObject zhGo = transform.Find("Text_Zh").gameObject;
        GameObject enGo = transform.Find("Text_En").gameObject;
        zhGo.SetActive(CommonDefine.isChinese);
        enGo.SetActive(!CommonDefine.isChinese);
    }
    void Start()
    {
    }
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
            // There is no null check here, so a Rigidbody2D must be on this object.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
        switch (zuJianItem.zuJianType)
        {
            case enZuJianType.Player:
                GameManager.gameManagerInsta.gamePanel.DeleteZuJian(zuJianItem.gameObject);
                GameManager.gameManagerInsta.DoGameOver(true);
                break;
            default:
                break;
        }
    }
}
