/*
 * When something enters this trigger, plays an optional particle effect at its x position, then
 * sends DestroyFromBomb to the GameControl object.
 */
using UnityEngine;

public class DeathTrigger_CS : MonoBehaviour {

	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame

	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (null != effect)
        {
            // Only x follows the collider; the effect keeps its own y and z.
            float newx = other.transform.position.x;
            effect.position = new Vector3(newx,
                effect.position.y,
                effect.position.z);


            effect.GetComponent<ParticleSystem>().Play();

        }

        GameObject gameControl = GameObject.Find("GameControl");
        if (null != gameControl)
            gameControl.SendMessage("DestroyFromBomb");

    }

    public Transform effect;
}
