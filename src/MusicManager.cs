using UnityEngine;

/// <summary>
/// Loops the background music from this object's AudioSource unless Music_Mute is set.
/// </summary>
public class MusicManager : MonoBehaviour {

	public static MusicManager Instance;

	private AudioSource source;

	void Awake () {
		Instance = this;
		source = GetComponent<AudioSource>();
	}

	void Start () {
		go();
	}

	public void go() {
		if(!DataInterface_CS.GetBool("Music_Mute")) {
			source.loop = true;
			source.Play();
		}
	}

	public void stop() {
		source.Stop();
	}
}
