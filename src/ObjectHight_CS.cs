/*
 * Keeps an object at a fixed height above the 2D surface found by raycasts against the mask
 * layers. OnEnable runs one check at once; after that the check repeats every second, or every
 * frame through Update when signUpdate is set. Nothing happens while active is false.
 */
using UnityEngine;

public class ObjectHight_CS : MonoBehaviour
{

	public LayerMask mask;
	
	public float hight;

	public bool active = true;

	public bool signUpdate;

	// Use this for initialization
	void Start ()
	{
	
	}

	void OnEnable ()
	{
		if(active)
		{
			CheckHight();
			
			if(!signUpdate)
			{
				InvokeRepeating("CheckHight", 1, 1);
			}
		}
	}

	void CheckHight()
	{
		// Looks down at most 125 units.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 125, mask);

		if(hit.collider != null)
		{
			float groundHitHight = hit.point.y;

			float toGround = transform.position.y - groundHitHight;

			// Snaps only when the surface is less than 8 units below: with a hit at y 10, the
			// object at y 15 and hight 2, it moves to y 12.
			if(toGround < 8)
			{
				float addY = groundHitHight + hight;

				transform.position = new Vector3(transform.position.x, addY, transform.position.z);
			}
		}
		else
		{
			// With nothing below, the object is taken to be under the surface, so it looks up 125
			// units and moves to that hit plus hight.
			RaycastHit2D hit2 = Physics2D.Raycast(transform.position, Vector2.up, 125, mask);

			if(hit2.collider != null)
			{
				float floorHitHight = hit2.point.y;

				float addY = floorHitHight + hight;

				transform.position = new Vector3(transform.position.x, addY, transform.position.z);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(signUpdate)
		{
			CheckHight();
		}
	}
}
