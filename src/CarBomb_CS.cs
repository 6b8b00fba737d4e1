/*
 * Runs a 30-second bomb countdown on a TextMesh, green at 10 seconds and above, red below, with a
 * sound in the last five seconds. When the timer runs out, or a trigger collider whose tag is not
 * listed touches it, DestroyFromBomb is sent to the GameControl object.
 */
using UnityEngine;

public class CarBomb_CS : MonoBehaviour {
	
	public TextMesh label;
	private float timer;
	private bool finished;
	
	private AudioSource source;
	private bool green;
	
	// Use this for initialization
	void Start () {
		timer = 30;
		green = true;
		finished = false;
		source = GetComponent<AudioSource>();
		label.color = Color.green;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale > 0.2f){
			if(!finished){
				// Dividing by timeScale means one unscaled second removes about one second at any
				// timeScale above 0.2; at 0.2 or below the countdown pauses.
				timer -= Time.deltaTime / Time.timeScale;
			}
		}
		
		int real_time = (int)timer;
		if(real_time < 1){
			real_time = 0;
		}
		label.text = ""+real_time;
		
		if(green && timer < 10){
			label.color = Color.red;
			green = false;
		}
		
		if(!green && timer >= 10){
			label.color = Color.green;
			green = true;
		}
		
		// This sends the message every frame while the timer stays at or below zero.
		if(timer <= 0){
			GameObject game_obj = GameObject.Find("GameControl");
			if(null != game_obj){
				game_obj.SendMessage("DestroyFromBomb");
			}
		}
		
		if(timer <= 5){
			if(!source.isPlaying){
				GetComponent<CarBombSoundDeactivator_CS>().setWorking(true);
				source.Play();
			}
		}else{
			if(source.isPlaying){
				GetComponent<CarBombSoundDeactivator_CS>().setWorking(false);
				source.Stop();
			}
		}
	}

	public void SetTimer(float val){
		// Truncates to whole seconds: SetTimer(12.9) gives 12.
		timer = (int)val;
	}

    public void AddTimer(float val)
    {
        timer += (int)val;
    }

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag != "RocketOff"
			&& other.tag != "CarWheel"
			&& other.tag != "Finish"
				&& other.tag != "Watermelon"
					&& other.tag != "SandStorm"
				){
			// explode
			GameObject game_obj = GameObject.Find("GameControl");
			if(null != game_obj){
				game_obj.SendMessage("DestroyFromBomb");
			}
		}
	}
	
	public void stop(){
		finished = true;
	}
	
	public void setRightColor(){
		if(timer >= 10){
			label.color = Color.green;
		}else{
			label.color = Color.red;
		}
	}
	
	public float getTimer(){
		return timer;
	}
}
