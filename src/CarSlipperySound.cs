using UnityEngine;

/// <summary>
/// Skid sound of the slippery wheels; CarSounds calls Move every time the car drives.
/// </summary>
public class CarSlipperySound : MonoBehaviour {

	public void Move() {
		AudioSource source = GetComponent<AudioSource>();
		if(!DataInterface_CS.GetBool("Sounds_Mute") && !source.isPlaying) {
			source.Play();
		}
	}
}
