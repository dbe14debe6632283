/*
 * Lets an editor button drag its linked scene object: OnBeginDrag stores the world offset from the
 * pointer, and OnDraging keeps that offset, so the object doesn't jump to the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PreZuJianUiButtonItem : MonoBehaviour
{
	[HideInInspector]
	public GameObject zuJianGo;

	private Vector3  deltaPosition;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnBeginDrag()
	{
		Vector3 position 		= EditManager.editManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition);
		deltaPosition 			= zuJianGo.transform.position - position;
	}

	public void OnDraging()
	{
		Vector3 position 		= EditManager.editManagerInsta.sceneCamera.ScreenToWorldPoint(Input.mousePosition);
		zuJianGo.transform.position = position + deltaPosition;
	}
}
