/*
 * Sets the rater app id and draws a button that opens its popup.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		AppraterScript.SharedController().AppId = "YOUR_APP_ID";
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(10,10+60,100,60),"ShowPopup")){
			AppraterScript.ShowRaterPopup();
		}
	}
}
