using UnityEngine;

/// <summary>
/// Turns the object each frame by planetRotation degrees per second.
/// </summary>
public class Rotate_Planet_CS : MonoBehaviour {

	public Vector3 planetRotation;

	private Transform _cacheTransform;
	
	void Start () 
	{
		
		
		_cacheTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_cacheTransform != null)
		{
			_cacheTransform.Rotate(planetRotation * Time.deltaTime);
		}
	}
}
