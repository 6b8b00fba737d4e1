using UnityEngine;

/// <summary>
/// Preselects the saved track in the track scroll list by faking a click on its item.
/// </summary>
public class ScrollTracksCenter_CS : MonoBehaviour {

	private TracksItem_CS[] items;

	private int selectedItem;

	private GameObject selectedObj;
	
	// Use this for initialization
	void Start ()
	{
		items = GetComponentsInChildren<TracksItem_CS>();

		selectedItem = DataInterface_CS.GetInt("Track_Selected");

		// For stored values 0 or 1 nothing is preselected.
		if(selectedItem != 1 && selectedItem != 0)//home ar startar i spelet
		{
			// Falls back to the first item if no track number matches.
			selectedObj = items[0].gameObject;
			
			for(int i = 0; i < items.Length; i++) 
			{
				if(items[i].trackNum == selectedItem)
				{
					selectedObj = items[i].gameObject;
					// Setting the index to the length ends the loop at the first match.
					i = items.Length;
				}
			}
			
			// Skips the click when the stored number is larger than the item count.
			if(selectedItem <= items.Length)
			{
				UICamera.currentTouch = UICamera.controller;
				UICamera.currentScheme = UICamera.ControlScheme.Mouse;
				UICamera.currentTouch.current = selectedObj;

				// The short delay gives the list time to be built before the click is sent.
				Invoke("SimulateClick", 0.1f);
			}
		}
	}


	
	private static void Exchange(TracksItem_CS[] array, int i, int j)
	{
		TracksItem_CS temp = array[i];
		array[i] = array[j];
		array[j] = temp;
	}

	private void SimulateClick()
	{
		UICamera.Notify(selectedObj, "OnPress", true);
		UICamera.Notify(selectedObj, "OnClick", null);
	}
}
