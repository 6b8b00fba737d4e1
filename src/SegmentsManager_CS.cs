using UnityEngine;

/// <summary>
/// Every 0.1 seconds, activates only the track segments near the car. The car is looked up by name
/// until it is found.
/// </summary>
public class SegmentsManager_CS : MonoBehaviour {

	GameObject car;

	public GameObject[] segments;

	float distPrev = 200;

	float distPost = 200;

	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("CheckPos", 0.1f, 0.1f);
	}


	private void CheckPos()
	{
		if(car == null)
		{
			car = GameObject.Find("Car");
		}
		else
		{
			for(int i = 0; i < segments.Length; i++)
			{
				// Segments stay active only when strictly within 200 units behind or ahead of the
				// car on x.
				if(segments[i].transform.position.x > car.transform.position.x - distPrev)
				{
					if(segments[i].transform.position.x < car.transform.position.x + distPost)
					{
						segments[i].SetActive(true);
					}
					else
					{
						segments[i].SetActive(false);
					}
				}
				else
				{
					segments[i].SetActive(false);
				}
			}
		}
	}


}
