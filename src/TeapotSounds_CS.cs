using UnityEngine;

/// <summary>
/// Pedal sound, played from this object's AudioSource unless Sounds_Mute is set.
/// </summary>
public class TeapotSounds_CS : MonoBehaviour {

	public void playSound() {
		if(!DataInterface_CS.GetBool("Sounds_Mute")) {
			GetComponent<AudioSource>().Play();
		}
	}
}
