using UnityEngine;

/// <summary>
/// Scene piece: its type, its editor id and the overlay button that follows it.
/// </summary>
public class PreZuJianItem : MonoBehaviour
{
	public	enZuJianType	zuJianType;

	/// <summary>
	/// Set by the editor and written to the level file, where hinge links refer to it.
	/// </summary>
	[HideInInspector]
	public	int			  	zuJianId;
	
	[HideInInspector]
	public GameObject 	  	uiButtonGo;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
