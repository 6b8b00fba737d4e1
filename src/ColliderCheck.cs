using UnityEngine;

public class ColliderCheck : MonoBehaviour {
	
	public bool onground;
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Stays true while any 2D collision lasts and becomes false when one ends.
	/// </summary>
	void OnCollisionStay2D () {
		onground = true;
	}
	
	void OnCollisionExit2D () {
		onground = false;
	}
}
