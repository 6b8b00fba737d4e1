using UnityEngine;

/// <summary>
/// Plays each sound effect on its own short-lived object with a PlaySfx_CS, unless Sounds_Mute is
/// set.
/// </summary>
public class SFXManager : MonoBehaviour {

	public static SFXManager Instance;

	public AudioClip coinClip;
	public AudioClip kaChingClip;
	public AudioClip workshopClip;
	public AudioClip timerGetClip;
	public AudioClip splatClip;
	public AudioClip coinCounterClip;

	void Awake () {
		Instance = this;
	}

	public void coin() {
		Play(coinClip);
	}

	public void kaChing() {
		Play(kaChingClip);
	}

	public void workshop() {
		Play(workshopClip);
	}

	public void timerGet() {
		Play(timerGetClip);
	}

	public void splat() {
		Play(splatClip);
	}

	public void coinCounter() {
		Play(coinCounterClip);
	}

	/// <summary>
	/// Pauses every effect now playing; PlaySfx_CS resumes them when the time scale comes back.
	/// </summary>
	public void pause() {
		foreach(PlaySfx_CS sfx in FindObjectsOfType<PlaySfx_CS>()) {
			sfx.GetComponent<AudioSource>().Pause();
		}
	}

	void Play(AudioClip clip) {
		if(!DataInterface_CS.GetBool("Sounds_Mute")) {
			GameObject sfx = new GameObject("Sfx");
			AudioSource source = sfx.AddComponent<AudioSource>();
			sfx.AddComponent<PlaySfx_CS>().PlaySfx(source, clip, 1f, false);
		}
	}
}
