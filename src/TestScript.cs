using UnityEngine;

public class TestScript : MonoBehaviour
{
    public Transform t1;
    public Transform t2;

    // Start is called before the first frame update
    void Start()
    {
        GameObject go = new GameObject();
        go.transform.position = t1.position;
        go.transform.LookAt(t2);
        // Right is a world-space vector, so this moves one unit to the left of the facing toward
        // t2.
        go.transform.Translate(go.transform.right * -1, Space.World);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
