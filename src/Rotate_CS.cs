using UnityEngine;

/// <summary>
/// Spins an object about its local Y axis while rotate is set. When rotate is cleared it spins back
/// fast to start_angle and snaps there. The Rotate method changes the flag only while rotate_lock
/// is off.
/// </summary>
public class Rotate_CS : MonoBehaviour
{
	public bool rotate;
	
	public float rotation_speed = -25;
	/// <summary>
	/// Return speed in degrees per second.
	/// </summary>
	private float restore_rot_speed = -400;
	public float start_angle = 60;

	public bool rotate_lock;

	private bool restore;

	/// <summary>
	/// Tolerance in degrees on each side of start_angle that counts as back home.
	/// </summary>
	private float step = 6;

	private Transform _cacheTransform;

	private Vector3 gearRotation;

	public bool random;

	// Use this for initialization
	void Start ()
	{
		if(random)
		{
			// Randomly scales the speed by 0.8 to 1.2, so objects using this script do not all
			// turn at the same rate.
			rotation_speed = Random.Range(0.8f, 1.2f) * rotation_speed;
		}

		transform.localEulerAngles = new Vector3(0, start_angle, 0);

		gearRotation = new Vector3 (0, rotation_speed, 0);
		
		_cacheTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(rotate)
		{
			restore = true;

			gearRotation = new Vector3 (0, rotation_speed, 0);

			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + (gearRotation * Time.deltaTime);
		}
		else
		{
			if(restore)
			{
				gearRotation = new Vector3 (0, restore_rot_speed, 0);
				_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + (gearRotation * Time.deltaTime);
				
				// The return ends at an angle strictly between start_angle minus step and
				// start_angle plus step; with 60 that is between 54 and 66. Inside that range the
				// angle is set to exactly 60.
				if(_cacheTransform.localEulerAngles.y < start_angle + step)
				{
					if(_cacheTransform.localEulerAngles.y > start_angle - step)
					{
						gearRotation = new Vector3 (0, rotation_speed, 0);

						_cacheTransform.localEulerAngles = new Vector3(_cacheTransform.localEulerAngles.x, start_angle, _cacheTransform.localEulerAngles.z);

						restore = false;
					}
				}
			}
		}
	}

	public void Rotate(bool rec_rotate)
	{
		if(!rotate_lock)
		{
			rotate = rec_rotate;
		}
	}
}
