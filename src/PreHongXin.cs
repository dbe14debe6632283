/*
 * Pulses the object: scale starts at one and every half second toggles between 1 and 1.5 for as
 * long as the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreHongXin : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(HongXinIe());
    }

    void Update()
    {
    }

    private IEnumerator HongXinIe() {
        transform.localScale = Vector3.one;
        while (true) {
            yield return new WaitForSeconds(0.5f);
            if (transform.localScale == Vector3.one) {
                transform.localScale = Vector3.one * 1.5f;
            } else {
                transform.localScale = Vector3.one;
            }
        }
    }

}
