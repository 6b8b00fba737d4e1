/*
 * Casts a ray 50 units straight down against mask and returns the vertical gap to the hit point.
 */
using UnityEngine;

public class TerrainDinstance_CS : MonoBehaviour {

	public LayerMask mask;


	public float Distance(){
		
		RaycastHit2D ray = Physics2D.Raycast(transform.position, -Vector2.up, 50, mask);
		float distance = Mathf.Abs(ray.point.y - transform.position.y);

		return distance;
	
	}
}
