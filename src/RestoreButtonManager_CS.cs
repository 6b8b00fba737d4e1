using UnityEngine;

public class RestoreButtonManager_CS : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Puts the button 210 units right of its parent's origin at start.
		this.transform.localPosition = new Vector3(210,0,0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
