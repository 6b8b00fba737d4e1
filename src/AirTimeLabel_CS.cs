/*
 * Shows an airtime count label with a scale tween when SetAirTime gets a positive value, and hides
 * it again five seconds after the latest such call.
 */
using UnityEngine;

public class AirTimeLabel_CS : MonoBehaviour {

	public UILabel label;
	
	private float counter;
	private bool counting;
	
	public TweenScale labelTaScale;
	
	// Use this for initialization
	void Start () {
		label.text = "AIRTIME X0";
		label.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(counting){
			counter += Time.deltaTime;
			if(counter >= 5f){
				counting = false;
				counter = 0f;
				
				ResetAirTime();
			}
			
		}
		
	}
	
	public void SetAirTime(int val){
	
		if(val > 0){
			// Restarting counter here means each new positive value extends the five-second
			// display.
			counting = true;
			counter = 0f;
			
			label.text = "AIRTIME X"+val;
			label.gameObject.SetActive(true);
			labelTaScale.PlayForward();
		}else{
		}
	}
	
	public void ResetAirTime(){
		
		label.text = "AIRTIME X0";
		
		labelTaScale.ResetToBeginning();
		
		label.gameObject.SetActive(false);
		
	}
	
	public void TweenEnd(TweenScale aTween){
		// Once the tween's x value passes 1.1 it is played backward, toward its start.
		if(aTween.value.x > 1.1f){
			aTween.PlayReverse();
		}
	}
}
