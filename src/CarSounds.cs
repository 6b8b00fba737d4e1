/*
 * Plays the car's engine sound. When not muted, it plays the start clip, starts the looping source
 * after 0.1 s, and every 0.05 s MyFixedUpdate shifts the pitch by engine RPM and by whether Move
 * was called since the last tick. It also fades the volume in, switches the child slippery sound
 * on and off, and pauses the source with the game. Each tick clears the move flag, so callers must
 * keep calling Move for the pitch to keep climbing. When muted, the repeating update is never
 * scheduled.
 */
using UnityEngine;

public class CarSounds : MonoBehaviour {

	float soundpitch = 1f;
	float soundPitchMax = 1.7f;
	/// <summary>
	/// This is the SmoothDamp velocity, carried between ticks.
	/// </summary>
	float y = 0.2f;
	public AudioClip start;
	public Vehicle_CS vehicle;
	bool started = false;
	public bool speeder = false;
	AudioSource source;
	bool move;
	bool mute;
	bool slippery = false;
	CarSlipperySound slipperySound;
	// Use this for initialization
	void Start () {
		slippery = false;
		mute = DataInterface_CS.GetBool("Sounds_Mute");
		if(!mute){
			GetComponent<AudioSource>().PlayOneShot(start);
			Invoke("Started", 0.1f);
			InvokeRepeating("MyFixedUpdate", 0,0.05f);
		}
		source = GetComponent<AudioSource>();
		
		
		slipperySound = GetComponentInChildren<CarSlipperySound>();
		slipperySound.gameObject.SetActive(false);
		source.volume = 0f;
		source.pitch = 0.85f;
	}

	void MyFixedUpdate() {
		if(source == null) {
			source = GetComponent<AudioSource>();
		}
			if(!mute){
			float add = 0;
			if(move){
				if(!speeder){
					// RPM raises the pitch on top of the base; 1500 RPM adds 1.5, or 0.75 for a
					// speeder.
					add = Mathf.Abs(vehicle.GetRpm()/1000f);
				}else{
					add = Mathf.Abs(vehicle.GetRpm()/2000f);
				}

				if(slippery && vehicle.IsOnGround() && !slipperySound.gameObject.activeInHierarchy) {
					
					slipperySound.gameObject.SetActive(true);
				}
				else if(!(slippery && vehicle.IsOnGround()) && slipperySound.gameObject.activeInHierarchy)
				{
					slipperySound.gameObject.SetActive(false);
				}
				
				// The base pitch climbs 0.03 per tick while moving, so it takes about 24 ticks to
				// go from 1 to the 1.7 cap; when idle it drops 0.1 per tick down to 1.
				soundpitch += 0.03f;
				if(soundpitch >= soundPitchMax){
					soundpitch = soundPitchMax;
				}
			}else{
				soundpitch -= 0.1f;
				if(soundpitch <= 1f){
					soundpitch = 1f;
				}
			}
			if(started) {
				// The pitch eases toward the target over about 0.7 s and is capped at 3.
				float pitch = Mathf.SmoothDamp(source.pitch, soundpitch + add, ref y, 0.7f);
				if(pitch > 3f) {
					pitch = 3f;
				}
				source.pitch = pitch;
			}
			
			if(!speeder){
				// Each tick the volume rises by a third of the last frame's delta while it stays
				// below 1, or below 0.2 for a speeder.
				if(source.volume + Time.deltaTime/3 < 1){
					source.volume = source.volume + Time.deltaTime/3;
				}
			}else{
				if(source.volume + Time.deltaTime/3 < 0.2f){
					source.volume = source.volume + Time.deltaTime/3;
				}
			}
			if(Time.timeScale == 0) {
				if(source.isPlaying) {
					source.Pause();
				}
			}
			if(Time.timeScale != 0) {
				if(!source.isPlaying) {
					source.Play();
				}
			}
		}
		// Move must set this again before the next tick for the pitch to keep rising.
		move = false;
	}
	
	public void Move(){
		move = true;
		slipperySound.GetComponent<CarSlipperySound>().Move();
	}

	void Started () {
		started = true;
		GetComponent<AudioSource>().Play();
	}
	
	public void startSlippery(){
		slippery = true;
	}
	
	public void stopSlippery(){
		slippery = false;
	}
}
