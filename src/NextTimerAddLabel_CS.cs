using UnityEngine;

/// <summary>
/// Writes the distance to the next timer into a label, or dashes when the distance is negative.
/// </summary>
public class NextTimerAddLabel_CS : MonoBehaviour {

	public UILabel label;

	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetDinstance(float val)
	{
		if(val >= 0)
		{
			// The cast drops the fraction, so 12.7 shows "-12 m TO NEXT TIMER".
			label.text = "-" + (int) val + " m TO NEXT TIMER";
		}
		else
		{
			label.text = "--- m TO NEXT TIMER";
		}
	}
}
