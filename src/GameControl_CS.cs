/*
 * Runs one track session: it spawns the selected car, keeps the distance, best, flip and airtime
 * HUD current, pays a coin reward at each 300-metre milestone, and saves coins and best score
 * through DataInterface_CS. The per-chain flip and airtime counts drive the HUD, while the run
 * totals are turned into bonus coins at the end. A run ends through DestroyFromBomb, which opens
 * the end panel after three seconds, or through finishPanel. Both paths reach StartEndPanel, which
 * hands the totals to ExplodedPopup_CS.
 */
using UnityEngine;

public class GameControl_CS : MonoBehaviour {

	/// <summary>
	/// Coins earned in this run only; the persistent balance lives under the "Coins" key, and
	/// AddCoins updates both.
	/// </summary>
	private int totCoins=0;

	private UILabel totCoinsLabel;
	private AirTimeLabel_CS airTimeLabel;
	private FlipsLabel_CS flipsLabel;
	private NextTimerAddLabel_CS nextTimerAddLabel;
	private UILabel dinstanceLabel;
	private UILabel dinstanceBestLabel;

	public int trackNum;
	public Transform[] cars;

	public Vector3 startPos;
	public Transform startObj;

	private int bestDinstance;
	private int dinstance=0;

	public Transform dinstanceNewBestEffect;
	public TweenScale dinstanceTaScale;
	/// <summary>
	/// Play runs at double speed; PauseClicked sets zero and PausePanelTAEnd restores this value.
	/// </summary>
	private float standardTimeScale=2;

	//Pause menu
	public UIPanel pausePanel;
	public TweenAlpha pausePanelTA;
	
	//End menu
	public UIPanel endPanel;
	public TweenAlpha endPanelTA;
	public ExplodedPopup_CS explodedPopup;

	//Video Panel
	public UIPanel videoPanel;
	public TweenAlpha videoPanelTa;
	public UILabel videoReward;
	public UILabel rewardLabelString;
	public UILabel rewardLabelCoins;

	public ParticleSystem nextLevelParticle;

	//Collect count
	private float airtime=0;
	/// <summary>
	/// airtime, frontflips and backflips count the current chain and are zeroed by the Reset
	/// methods. The matching Tot fields keep the whole run's totals for the end-of-run bonus.
	/// </summary>
	private int airtimeTot=0;
	private int frontflips=0;
	private int frontflipsTot=0;
	private int backflips=0;
	private int backflipsTot=0;

	private bool newRecord=false;

	private int nextLevel;

	private int reward;

	private bool rewardFading;

	private float delay;

	private CarSounds sound;

	private Vector2 rewardStartPos;

	/// <summary>
	/// Seconds a HUD label stays up after its chain is reset; Update counts each timer down only
	/// while the matching chain count is zero.
	/// </summary>
	private float flipsLabelResetTime=3;
	private float flipsLabelResetTimer=3;

	private float airtimeLabelResetTime=3;
	private float airtimeLabelResetTimer=3;

	public float bannerOffset;
	public UIAnchor ancorLeft;
	public UIAnchor ancorMid;
	public UIAnchor ancorRight;

	public int baseReward;
	public int rewardStep;

	public UIButton videoButton;
	public Sprite buttonOff;

	public GameObject coinPrefab;
	public UI2DSprite coinTarget;
	public GameObject uiCamera;

	private bool banner=false;

	public UILabel luckyTimer;
	public GameObject confetti;
	public GameObject confetti2;

	/// <summary>
	/// Coins paid per unit of run total, multiplied in StartEndPanel by the stored boost.
	/// </summary>
	private int airTimeCoinsMultiplier=100;
	private int frontFlipsCoinsMultiplier=300;
	private int backFlipsCoinsMultiplier=300;

	bool destroyed=false;

	void Awake(){
		banner = false;
		if (banner) {
			ancorLeft.relativeOffset=new Vector2(0,bannerOffset);
			ancorRight.relativeOffset=new Vector2(0,bannerOffset);
			ancorMid.relativeOffset=new Vector2(0,bannerOffset);
		}
	}
	// Use this for initialization
	void Start () {
		Time.timeScale=standardTimeScale;
		delay=0;
		int carSelected = DataInterface_CS.GetInt ("Car_Selected");
		// Clamped to 1..cars.Length because the car is indexed as carSelected-1; a stored 0 picks
		// cars[0].
		if (carSelected <= 0) {
			carSelected=1;
		}
		if (carSelected> cars.Length) {
			carSelected=cars.Length;
		}
		DataInterface_CS.SetBool (carSelected + "played",true);
		Transform carObj=(Transform)Instantiate(cars[carSelected-1],startObj.position,new Quaternion(0,0,0,0));
		carObj.gameObject.name = "Car";
		totCoinsLabel=GameObject.Find ("TotCoinsLable").GetComponent<UILabel> ();
		totCoinsLabel.text=""+string.Format("{0:N0}",DataInterface_CS.GetInt("Coins"));
		GameObject tempObj = GameObject.Find ("AirTimeLabel");
		if(null != tempObj){
			airTimeLabel=tempObj.GetComponent<AirTimeLabel_CS>();
		}
		tempObj = GameObject.Find ("FlipsLabel");
		if(null != tempObj){
			flipsLabel=tempObj.GetComponent<FlipsLabel_CS>();
		}
		tempObj = GameObject.Find ("DinstanceLabel");
		if (null != tempObj) {
			dinstanceLabel=tempObj.GetComponent<UILabel>();
		}
		tempObj = GameObject.Find ("DinstanceBestLabel");
		if (null != tempObj) {
			dinstanceBestLabel=tempObj.GetComponent<UILabel>();
		}
		tempObj = GameObject.Find ("NextTimerAddLabel");
		if (null != tempObj) {
			nextTimerAddLabel=tempObj.GetComponent<NextTimerAddLabel_CS>();
		}

		// Saved so deactivateReward can put the reward label back after startAnim has moved it.
		rewardStartPos = rewardLabelCoins.transform.localPosition;
		rewardLabelCoins.gameObject.SetActive (false);
		rewardLabelString.gameObject.SetActive (false);

		bestDinstance=DataInterface_CS.GetInt("Track_"+trackNum+"_Best_Score");
		// bestDinstance must be loaded first because the first milestone is derived from it;
		// SetDinstance(0) then fills both distance labels.
		nextLevel = getLevelDinstance ();
		SetDinstance (0);
		int engineLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_ENGINE_Level");
		int stabilityLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_STABILITY_Level");
		int wheeelLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_WHEELS_Level");
		int tractionLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_TRACTION_Level");
		// The summed upgrade levels are used only in the analytics screen name.
		int totLevel=engineLevel+stabilityLevel+wheeelLevel+tractionLevel;
		GoogleAnalytics_CS.Instance.LogScreen(Application.loadedLevelName+"_"+cars[carSelected-1].name+"_start_carLevel_"+totLevel);
	}
	
	// Update is called once per frame
	void Update () {
		// Counting down only after ResetFlips has zeroed the chain keeps the label up while flips
		// keep coming; three seconds later it is cleared.
		if (flipsLabelResetTimer>0 && frontflips==0 && backflips==0) {
			flipsLabelResetTimer-=Time.deltaTime;
			if(flipsLabelResetTimer<=0){
				flipsLabel.ResetFlips();
				flipsLabelResetTimer=0;
			}
		}

		if (airtimeLabelResetTimer>0 && airtime==0) {
			airtimeLabelResetTimer-=Time.deltaTime;
			if(airtimeLabelResetTimer<=0){
				airTimeLabel.ResetAirTime();
				airtimeLabelResetTimer=0;
			}
		}

		// startAnim sets delay to 1, so the reward labels start fading after one second. They then
		// lose one unit of alpha per second until deactivateReward hides them.
		if (rewardFading) {
			if(delay<=0){
				if(rewardLabelCoins.alpha>0){
					rewardLabelCoins.alpha-=Time.deltaTime;
					rewardLabelString.alpha-=Time.deltaTime;
				}else{
					deactivateReward();
				}
			}
			delay-=Time.deltaTime;
		}
	}

	public void ToVideo(){
		videoPanel.gameObject.SetActive(true);
		videoPanelTa.PlayForward ();
		// With VideoProfitMultiplier 2 the text offers 12,000 coins plus 12%, matching the payout
		// formula in callBackVideoPercentage.
		videoReward.text="\nWatch a video now to earn an extra "+string.Format("{0:n0}", (int)(10000*(1+0.1*DataInterface_CS.GetInt("VideoProfitMultiplier"))))+" + "+(int)(10*(1+0.1f*DataInterface_CS.GetInt("VideoProfitMultiplier")))+"% of the collected coins!!!";
	}

	public void VideoClosed(){
		videoPanelTa.PlayReverse ();
	}

	public void SetNextTimerAddDinstance(float val){
		if (null != nextTimerAddLabel) {
			nextTimerAddLabel.SetDinstance(val);
		}
	}

	public void TimerAdd(int val){
		GameObject bomb = GameObject.Find ("CarBomb");
		if (null != bomb) {
			// A bomb with under a second left gets the lucky banner, which luckyOff hides after
			// four seconds, plus confetti at its position, before the time is added.
			if(bomb.GetComponent<CarBomb_CS>().getTimer()<1){
				luckyTimer.gameObject.SetActive(true);
				Invoke ("luckyOff",4);
				GameObject temp = Instantiate (confetti) as GameObject;
				temp.transform.position=bomb.transform.position;
				GameObject temp2 = Instantiate (confetti2) as GameObject;
				temp2.transform.position=bomb.transform.position;
			}
			bomb.SendMessage("AddTimer",(float)val);
		}
	}

	public void luckyOff(){
		luckyTimer.gameObject.SetActive (false);
	}

	public void DestroyFromBomb(){
		// The destroyed flag makes only the first call end the run.
		if (!destroyed) {
			destroyed=true;
			GameObject car = GameObject.Find ("CarControl");
			if (null != car) {
				car.SendMessage ("DestroyFromBomb");
			}
			MusicManager.Instance.stop ();
			
			int carSelected = Mathf.Clamp (DataInterface_CS.GetInt ("Car_Selected"), 1, cars.Length);
			int engineLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_ENGINE_Level");
			int stabilityLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_STABILITY_Level");
			int wheeelLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_WHEELS_Level");
			int tractionLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_TRACTION_Level");
			int totLevel=engineLevel+stabilityLevel+wheeelLevel+tractionLevel;
			// Distance is rounded down to a hundred for the analytics name, so 1,234 becomes 1200.
			GoogleAnalytics_CS.Instance.LogScreen (Application.loadedLevelName + "_" + cars [carSelected - 1].name + "_finish_dinstance_" + (dinstance / 100 * 100));
			GoogleAnalytics_CS.Instance.LogScreen (Application.loadedLevelName + "__finish_dinstance_" + (dinstance / 100 * 100));
			GoogleAnalytics_CS.Instance.LogScreen (Application.loadedLevelName + "_" + cars [carSelected - 1].name + "_finish_coins_" + totCoins);
			GoogleAnalytics_CS.Instance.LogScreen (Application.loadedLevelName + "_" + cars [carSelected - 1].name + "_finish_carLevel_" + totLevel);

			// Only a better distance overwrites the stored best score here.
			if (dinstance > bestDinstance) {
				DataInterface_CS.SetInt ("Track_" + trackNum + "_Best_Score", dinstance);
			}
			Invoke ("StartEndPanel", 3f);
		}
	}

	public void finished(){
		// Logs a track finish for analytics only; it changes no game state.
		int carSelected = Mathf.Clamp (DataInterface_CS.GetInt ("Car_Selected"), 1, cars.Length);
		int engineLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_ENGINE_Level");
		int stabilityLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_STABILITY_Level");
		int wheeelLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_WHEELS_Level");
		int tractionLevel = DataInterface_CS.GetInt("Car_"+carSelected+"_TRACTION_Level");
		int totLevel=engineLevel+stabilityLevel+wheeelLevel+tractionLevel;
		GoogleAnalytics_CS.Instance.LogScreen("Finished_Track_"+trackNum+"_car_"+cars[carSelected-1].name+"_finish_carLevel_"+totLevel);
	}

	void StartEndPanel(){
		DataInterface_CS.SetBool ("GameEnded", true);
		endPanel.gameObject.SetActive (true);
		//Add Airtime coins
		int airTimeBoost = DataInterface_CS.GetInt ("AirTimeCoinsMultiplierBoost");
		// Boosts below 1 are raised to 1, so the bonus never falls under the base multiplier.
		if (airTimeBoost < 1) {
			airTimeBoost=1;
		}
		int frontFlipBoost = DataInterface_CS.GetInt ("FlipsCoinsMultiplierBoost");
		if (frontFlipBoost < 1) {
			frontFlipBoost=1;
		}
		// Both flip boosts read the same key, so front and back flips share one boost.
		int flipsBoost = DataInterface_CS.GetInt ("FlipsCoinsMultiplierBoost");
		if (flipsBoost < 1) {
			flipsBoost=1;
		}
		// For example, 4 airtime at boost 2 gives 4 * (100 * 2) = 800 coins; these amounts are
		// credited inside SetLabels.
		int airtimeCoins = airtimeTot * (airTimeCoinsMultiplier*airTimeBoost);
		int frontflipsCoins = frontflipsTot * (frontFlipsCoinsMultiplier*frontFlipBoost);
		int backflipsCoins = backflipsTot * (backFlipsCoinsMultiplier*flipsBoost);

		int temcoins = DataInterface_CS.GetInt ("Coins");
		// The video button is turned off when no ad is ready to play.
		if(!(FindObjectOfType(typeof(UnityAds_CS)) as UnityAds_CS).isReady()){
			videoButton.normalSprite2D=buttonOff;
			videoButton.enabled=false;
			videoButton.GetComponent<TweenScale>().enabled=false;
		}
		DataInterface_CS.SetInt ("Coins", temcoins);
		explodedPopup.SetLabels (dinstance, totCoins,airtimeTot,frontflipsTot,backflipsTot,airtimeCoins,frontflipsCoins,backflipsCoins);
		endPanelTA.PlayForward ();
	}

	public void finishPanel(){
		endPanel.gameObject.SetActive (true);
		MusicManager.Instance.stop ();
		(FindObjectOfType(typeof(ExplodedPopup_CS)) as ExplodedPopup_CS).finished ();
		StartEndPanel ();
	}

	public void RestartClicked(){
		Application.LoadLevel ("LoadingTracks");
	}

	public void ResumeClicked(){
		sound = GameObject.Find ("CarSounds").GetComponent<CarSounds> ();
		if (sound != null) {
			sound.GetComponent<AudioSource> ().enabled = true;	
			sound.GetComponent<AudioSource> ().Play ();
		}
		
		pausePanelTA.PlayReverse ();
	}
	
	public void ExitClicked(){
		DataInterface_CS.SetBool("menu",true);
		DataInterface_CS.SetBool("fromTracks",true);
		Application.LoadLevel ("LoadingHomeMenu");
	}

	public void PauseClicked(){
		// A time scale of 0 freezes the run. Car audio, effects and music are stopped too, and the
		// "paused" flag is stored.
		Time.timeScale = 0;
		pausePanel.gameObject.SetActive (true);
		pausePanel.GetComponent<PausePopup_CS> ().StartPopup (transform);
		sound = GameObject.Find ("CarSounds").GetComponent<CarSounds> ();
		if (sound != null) {
			sound.GetComponent<AudioSource> ().enabled = false;	
		}
		SFXManager.Instance.pause ();
		MusicManager.Instance.stop ();
		DataInterface_CS.SetBool ("paused", true);
		pausePanelTA.PlayForward ();
	}

	
	//Tween Anim end
	public void PausePanelTAEnd(){
		// Only the faded-out end of the reverse tween resumes play. Music and the paused flag are
		// restored only when the scale had been changed, that is, after an actual pause.
		if (pausePanel.alpha < 0.1f) {
			if(Time.timeScale!=standardTimeScale){
				MusicManager.Instance.go();
				DataInterface_CS.SetBool("paused",false);
			}
			Time.timeScale=standardTimeScale;
			pausePanel.gameObject.SetActive(false);
		}
	}

	public void AddCoins(int recCoins){
		// The HUD shows the persistent balance, not the run total, so AddCoins(0) is used to
		// refresh it after other code changed the stored value.
		totCoins+=recCoins;
		int temCoins=DataInterface_CS.GetInt("Coins");
		temCoins+=recCoins;
		DataInterface_CS.SetInt("Coins",temCoins);
		totCoinsLabel.text=""+string.Format("{0:N0}",temCoins);
	}

	public void videoCoins(){
		(FindObjectOfType(typeof(UnityAds_CS)) as UnityAds_CS).PlayVideoTrackPercentage(this);
	}

	public void callBackVideoPercentage(bool result){
		if (result) {
			(FindObjectOfType(typeof(ExplodedPopup_CS)) as ExplodedPopup_CS).addVideoCoins((10000+(int)(totCoins*0.1f))*(1+0.1f*DataInterface_CS.GetInt("VideoProfitMultiplier")));
			AddCoins(((int)((10000+(int)(totCoins*0.1f))*(1+0.1*DataInterface_CS.GetInt("VideoProfitMultiplier")))));
			videoButton.normalSprite2D=buttonOff;
			videoButton.enabled=false;
			videoButton.GetComponent<TweenScale>().enabled=false;

			// Five coin sprites fly from the video button to the coin icon, 0.2 seconds apart.
			Invoke("spawnCoin",0);
			Invoke("spawnCoin",0.2f);
			Invoke("spawnCoin",0.4f);
			Invoke("spawnCoin",0.6f);
			Invoke("spawnCoin",0.8f);
			DataInterface_CS.SetBool("blockAdsTemp",true);
		}
	}
	public void spawnCoin(){
		GameObject temp=NGUITools.AddChild (uiCamera, coinPrefab);
		temp.transform.position = videoButton.transform.position;
		temp.transform.localScale = new Vector2 (50, 50);
		iTween.MoveTo(temp,iTween.Hash( "x",coinTarget.transform.position.x,"y",coinTarget.transform.position.y, "easeType",iTween.EaseType.easeInSine, "loopType", iTween.LoopType.none, "time",1.2f, "islocal",false));
	}

	public void SetDinstance(int val){
		dinstance = val;
		dinstanceLabel.text="" + string.Format("{0:N0}",val) + "m/"+string.Format("{0:N0}",nextLevel)+"m";
		dinstanceBestLabel.text="BEST: " + string.Format("{0:N0}",bestDinstance)+"m";
		// newRecord keeps the best-distance effect to one showing per run.
		if(dinstance > bestDinstance && !newRecord){
			newRecord=true;
			dinstanceNewBestEffect.gameObject.SetActive(true);
			dinstanceTaScale.PlayForward();
		}
		// Only one milestone is paid per call, even if the distance has passed several.
		if(dinstance>=nextLevel){
			nextLevel+=300;
			DataInterface_CS.SetInt("Track_"+trackNum+"_Best_Score",dinstance);
			dinstanceLabel.text="" + string.Format("{0:N0}",val) + "m/"+string.Format("{0:N0}",nextLevel)+"m";
			rewardLabelString.gameObject.SetActive(true);
			rewardLabelCoins.gameObject.SetActive(true);
			if(nextLevelParticle!=null){
				nextLevelParticle.Play();
			}

			// Integer division picks the milestone index: with rewardStep 300, reaching 600 moves
			// nextLevel to 900 and pays baseReward * 2.
			reward=baseReward*((nextLevel-rewardStep)/rewardStep);
			rewardLabelCoins.text=""+reward;
			// The reward goes to storage and to the run total here, but the HUD balance only
			// refreshes when addQuestMoney calls AddCoins(0).
			int temCoins=DataInterface_CS.GetInt("Coins");
			temCoins+=reward;
			DataInterface_CS.SetInt("Coins",temCoins);
			totCoins+=reward;
			Invoke("addQuestMoney",2.6f);
			Invoke("startAnim",1);

			dinstanceTaScale.PlayForward();
		}
	}

	public void addQuestMoney(){
		AddCoins (0);
	}

	public void AddABackFlip(){
		backflips++;
		backflipsTot++;
		flipsLabel.SetBackFlips (backflips);
		flipsLabelResetTimer=flipsLabelResetTime;
	}

	public void AddAFrontFlip(){
		frontflips++;
		frontflipsTot++;
		flipsLabel.SetFrontFlips (frontflips);
		flipsLabelResetTimer=flipsLabelResetTime;
	}
	
	public void ResetFlips(){
		frontflips = 0;
		backflips = 0;
		flipsLabelResetTimer=flipsLabelResetTime;
	}

	public void AddAirTime(float val){
		airtime+= val;
		airTimeLabel.SetAirTime ((int)airtime);
		airtimeLabelResetTimer=airtimeLabelResetTime;
	}

	public void ResetAirTime(){
		// airtime is truncated when banked, so a 2.7 chain adds 2.
		airtimeTot += (int)airtime;
		airtime = 0;
		airtimeLabelResetTimer=airtimeLabelResetTime;
	}

	public void StartRocket(){
		GameObject car = GameObject.Find ("CarControl");
		if (null != car) {
			car.SendMessage ("StartRocket");
		}
	}

	public void StopRocket(){
		GameObject car = GameObject.Find ("CarControl");
		if (null != car) {
			car.SendMessage ("StopRocket");
		}
	}

	public int getLevelDinstance(){
		// Returns the next multiple of 300 strictly above the best: a best of 650 or 600 gives
		// 900, and a best of 0 gives 300.
		return ((bestDinstance/300)+1)*300;
	}

	public void startAnim(){
		rewardFading=true;
		delay=1;
		// The label starts moving toward the coin total after the same one-second delay that holds
		// back the fade in Update.
		iTween.MoveTo (rewardLabelCoins.gameObject, iTween.Hash ("x", totCoinsLabel.transform.position.x-0.3f, "y", totCoinsLabel.transform.position.y, "easeType", iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.none, "time", 0.6f, "delay",1f));
	}
	public void deactivateReward(){
		// Restores position and alpha so the label is ready for the next milestone.
		rewardLabelCoins.transform.localPosition=rewardStartPos;
		rewardLabelCoins.alpha = 1;
		rewardLabelString.alpha=1;
		rewardLabelCoins.gameObject.SetActive (false);
		rewardLabelString.gameObject.SetActive (false);
		rewardFading = false;
		AddCoins (0);
	}

	public int getDinstance(){
		return dinstance;
	}

}
