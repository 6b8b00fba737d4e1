using UnityEngine;

public class SlipperyStuff_CS : MonoBehaviour {

	public GameObject explosion;

	public SpriteRenderer sprite;

	public Color32 color;
	
	private bool activated;

	private int duration = 20;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// activated lets the effect fire only once, even if the car re-enters.
		if(other.tag == "Car" && !activated)
		{
			activated = true;

			SFXManager.Instance.splat();

			// Sent upwards, so scripts on the car's parents receive it too. Duration goes as a
			// float.
			other.gameObject.SendMessageUpwards("SetSlippery", (float)duration);
			other.gameObject.SendMessageUpwards("SetColor", color);
			
			explosion.GetComponent<Animator>().SetBool("splat", true);
			
			// The object stays 4.5 s for the splat animation before it is destroyed.
			Invoke("DestroyAfterExplosion", 4.5f);
		}
	}
	
	void DestroyAfterExplosion()
	{
		Destroy(gameObject);
	}
}
