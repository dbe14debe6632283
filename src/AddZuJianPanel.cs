/*
 * Stores the enZuJianType chosen from this panel, hides the panel, then puts the editor's
 * zuJianButtonsPanel into AddZuJian status.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddZuJianPanel : MonoBehaviour {
    [HideInInspector]
    public enZuJianType currentZuJianType;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnCloseButtonClick()
    {
        this.gameObject.SetActive(false);
    }

    public void OnZuJianClick(int p)
    {
        // The cast accepts any int, even one that matches no enZuJianType member, so each button's
        // argument must line up with the enum.
        currentZuJianType = (enZuJianType)p;
        OnCloseButtonClick();
        EditManager.editManagerInsta.zuJianButtonsPanel.editStatus = enEditStatus.AddZuJian;
    }


}
