using UnityEngine;

public class RocketOff_CS : MonoBehaviour
{
	private int val;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	/// <summary>
	/// Any overlapping collider, not only the car, stops the rocket and removes this pickup.
	/// </summary>
	void OnTriggerStay2D()
	{
		GameObject aGameControl = GameObject.Find("GameControl");

		if(null != aGameControl)
		{
			aGameControl.SendMessage("StopRocket");
		}

		Destroy(gameObject);
	}
}
