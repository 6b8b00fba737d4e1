using UnityEngine;

/// <summary>
/// The car: passes pedal input and upgrade levels to both wheels, turns the body in the air and
/// pushes it while the rocket is on.
/// </summary>
public class Vehicle_CS : MonoBehaviour {

	public Suspension_CS frontWheel;
	public Suspension_CS rearWheel;
	public Rigidbody2D body;
	public CarSounds sounds;
	public GameObject explosion;

	public float airControlMin = 50f;
	public float airControlMax = 300f;
	public float rocketTime = 3f;
	public float rocketForce = 500f;

	private float airControl;
	private bool moved = false;
	private bool rocketOn = false;

	void Start () {
		SetAirControl(0f);
		// Suspension_CS.Start resets every level to 0, so the saved levels are applied after all
		// the Starts of this frame.
		Invoke("ApplyUpgrades", 0f);
	}

	void ApplyUpgrades () {
		string car = "Car_" + DataInterface_CS.GetInt("Car_Selected");
		SetEngine(DataInterface_CS.GetInt(car + "_ENGINE_Level") / 5f);
		SetSuspensions(DataInterface_CS.GetInt(car + "_STABILITY_Level") / 5f);
		SetWheels(DataInterface_CS.GetInt(car + "_WHEELS_Level") / 5f);
		SetFourWd(DataInterface_CS.GetInt(car + "_TRACTION_Level") / 5f);
	}

	void LateUpdate () {
		// The motors run only in frames where MoveLeft or MoveRight was called.
		if(!moved) {
			frontWheel.Stop();
			rearWheel.Stop();
		}
		moved = false;
	}

	void FixedUpdate () {
		if(rocketOn) {
			body.AddForce(transform.right * rocketForce);
		}
	}

	public void MoveRight() {
		frontWheel.MoveRight();
		rearWheel.MoveRight();
		sounds.Move();
		moved = true;
	}

	public void MoveLeft() {
		frontWheel.MoveLeft();
		rearWheel.MoveLeft();
		sounds.Move();
		moved = true;
	}

	public void TurnLeft() {
		body.AddTorque(airControl);
	}

	public void TurnRight() {
		body.AddTorque(-airControl);
	}

	public void SetEngine(float val) {
		frontWheel.SetMotorLevel(val);
		rearWheel.SetMotorLevel(val);
	}

	public void SetSuspensions(float val) {
		frontWheel.SetSuspentionLevel(val);
		rearWheel.SetSuspentionLevel(val);
	}

	public void SetWheels(float val) {
		frontWheel.SetWheelLevel(val);
		rearWheel.SetWheelLevel(val);
	}

	public void SetFourWd(float val) {
		frontWheel.SetTractionLevel(val);
	}

	public void SetAirControl(float val) {
		airControl = airControlMin + ((airControlMax - airControlMin) * val);
	}

	/// <summary>
	/// Driving right turns the wheels clockwise, a negative angular velocity, so the value is
	/// made positive for the gauges.
	/// </summary>
	public float GetRpm() {
		return Mathf.Abs(rearWheel.GetWheelRpm());
	}

	public float GetSpeed() {
		return body.velocity.magnitude;
	}

	public bool IsOnGround() {
		return frontWheel.IsOnGround() || rearWheel.IsOnGround();
	}

	public float GetRocketTime() {
		return rocketTime;
	}

	public void StartRocket() {
		rocketOn = true;
	}

	public void StopRocket() {
		rocketOn = false;
	}

	public void DestroyFromBomb() {
		if(explosion != null) {
			Instantiate(explosion, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Sent upwards by SlipperyStuff_CS; the wheels grip again after the seconds.
	/// </summary>
	public void SetSlippery(float seconds) {
		frontWheel.SetSlipperyWheel(true);
		rearWheel.SetSlipperyWheel(true);
		sounds.startSlippery();
		Invoke("StopSlippery", seconds);
	}

	void StopSlippery() {
		frontWheel.SetSlipperyWheel(false);
		rearWheel.SetSlipperyWheel(false);
		sounds.stopSlippery();
	}

	public void SetColor(Color32 color) {
		frontWheel.setColor(color);
		rearWheel.setColor(color);
	}
}
