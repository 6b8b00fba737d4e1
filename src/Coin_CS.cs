using UnityEngine;

/// <summary>
/// Coin value comes from its displayed text and must be a whole number, or Start fails.
/// </summary>
public class Coin_CS : MonoBehaviour
{
	private int val;
	private bool collected;
	public TextMesh valTxt;

	public GameObject effect;
	// Use this for initialization
	void  Start ()
	{
		val = int.Parse(valTxt.text);
	}

	// Update is called once per frame
	void  Update ()
	{
	
	}

	/// <summary>
	/// Only the car body or a wheel collects the coin, and it pays out once: the destroy only
	/// takes effect at the end of the frame, after every overlapping collider has called this.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		
		if(!collected && (other.tag == "Car" || other.tag == "CarWheel")) {
			collected = true;

			GameObject gGameControl = GameObject.Find("GameControl");
			if(null != gGameControl) {
			gGameControl.SendMessage("AddCoins", val);
			}
			SFXManager.Instance.coin();
			if(effect != null) {
			GameObject newEffect =  (GameObject)Instantiate(effect, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
			newEffect.transform.parent = transform.parent;
			newEffect.SetActive(true);
			}
			Destroy(this.gameObject);
		}
	}
}
