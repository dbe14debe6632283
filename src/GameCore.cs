/*
 * Holds the placed component items and draws LineRenderer lines for TuZhu items, grouping them by
 * their HingeJoint2D links. RefreshLine destroys the previous lines and groups TuZhu items by
 * joint connections in either direction. It then instantiates one preLineGo per group and
 * positions the line along each item's up axis. DeleteZuJian removes joints on other items that
 * point at the deleted object before destroying that object and its UI button. The lookup helpers
 * return the first Player or Men transform in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCore : MonoBehaviour {
    public GameObject preLineGo;
    public Transform lineRootTransfrom;

    public List<GameObject> zuJianYuSheGoList = new List<GameObject>();
    public List<PreZuJianItem> zuJianItemList = new List<PreZuJianItem>();
    public List<GameObject> lineGoList = new List<GameObject>();

    /// <summary>
    /// Grouping is a single pass in list order. Each item joins the first group holding a member it
    /// is jointed to, and groups are never merged. For a chain A–B–C visited as A, C, B, the result
    /// is {A, B} and {C}.
    /// </summary>
    protected void RefreshLine()
    {
        foreach (var lineGo in lineGoList)
        {
            Destroy(lineGo);
        }
        lineGoList.Clear();

        List<List<GameObject>> joinedObjLists = new List<List<GameObject>>();

        foreach (var zuJianItem in zuJianItemList)
        {
            if (zuJianItem.zuJianType == enZuJianType.TuZhu)
            {
                // GetComponent returns only the first HingeJoint2D, so extra joints on the same
                // object play no part in grouping.
                var joint = zuJianItem.gameObject.GetComponent<HingeJoint2D>();
                var isNew = true;
                foreach (var objList in joinedObjLists)
                {
                    foreach (var obj in objList)
                    {
                        var jointReversed = obj.GetComponent<HingeJoint2D>();
                        if ((joint!=null && joint.connectedBody== obj.GetComponent<Rigidbody2D>()) ||
                            (jointReversed != null && jointReversed.connectedBody == zuJianItem.gameObject.GetComponent<Rigidbody2D>()))
                        {
                            isNew = false;
                            break;
                        }
                    }
                    if(!isNew)
                    {
                        objList.Add(zuJianItem.gameObject);
                        break;
                    }
                }
                if(isNew)
                {
                    joinedObjLists.Add(new List<GameObject>() { zuJianItem.gameObject });
                }
            }
        }

        foreach (var joinedObjList in joinedObjLists)
        {
            var lineGo = Instantiate(preLineGo, lineRootTransfrom);
            var lineRenderer = lineGo.GetComponent<LineRenderer>();
            lineRenderer.startWidth = lineRenderer.endWidth = 0.15f;

            // A lone item gets a two-point line centered on it. The half-length is 1.2 times half
            // the joint span, or 0.5 without a joint. Example: a connected body 1 unit away gives
            // 0.6, so the line runs 1.2 long.
            if (joinedObjList.Count == 1)
            {
                lineRenderer.positionCount = 2;

                var firstGo = joinedObjList[0];
                var joint = firstGo.GetComponent<HingeJoint2D>();
                var anchor = 0.5f;
                if (joint != null)
                {
                    anchor = Vector3.Distance(firstGo.transform.position, joint.connectedBody.transform.position) / 2 * 1.2f;
                }

                // A temporary child is placed at the item's origin and moved by the offset, and
                // its world position is read for the line point before it is destroyed.
                var tempGo = new GameObject();
                tempGo.transform.parent = firstGo.transform;
                tempGo.transform.localPosition = Vector3.zero;
                tempGo.transform.Translate(firstGo.transform.up * anchor);
                lineRenderer.SetPosition(0, tempGo.transform.position);

                tempGo.transform.localPosition = Vector3.zero;
                tempGo.transform.Translate(firstGo.transform.up * anchor * -1);
                lineRenderer.SetPosition(1, tempGo.transform.position);

                Destroy(tempGo);
            }
            else
            {
                // The first item contributes two points (both ends) and each later item adds one
                // point at its lower end. Example: three items give four positions, indices 0 and
                // 1 from the first item, then 2 and 3.
                lineRenderer.positionCount = joinedObjList.Count + 1;

                var index = 0;
                foreach (var obj in joinedObjList)
                {
                    var joint = obj.GetComponent<HingeJoint2D>();
                    var anchor = 0.5f;
                    if (joint != null)
                    {
                        anchor = Vector3.Distance(obj.transform.position, joint.connectedBody.transform.position) / 2;
                    }

                    var tempGo = new GameObject();
                    tempGo.transform.parent = obj.transform;
                    tempGo.transform.localPosition = Vector3.zero;
                    tempGo.transform.Translate(obj.transform.up * anchor * (index == 0 ? 1 : -1));
                    lineRenderer.SetPosition(index, tempGo.transform.position);

                    if (index == 0)
                    {
                        tempGo.transform.localPosition = Vector3.zero;
                        tempGo.transform.Translate(obj.transform.up * anchor * -1);
                        // The pre-increment writes the first item's second end at index 1, and the
                        // increment below then moves on to 2 for the next item.
                        lineRenderer.SetPosition(++index, tempGo.transform.position);
                    }
                    ++index;
                    Destroy(tempGo);
                }
            }

            lineGoList.Add(lineGo);
        }
    }

    public void DeleteZuJian(GameObject deleteZuJianGo)
    {
        foreach (var zuJianItem in zuJianItemList)
        {
            // The deleted object's own joints go away with it, so only the other items are scanned
            // for joints aimed at its Rigidbody2D.
            if (zuJianItem.gameObject == deleteZuJianGo) continue;
            var joints = zuJianItem.gameObject.GetComponents<HingeJoint2D>();
            if (joints.Length > 0)
            {
                var targetRigidbody2D = deleteZuJianGo.GetComponent<Rigidbody2D>();
                foreach (var joint in joints)
                {
                    if (joint.connectedBody == targetRigidbody2D)
                    {
                        Destroy(joint);
                    }
                }
            }
        }

        var deleteZuJianItem = deleteZuJianGo.GetComponent<PreZuJianItem>();
        // Lines are not redrawn here, so line objects drawn for the deleted item stay until
        // RefreshLine runs again.
        zuJianItemList.Remove(deleteZuJianItem);
        if (deleteZuJianItem.uiButtonGo != null)
        {
            Destroy(deleteZuJianItem.uiButtonGo);
        }
        Destroy(deleteZuJianGo);
    }

    public Transform GetPlayerTransfrom()
    {
        // Returns the first Player in list order, or null when the list has none.
        foreach (var zuJianItem in zuJianItemList)
        {
            if (zuJianItem.zuJianType == enZuJianType.Player)
            {
                return zuJianItem.transform;
            }
        }
        return null;
    }

    public Transform GetMenTransfrom()
    {
        // Returns the first Men in list order, or null when the list has none.
        foreach (var zuJianItem in zuJianItemList)
        {
            if (zuJianItem.zuJianType == enZuJianType.Men)
            {
                return zuJianItem.transform;
            }
        }
        return null;
    }
}
