/*
 * At startup places the object hight units above the ground hit by a masked downward 2D raycast,
 * and clears its rotation.
 */
using UnityEngine;

public class ObjectHight_Autogen_CS : MonoBehaviour {

	
	public LayerMask mask;
	public float hight;
	
	// Use this for initialization
	void Start () {
		
		float posT = PosTerrain();
		transform.position = new Vector3(transform.position.x,posT + hight,transform.position.z);
		
		transform.rotation = Quaternion.identity;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public float PosTerrain(){
		
		
		// Starting 20 units up and reaching 50 covers ground from 20 above to 30 below the object.
		RaycastHit2D hit =Physics2D.Raycast(new Vector3(transform.position.x,transform.position.y + 20,transform.position.z),-Vector2.up,50,mask);
		return hit.point.y;
	}
}
