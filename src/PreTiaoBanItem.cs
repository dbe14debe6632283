using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Springboard: launches one matching piece once, then removes itself.
/// </summary>
public class PreTiaoBanItem : MonoBehaviour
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
        // Only a floor freezes the springboard. A Qiang2 wall just removes the hinges.
        if (zuJianItem.zuJianType == enZuJianType.DiBan)
        {
            Rigidbody2D ridBody2D = GetComponent<Rigidbody2D>();
            if (ridBody2D != null)
            {
                ridBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
        List<enZuJianType> typeList = CommonDefine.xiaoMieDuiXiangs[enZuJianType.TiaoBan];
        if (typeList.Contains(zuJianItem.zuJianType))
        {
            // Puts the piece 1 unit above the board before the kick, so it does not touch the
            // board again. Example: a vertical speed of -3 becomes 7.
            zuJianItem.transform.position = transform.position + new Vector3(0, 1, 0);
            // Assumes every type in the TiaoBan row has a Rigidbody2D.
            Rigidbody2D ridBody = zuJianItem.GetComponent<Rigidbody2D>();
            ridBody.velocity = new Vector2(ridBody.velocity.x, ridBody.velocity.y + 10);
            GameManager.gameManagerInsta.PlayTanFei();
            GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);
        }
    }
}
