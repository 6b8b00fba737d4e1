using UnityEngine;

public class ObjectPlacer_CS : MonoBehaviour
{

	public Transform anObject;
	
	public bool intervalActive;
	public float interval;
	public float intervalRnd;
	
	public bool probabilityActive;
	public float probability;

	private bool done;

	// Use this for initialization
	void Start ()
	{
		// done keeps this block from running more than once.
		if(!done)
		{
			done = true;	

			if(transform.position.x > interval)
			{
			}


		}

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
