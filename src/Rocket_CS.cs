using UnityEngine;

public class Rocket_CS : MonoBehaviour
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
	/// Only a collider tagged Car triggers it. GameControl is found by name and skipped if it is
	/// absent.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.tag == "Car")
		{
			GameObject aGameControl = GameObject.Find("GameControl");

			if(null != aGameControl)
			{
				aGameControl.SendMessage("StartRocket");
			}

			Destroy(gameObject);
		}
	}
}
