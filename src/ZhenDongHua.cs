/*
 * Plays spriteList on spriteRenderer at fps frames per second from Start. After the last frame it
 * destroys its GameObject, unless isLoop restarts the sequence endlessly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZhenDongHua : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public List<Sprite> spriteList = new List<Sprite>();
    public int fps = 10;

    public bool isLoop;

	// Use this for initialization
	void Start () {
        StartCoroutine(AnimationIe());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator AnimationIe()
    {
        // At fps 10, each frame shows for 0.1 s, so five sprites play for about 0.5 s before
        // destruction.
        var changeImageTime = 1.0f / fps;
        var index = 0;
        while (true)
        {
            spriteRenderer.sprite = spriteList[index++];

            yield return new WaitForSeconds(changeImageTime);

            if (index == spriteList.Count)
            {
                if (!isLoop)
                {
                    break;
                }
                index = 0;
            }
        }
        Destroy(this.gameObject);
    }
}
