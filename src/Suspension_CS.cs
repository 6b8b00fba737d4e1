/*
 * Drives one wheel of a 2D vehicle through a WheelJoint2D, alongside a HingeJoint2D whose angle
 * limits are both zero. Start configures the joints and calls the four level setters with 0; each
 * setter maps a level linearly between its public min and max fields. MoveLeft, MoveRight and Stop
 * only set direction. Each Update while time runs turns direction and traction into a motor and
 * places the wheel particle emitter. Friction changes are written to the collider's shared
 * material, and the collider is toggled off and on.
 */
using UnityEngine;
 
public class Suspension_CS : MonoBehaviour {
	private WheelJoint2D wheelJoint;
	private HingeJoint2D hingeJoint;
	public float dampingRatioMax = 1f;
	public float dampingRationMin = 0f;
	public float frequencyMin = 2f;
	public float frequencyMax = 10f;
	
	/// <summary>
	/// -1 (MoveRight) uses the main motor speed and force, negated in speed; 1 (MoveLeft) uses the
	/// Back values; 0 turns the motor off.
	/// </summary>
	private float direction = 0;
	private float motorSpeed;
	private float motorForce;
	
	public float motorSpeedMin = 1f;
	public float motorSpeedMax = 50f;
	public float motorSpeedBack = 1f;
	public float motorForceMin = 100f;
	public float motorForceMax = 10000f;
	public float motorForceBack = 100f;
	
	private float motorLevel;
	private float suspensionLevel;
	
	/// <summary>
	/// Multiplier on motor speed and torque; when it is 0, Update leaves the joint's motor
	/// untouched.
	/// </summary>
	private float traction = 1f;
	public float startTraction;
	public float wheelFrictionMin = 0.1f;
	public float wheelFrictionMax = 2f;
	
	private float wheelFriction;
	
	private CircleCollider2D wheelCollider;
	
	public WheelsParticles_CS wheelParticles;
	
	public SpriteRenderer wheelSprite;
	public SpriteRenderer wheelSpriteSlippery;
	
 
	// Use this for initialization.
	void Start () {
		wheelCollider = gameObject.GetComponentInChildren<CircleCollider2D>();
		 
		hingeJoint = gameObject.GetComponent<HingeJoint2D>();
		hingeJoint.connectedAnchor = new Vector2(transform.localPosition.x,transform.localPosition.y);
		hingeJoint.useMotor = false;
		
		// Min and max of zero with useLimits keep the hinge from rotating.
		JointAngleLimits2D limit = new JointAngleLimits2D();
		limit.max = 0f;
		limit.min = 0f;
		hingeJoint.limits = limit;
		hingeJoint.useLimits = true;
		hingeJoint.enableCollision = false;
		 
		wheelJoint = gameObject.GetComponent<WheelJoint2D>();
		 
		JointSuspension2D suspension = new JointSuspension2D();
		suspension.dampingRatio = dampingRationMin;
		suspension.frequency = frequencyMin;
		suspension.angle = 90f;
		wheelJoint.suspension = suspension;
		 
		wheelJoint.useMotor = false;

					
		// These need wheelJoint and wheelCollider, so they must run after both are fetched above.
		SetMotorLevel(0f);
		SetSuspentionLevel(0f);
		SetTractionLevel(0f);
		SetWheelLevel(0f);
	}
 
	// Update is called once per frame.
	void Update () {
		// With timeScale at 0 the motor and particles are not updated.
		if(Time.timeScale > 0) {
			
			if(traction > 0) {
				JointMotor2D temp = new JointMotor2D();
				
				// With motorSpeed 25.5 and traction 0.5, the motor speed becomes -12.75 and the
				// torque is motorForce × 0.5.
				if(direction == -1) {
					temp.motorSpeed = (motorSpeed * traction) * -1;
					temp.maxMotorTorque = motorForce * traction;
					wheelJoint.useMotor = true;
				}
				else if (direction == 1) {
					temp.motorSpeed = motorSpeedBack * traction;
					temp.maxMotorTorque = motorForceBack * traction;
					wheelJoint.useMotor = true;
				}
				else {
					wheelJoint.useMotor = false;
				}
				
				// In the stop case a default motor is assigned while useMotor is false.
				wheelJoint.motor = temp;
			}
			
			//Wheel particles emitter.
			float wheelRadius = wheelCollider.transform.localScale.y * wheelCollider.radius;
			if(wheelParticles != null) {
				wheelParticles.transform.localPosition = new Vector3(wheelCollider.transform.localPosition.x, wheelCollider.transform.localPosition.y - wheelRadius , wheelCollider.transform.localPosition.z);
				// The Y angle is 90 for direction -1, -90 for 1 and 0 when stopped.
				wheelParticles.transform.localEulerAngles = new Vector3(wheelParticles.transform.localEulerAngles.x, -90*direction, wheelParticles.transform.localEulerAngles.z);
				// Emits only while driving, grounded and with traction, at a rate taken from the
				// absolute wheel spin.
				if(direction != 0 && IsOnGround() && traction > 0)
					wheelParticles.EmitWithRpm(Mathf.Abs(GetWheelRpm()));
				else
					wheelParticles.StopEmission();
			}
		}
	}
	
	//Moving Settings
	public void MoveLeft() {
		direction = 1f;
	}
	
	public void MoveRight() {
		direction = -1f;
	}
	
	public void Stop() {
		direction = 0f;
	}
	
	public void SetTractionLevel(float val) {
		if(val < 0f)
			val = 0f;
		if(val > 1f)
			val = 1f;
		
		// startTraction is the floor after clamping: with startTraction 0.3, a level of 0.2 gives
		// 0.3 and a level of 0.8 gives 0.8.
		if(val>startTraction)
			traction = val;
		else
			traction = startTraction;
	}
	
	/// <summary>
	/// Not clamped; with the defaults a level of 0.5 gives damping 0.5 and frequency 6.
	/// </summary>
	public void SetSuspentionLevel(float val) {
		JointSuspension2D sospension = new JointSuspension2D();
		sospension.dampingRatio = dampingRationMin + ((dampingRatioMax - dampingRationMin) * val);
		sospension.frequency = frequencyMin + ((frequencyMax - frequencyMin) *val);
		sospension.angle = 90f;
		wheelJoint.suspension = sospension;
	}
	
	public void SetMotorLevel(float val) {
		if(val < 0f)
			val = 0f;
		if(val > 1f)
			val = 1f;
		
		// With the defaults a level of 0.5 gives speed 25.5 and force 5050.
		motorSpeed = motorSpeedMin + ((motorSpeedMax - motorSpeedMin)*val);
		motorForce = motorForceMin + ((motorForceMax - motorForceMin)*val);
	}
	
	public void SetWheelLevel(float val) {
		if(val < 0f)
			val = 0f;
		if(val > 1f)
			val = 1f;
		
		wheelFriction = wheelFrictionMin + ((wheelFrictionMax - wheelFrictionMin) * val);
		// The shared material is changed, so every collider using it is affected; disabling and
		// re-enabling the collider makes the physics take up the new friction.
		wheelCollider.sharedMaterial.friction = wheelFriction;
		wheelCollider.enabled = false;
		wheelCollider.enabled = true;
	}
	
	public void SetSlipperyWheel(bool val) {
		if(val) {
			// Slippery friction is 5% of the stored level, e.g. 2 becomes 0.1; turning it off
			// restores the friction set by SetWheelLevel.
			wheelCollider.sharedMaterial.friction = wheelFriction * 0.05f;
			wheelCollider.enabled = false;
			wheelCollider.enabled = true;
			if(wheelSpriteSlippery != null) {
				wheelSpriteSlippery.gameObject.SetActive(true);
			}
		}
		else {
			wheelCollider.sharedMaterial.friction = wheelFriction;
			wheelCollider.enabled = false;
			wheelCollider.enabled = true;
			if(wheelSpriteSlippery != null) {
				wheelSpriteSlippery.gameObject.SetActive(false);
			}
		}
	}
	
	public void setColor(Color32 color)
	{
		if(wheelSpriteSlippery != null) {
			wheelSpriteSlippery.GetComponent<SpriteRenderer>().color = color;
		}
	}
	
	public float GetWheelRpm() {
		if(null != wheelCollider) {
			// Rigidbody2D angular velocity, which Unity gives in degrees per second.
			return wheelCollider.GetComponent<Rigidbody2D>().angularVelocity;
		}
		return 0f;
	}
	
	public bool IsOnGround()
	{
		bool onGround = false;
		
		// Looked up on every call and read without a null check, so a ColliderCheck child must
		// exist.
		ColliderCheck colliderCheck = gameObject.GetComponentInChildren<ColliderCheck>();
		
		if(colliderCheck.onground)
		{
			onGround = true;
		}
		return(onGround);
	}
}
