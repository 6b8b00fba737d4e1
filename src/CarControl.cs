/*
 * Drives the player's car each frame from the arrow keys or the on-screen pedal flags. It counts
 * flips and air time, records the farthest x reached and the distance to the nearest timer pickup
 * ahead, and feeds the RPM and speed, as fractions of their peaks, to the dashboard. Start finds
 * the car, game control, indicators and teapot sound by scene name, and Update keeps looking for
 * the car until it exists. While a rocket is active, UpdateRocket takes the place of the engine,
 * flip and air-time updates until its time runs out and it calls StopRocket. Each upgrade Add/Sub
 * pair steps a level, passes the resulting fraction to the vehicle and shows it on a named UI
 * slider.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {

	public Transform rightPedal;
	public Transform leftPedal;

	/// <summary>
	/// Every upgrade has this many steps, and step s maps to the fraction s / 5, so step 3 sends
	/// 0.6 to the vehicle.
	/// </summary>
	private int engineSpeedStepsNum = 5;
	private Vehicle_CS vehicle;
	private bool moveLeft = false;
	private bool moveRight = false;
	private int engineSpeedStep = 0;

	private GameObject track;

	private int suspensionsStepsNum = 5;
	private int suspensionsStep = 0;

	private int wheelsStepsNum = 5;
	private int wheelsStep = 0;
	
	private int airControlStepsNum = 5;
	private int airControlStep = 0;
	
	private int fourWdStepsNum = 5;
	private int fourWdStep = 0;

	private float prevAngle = 0f;
	private float totRotation = 0f;
	private float maxRot = 0f;
	private float rotDirection = 0f;
	private bool rotChanged = false;
	private bool flipCounted = false;
	private float airTime = 0f;
	private int flip = 0;
	private int totBackFlips = 0;
	private int totFrontFlips = 0;
	private GameControl_CS gameControl;
	
	/// <summary>
	/// The flip marks are set while the airborne car passes near 270° or 90°, and each timer keeps
	/// the Time.time of the latest pass; comparing the two timers decides front or back flip.
	/// </summary>
	private bool flipCheckBottom = false;
	private float flipCheckBottomTimer = 0f;

	private bool flipCheckTop = false;
	private float flipCheckTopTimer = 0f;
	
	private bool flipCheckRight = false;

	/// <summary>
	/// The farthest whole x position reached so far; it only grows.
	/// </summary>
	private int dinstance = 0;

	private bool rocketOn = false;
	private float rocketTimer = 0f;


	/// <summary>
	/// The x distance to the nearest TimerAdd_CS ahead of the car, minus 3, or -4 when the track
	/// has none.
	/// </summary>
	private float timerAddDinstance = 0f;

	
	private RPM_Indicator_CS rpmIndicator;
	private SpeedIndicator_CS speedIndicator;

	/// <summary>
	/// These are the running peaks of RPM and speed, used as denominators so the indicators get a
	/// fraction of the highest value seen.
	/// </summary>
	private float rpmMax = 0f;
	private float speedMax = 0f;

	private TeapotSounds_CS teapot;
	
	void Start () {
		
		track = GameObject.Find("TrackContainer");
		// Find the logic controlling the vehicle.
		GameObject gCar = GameObject.Find("Car");
		if(null != gCar) {
			vehicle = gCar.GetComponent<Vehicle_CS>();
		}

		prevAngle = 0f;

		GameObject gGameControl = GameObject.Find("GameControl");
		if(null != gGameControl) {
			gameControl = gGameControl.GetComponent<GameControl_CS>();
		}
		
		GameObject gRpm = GameObject.Find("RPM");
		if(null != gRpm) {
			rpmIndicator = gRpm.GetComponent<RPM_Indicator_CS>();
		}
		
		GameObject gSpeedIndicator = GameObject.Find("Speed");
		if(null != gSpeedIndicator) {
			speedIndicator = gSpeedIndicator.GetComponent<SpeedIndicator_CS>();
		}

		teapot = (TeapotSounds_CS)FindObjectOfType(typeof(TeapotSounds_CS));
	}

	void Update () {
		
		// All per-frame work is skipped while the game is paused with timeScale at zero.
		if(Time.timeScale != 0)
		{
			if (null != vehicle) {

				if(!rocketOn){
					UpdateEngine();
					UpdateFlips();
					UpdateAirTime();	
				}
				else{
					UpdateRocket();
				}
								
				// The cast truncates, so a car at x = 12.7 stores 12, and game control is only
				// told when a new record is set.
				if(vehicle.transform.position.x > dinstance){
					dinstance = (int)vehicle.transform.position.x;
					gameControl.SetDinstance(dinstance);
				}
				// Only pickups at or ahead of the car count, and 1000 is the starting bound. If
				// all pickups are behind the car, distAdd stays 1000 and 997 is reported.
				TimerAdd_CS[] timersAdd =  track.GetComponentsInChildren<TimerAdd_CS>();
				float distAdd = 1000f;
				if(timersAdd.Length>0){
					foreach (TimerAdd_CS item in timersAdd)
					{
						float disTemp = item.transform.position.x - vehicle.transform.position.x;
						if(disTemp >= 0 && disTemp < distAdd){
							distAdd = disTemp;
						}
					}
					timerAddDinstance = distAdd;
				}else{
					timerAddDinstance = -1f;
				}
				timerAddDinstance = timerAddDinstance - 3;
				gameControl.SetNextTimerAddDinstance(timerAddDinstance);
			}
			else{
				GameObject gCar = GameObject.Find("Car");
				if(null != gCar) {
					vehicle = gCar.GetComponent<Vehicle_CS>();
				}
			}
			
			// The else branch above may still leave the car unset, and the indicator code below
			// needs it.
			if(null == vehicle) return;
			float rpm = vehicle.GetRpm();
			if(rpm > rpmMax){
				rpmMax = rpm;
			}
			// With a peak of 3000 and a current 1500, the indicator gets 0.5; a new peak always
			// gives 1.
			float rpmPercentual = rpm / rpmMax;
			rpmIndicator.SetRPM(rpmPercentual);

			
			float speed = vehicle.GetSpeed();
			if(speed > speedMax){
				speedMax = speed;
			}
			float speedPercentual = speed / speedMax;
			speedIndicator.SetSpeed(speedPercentual);

		}
	}
	
	public float GetTimerAddDinstnace(){
		
		return timerAddDinstance;
	}
	
	/// <summary>
	/// Dividing the scaled frame time by timeScale counts the rocket down in real seconds; at
	/// timeScale 0.5 a 0.01 s frame removes 0.02. The timeScale check keeps the division away from
	/// zero.
	/// </summary>
	void UpdateRocket(){
		if(Time.timeScale != 0)
		{
			rocketTimer -= Time.deltaTime / Time.timeScale;
			if(rocketTimer > 0f){
				// Left
				if(moveRight || Input.GetKey(KeyCode.RightArrow)) {
					TurnLeft();
				}
				// Right
				else if(moveLeft || Input.GetKey(KeyCode.LeftArrow)) {
					TurnRight();
				}
			}
			else{
				rocketTimer = 0f;
				rocketOn = false;
				StopRocket();
			}
		}
	}
	
	/// <summary>
	/// Right input (arrow or pedal flag) pairs MoveRight with TurnLeft, and left pairs MoveLeft
	/// with TurnRight; when both are held, the right branch wins because of the else-if.
	/// </summary>
	void UpdateEngine(){
		// Left
		if(moveRight || Input.GetKey(KeyCode.RightArrow)) {
			MoveRight();
			TurnLeft();
		}
		// Right
		else if(moveLeft || Input.GetKey(KeyCode.LeftArrow)) {
			MoveLeft();
			TurnRight();
		}
	}
	
	void UpdateAirTime() {
		
		// Game control adds the frame time for every airborne frame, and any grounded frame resets
		// the total.
		if(!vehicle.IsOnGround()){
			gameControl.AddAirTime(Time.deltaTime);
		}
		else{
			airTime = 0;
			gameControl.ResetAirTime();
		}
	}
	
	/// <summary>
	/// A flip counts when, during one airborne stretch, z has passed both the 265–275 and 85–95
	/// windows and then comes back within 10° of level. If the bottom pass came first (bottom at t
	/// = 1.2, top at t = 1.5), it is a front flip; otherwise it is a back flip.
	/// </summary>
	void UpdateFlips(){
		if(!vehicle.IsOnGround()){
			if(vehicle.transform.eulerAngles.z < 275f && vehicle.transform.eulerAngles.z > 265f){
				flipCheckBottom = true;
				flipCheckBottomTimer = Time.time;
			}
			if(vehicle.transform.eulerAngles.z < 95f && vehicle.transform.eulerAngles.z > 85f){
				flipCheckTop = true;
				flipCheckTopTimer = Time.time;
			}
			// Coming back to level clears both marks whether or not a flip was counted, so half a
			// turn that returns to level starts over.
			if(vehicle.transform.eulerAngles.z < 10f || vehicle.transform.eulerAngles.z > 350f){
				if(flipCheckBottom && flipCheckTop){
					if(flipCheckBottomTimer < flipCheckTopTimer){
						gameControl.AddAFrontFlip();
					}
					else{
						gameControl.AddABackFlip();
					}
				}
				
				flipCheckBottom = false;
				flipCheckTop = false;
			}
		}
		else{
			// Landing clears the pending marks and resets the flip count in game control.
			flipCheckBottom = false;
			flipCheckTop = false;
			totBackFlips = 0;
				gameControl.ResetFlips();
		}
	}
	
	public void SetVehicle(Vehicle_CS recVehicle){
		vehicle = recVehicle;
	}
	
	/// <summary>
	/// The car is destroyed through the vehicle first, then this controller's own GameObject.
	/// </summary>
	public void DestroyFromBomb() {
		if(null != vehicle) {
			vehicle.DestroyFromBomb();
		}
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Nothing happens at the top step. Otherwise the new fraction (step 4 gives 0.8) goes to the
	/// vehicle, and the UpgradeEngine slider is found by name on each call and set to match with
	/// the same step count.
	/// </summary>
	public void EngineAdd() {
		if (engineSpeedStep < engineSpeedStepsNum){
			engineSpeedStep += 1;
			float newEngineSpeed = 1f / engineSpeedStepsNum * engineSpeedStep;
			vehicle.SetEngine(newEngineSpeed);
			UISlider slider = GameObject.Find("UpgradeEngine").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = engineSpeedStepsNum;
			slider.value = newEngineSpeed;
			slider.ForceUpdate();
		}
	}
	
	/// <summary>
	/// Nothing happens at step 0; otherwise the level is stepped down and the vehicle and slider
	/// are set the same way as in EngineAdd.
	/// </summary>
	public void EngineSub() {
		if (engineSpeedStep > 0){
			engineSpeedStep -= 1;
			float newEngineSpeed = 1f / engineSpeedStepsNum * engineSpeedStep;
			vehicle.SetEngine(newEngineSpeed);
			UISlider slider = GameObject.Find("UpgradeEngine").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = engineSpeedStepsNum;
			slider.value = 1f / engineSpeedStepsNum * engineSpeedStep;
			slider.ForceUpdate();
		}
	}
	
	/// <summary>
	/// Suspensions, wheels, air control and 4WD each follow the engine's Add/Sub pattern with their
	/// own step counter and slider object.
	/// </summary>
	public void SuspansionsAdd() {
		if (suspensionsStep < suspensionsStepsNum){
			suspensionsStep += 1;
			float newSuspensionSpeed = 1f / suspensionsStepsNum * suspensionsStep;
			vehicle.SetSuspensions(newSuspensionSpeed);
			UISlider slider = GameObject.Find("UpgradeSuspensions").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = suspensionsStepsNum;
			slider.value = newSuspensionSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void SuspansionsSub() {
		if (suspensionsStep > 0){
			suspensionsStep -= 1;
			float newSuspensionSpeed = 1f / suspensionsStepsNum * suspensionsStep;
			vehicle.SetSuspensions(newSuspensionSpeed);
			UISlider slider = GameObject.Find("UpgradeSuspensions").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = suspensionsStepsNum;
			slider.value = newSuspensionSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void WheelsAdd() {
		if (wheelsStep < wheelsStepsNum){
			wheelsStep += 1;
			float newWheelsSpeed = 1f / wheelsStepsNum * wheelsStep;
			vehicle.SetWheels(newWheelsSpeed);
			UISlider slider = GameObject.Find("UpgradeTires").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = wheelsStepsNum;
			slider.value = newWheelsSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void WheelsSub() {
		if (wheelsStep > 0){
			wheelsStep -= 1;
			float newWheelsSpeed = 1f / wheelsStepsNum * wheelsStep;
			vehicle.SetWheels(newWheelsSpeed);
			UISlider slider = GameObject.Find("UpgradeTires").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = wheelsStepsNum;
			slider.value = newWheelsSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void AirControlAdd() {
		if (airControlStep < airControlStepsNum){
			airControlStep += 1;
			float newAirControlSpeed = 1f / airControlStepsNum * airControlStep;
			vehicle.SetAirControl(newAirControlSpeed);
			UISlider slider = GameObject.Find("UpgradeAirControl").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = airControlStepsNum;
			slider.value = newAirControlSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void AirControlSub() {
		if (airControlStep > 0){
			airControlStep -= 1;
			float newAirControlSpeed = 1f / airControlStepsNum * airControlStep;
			vehicle.SetAirControl(newAirControlSpeed);
			UISlider slider = GameObject.Find("UpgradeAirControl").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = airControlStepsNum;
			slider.value = newAirControlSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void FourWDAdd() {
		if (fourWdStep < fourWdStepsNum){
			fourWdStep += 1;
			float newFourWdSpeed = 1f / fourWdStepsNum * fourWdStep;
			vehicle.SetFourWd(newFourWdSpeed);
			UISlider slider = GameObject.Find("Upgrade4WD").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = fourWdStepsNum;
			slider.value = newFourWdSpeed;
			slider.ForceUpdate();
		}
	}
	
	public void FourWDSub() {
		if (fourWdStep > 0){
			fourWdStep -= 1;
			float newFourWdSpeed = 1f / fourWdStepsNum * fourWdStep;
			vehicle.SetFourWd(newFourWdSpeed);
			UISlider slider = GameObject.Find("Upgrade4WD").GetComponentInChildren<UISlider>();
			slider.numberOfSteps = fourWdStepsNum;
			slider.value = newFourWdSpeed;
			slider.ForceUpdate();
		}
	}
	

	void MoveLeft() {
		vehicle.MoveLeft();
	}
	
	void MoveRight() {
		vehicle.MoveRight();
	}
	
	/// <summary>
	/// The pedal is squashed to 0.8 height as its pressed look, and the flag stays set for
	/// UpdateEngine and UpdateRocket to read each frame until SetMoveLeftOff.
	/// </summary>
	public void  SetMoveLeft() {
		leftPedal.localScale = new Vector3(1f, 0.8f, 1f);
		moveLeft = true;
		if(teapot != null) teapot.playSound();
	}
	
	public void  SetMoveRight() {
		rightPedal.localScale = new Vector3(1f, 0.8f, 1f);
		if(teapot != null) teapot.playSound();
		moveRight = true;
	}
	
	/// <summary>
	/// This restores the pedal's full height and stops the left input.
	/// </summary>
	public void  SetMoveLeftOff() {
		leftPedal.localScale = new Vector3(1f, 1f, 1f);
		moveLeft = false;
	}
	
	public void  setMoveRightOff() {
		rightPedal.localScale = new Vector3(1f, 1f, 1f);
		moveRight = false;
	}

	public void TurnLeft() {
		vehicle.TurnLeft();
	}
	
	public void TurnRight() {
		vehicle.TurnRight();
	}
	
	public UIButton leftButton;
	public UIButton rightButton;
	public Sprite standardLeft;
	public Sprite standardRight;
	public Sprite rocketLeft;
	public Sprite rocketRight;
	public UILabel leftLabel;
	public UILabel rightLabel;
	
	/// <summary>
	/// The rocket's duration comes from the vehicle. All four sprite states of both buttons are
	/// swapped so hover or press can't show the normal art, and the labels are hidden.
	/// </summary>
	public void StartRocket(){
		rocketOn = true;
		rocketTimer = vehicle.GetRocketTime();
		vehicle.StartRocket();

		leftButton.normalSprite2D = rocketLeft;
		leftButton.hoverSprite2D = rocketLeft;
		leftButton.pressedSprite2D = rocketLeft;
		leftButton.disabledSprite2D = rocketLeft;
		
		rightButton.normalSprite2D = rocketRight;
		rightButton.hoverSprite2D = rocketRight;
		rightButton.pressedSprite2D = rocketRight;
		rightButton.disabledSprite2D = rocketRight;
		
		leftLabel.gameObject.SetActive(false);
		rightLabel.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// This undoes StartRocket. It is called by UpdateRocket when time runs out, and clearing
	/// rocketOn lets Update go back to the engine, flip and air-time updates.
	/// </summary>
	public void StopRocket(){
		rocketOn = false;
		rocketTimer = 0f;
		vehicle.StopRocket();
		
		leftButton.normalSprite2D = standardLeft;
		leftButton.hoverSprite2D = standardLeft;
		leftButton.pressedSprite2D = standardLeft;
		leftButton.disabledSprite2D = standardLeft;
		
		rightButton.normalSprite2D = standardRight;
		rightButton.hoverSprite2D = standardRight;
		rightButton.pressedSprite2D = standardRight;
		rightButton.disabledSprite2D = standardRight;
		
		leftLabel.gameObject.SetActive(true);
		rightLabel.gameObject.SetActive(true);
	}


}
