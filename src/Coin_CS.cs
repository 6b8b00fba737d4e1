using UnityEngine;

/// <summary>
/// Coin value comes from its displayed text and must be a whole number, or Start fails.
/// </summary>
public class Coin_CS : MonoBehaviour
{
	private int val;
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
	/// Only the car body or a wheel collects the coin; the coin is destroyed so it pays out once.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		
		if(other.tag == "Car" || other.tag == "CarWheel") {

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
