using UnityEngine;

public class EditManager : MonoBehaviour {
    public ZuJianButtonsPanel zuJianButtonsPanel;
    public AddZuJianPanel addZuJianPanel;

    public Camera sceneCamera;
    public Canvas canvas;

    public static EditManager editManagerInsta;

    /// <summary>
    /// Holds the latest instance in a static field so panels can reach it without a reference.
    /// </summary>
    void Awake()
    {
        editManagerInsta = this;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
