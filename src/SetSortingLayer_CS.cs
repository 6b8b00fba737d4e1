using UnityEngine;

/// <summary>
/// Also runs in the editor, so the sorting shows without playing.
/// </summary>
[ExecuteInEditMode()]
public class SetSortingLayer_CS: MonoBehaviour
{
//	The name of the sorting layer we want to auto-assign
	public string sortingLayerName = "Default";
	public int sortOrder;
	
	void Start () 
	{
		// Needs a Renderer on the same object.
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder = sortOrder;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
