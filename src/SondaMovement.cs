using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the body up and down along a sine wave.
/// </summary>
public class SondaMovement : MonoBehaviour {

	public float speed;

	bool change;

	public float timeToChange;

	float elapsedTime;

	// Use this for initialization
	void Start () {

		elapsedTime = 0;

		change = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		elapsedTime += Time.deltaTime;

		// Vertical speed ranges from -speed to +speed, with one cycle about every 6.28 seconds.
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, Mathf.Sin(elapsedTime) * speed);
	
	}

	public IEnumerator SetChange()
	{
		// Sets change to true after timeToChange seconds, then back to false after the same wait
		// again.
		yield return new WaitForSeconds(timeToChange);
		change = true;
		yield return new WaitForSeconds(timeToChange);
		change = false;
	}
}
