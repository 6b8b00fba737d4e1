using UnityEngine;

/// <summary>
/// Shows a value from 0 to 1 as a row of five LEDs, one lit for each 0.2 step. All LEDs start off.
/// </summary>
public class RPM_Indicator_CS : MonoBehaviour {

	public Transform[] led;

	void Start () 
	{
		foreach(Transform aLed in led)
		{
			aLed.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetRPM(float val)
	{

		// Zero or less turns every LED off.
		if(val > 0)
		{

			if(val > 0)
			{
				led[0].gameObject.SetActive(true);
			}
			// Each band lights the LEDs up to its level and turns off the rest: 0.5 falls in the
			// 0.6 band, so led[0] to led[2] are on. A value above 1 matches no band, so only
			// led[0] is set and the other LEDs stay as they were.
			if(val <= 0.2f)
			{
				led[0].gameObject.SetActive(true);
				led[1].gameObject.SetActive(false);
				led[2].gameObject.SetActive(false);
				led[3].gameObject.SetActive(false);
				led[4].gameObject.SetActive(false);
			}
			else if(val <= 0.4f)
			{
				led[0].gameObject.SetActive(true);
				led[1].gameObject.SetActive(true);
				led[2].gameObject.SetActive(false);
				led[3].gameObject.SetActive(false);
				led[4].gameObject.SetActive(false);
			}
			else if(val <= 0.6f)
			{
				led[0].gameObject.SetActive(true);
				led[1].gameObject.SetActive(true);
				led[2].gameObject.SetActive(true);
				led[3].gameObject.SetActive(false);
				led[4].gameObject.SetActive(false);
			}
			else if(val <= 0.8f)
			{
				led[0].gameObject.SetActive(true);
				led[1].gameObject.SetActive(true);
				led[2].gameObject.SetActive(true);
				led[3].gameObject.SetActive(true);
				led[4].gameObject.SetActive(false);
			}
			else if(val <= 1f)
			{
				led[0].gameObject.SetActive(true);
				led[1].gameObject.SetActive(true);
				led[2].gameObject.SetActive(true);
				led[3].gameObject.SetActive(true);
				led[4].gameObject.SetActive(true);
			}
		}
		else
		{
			foreach(Transform aLed in led)
			{
				aLed.gameObject.SetActive(false);
			}
		}
	}
}
