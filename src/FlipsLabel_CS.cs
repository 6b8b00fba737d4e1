/*
 * Pops up a front- or back-flip count with a scale tween, and hides it again five seconds after
 * the last flip.
 */
using UnityEngine;

public class FlipsLabel_CS : MonoBehaviour {

	public UILabel label;
	private float counter;
	private bool counting;
	public TweenScale labelTaScale;

	// Use this for initialization
	void Start () {
		label.text="FRONT FLIP\n0X";
		label.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (counting) {
			counter+=Time.deltaTime;
			if(counter>=5){
				counting=false;
				counter=0;
				ResetFlips();
			}
		}
	}

	public void SetBackFlips(int val){
		counting=true;
		counter=0;
		label.text="BACK FLIP\nX"+val;
		label.gameObject.SetActive(true);
		labelTaScale.ResetToBeginning();
		labelTaScale.PlayForward();
	}

	public void SetFrontFlips(int val){
		counting = true;
		counter = 0;
		label.text="FRONT FLIP\nX"+val;
		label.gameObject.SetActive(true);
		labelTaScale.ResetToBeginning();
		labelTaScale.PlayForward();
	}

	public void ResetFlips(){
		label.text="FRONT FLIP\n0X";
		labelTaScale.ResetToBeginning();
		label.gameObject.SetActive(false);
	}

	public void TweenEnd(TweenScale aTween) {
		// A value above 1.1 on x marks the end of the grow phase, so the tween is played back to
		// shrink the label again.
		if (aTween.value.x > 1.1f) {
			aTween.PlayReverse();
		}
	}
}
