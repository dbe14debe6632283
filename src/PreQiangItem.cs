/*
 * When it lands on DiBan or Qiang2, it removes every HingeJoint2D on this object and, if there is
 * a Rigidbody2D, freezes its position and rotation.
 */
using UnityEngine;

public class PreQiangItem : MonoBehaviour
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
            // GetComponents returns an empty array when there are no hinges, so the loop is then
            // skipped.
            HingeJoint2D[] hingeArray = GetComponents<HingeJoint2D>();
            foreach (HingeJoint2D hinge in hingeArray)
            {
                Destroy(hinge);
            }
            Rigidbody2D ridBody2D = GetComponent<Rigidbody2D>();
            if (ridBody2D != null)
            {
                ridBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
    }
}
