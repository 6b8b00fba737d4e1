/*
 * Time pickup: Start writes "+timeToAdd" to both text meshes, and a Car or CarWheel entering the
 * trigger adds the time, plays a sound, spawns floating text under FlashLabel and destroys the
 * pickup.
 */
using UnityEngine;

public class TimerAdd_CS : MonoBehaviour {
	

	public int timeToAdd;
	public TextMesh label;
	public TextMesh shadow;
	
	public GameObject timePref;
	
	// Use this for initialization
	void Start () {
	
		label.text = "+" + timeToAdd;
		shadow.text = "+" + timeToAdd;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{
		if (other.tag == "Car" || other.tag == "CarWheel")
		{
			GameObject go = GameObject.Find("GameControl");
			// If no object is named GameControl, only the message is skipped; the effect and
			// Destroy still run.
			if(null != go) {
				go.SendMessage("TimerAdd", timeToAdd);
			}

			SFXManager.Instance.timerGet();
			GameObject instance = (GameObject)Instantiate(timePref, label.transform.position, Quaternion.identity);
			instance.transform.parent = FindObjectOfType<FlashLabel>().transform;
			instance.GetComponent<TextMesh>().text = "+" + timeToAdd;
			Destroy(this.gameObject);
			
		}
	}
	
}
