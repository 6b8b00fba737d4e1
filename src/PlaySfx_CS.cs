using UnityEngine;

/// <summary>
/// Plays one sound effect on a given AudioSource, then destroys its own object. While game time is
/// frozen it pauses the sound, unless it was told to keep playing during pause.
/// </summary>
public class PlaySfx_CS : MonoBehaviour {

	private AudioSource audioSource;
	private bool playOnPause;

	void Start () {
	
		

		
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!playOnPause)
		{
			// A time scale of 0 means the game is paused.
			if(Time.timeScale == 0)
			{
				if(audioSource.isPlaying)
				{
					audioSource.Pause();
				}

			}
			else
			{
				if(!audioSource.isPlaying)
				{
					audioSource.UnPause();
				}
			}
		}
	}

	public void PlaySfx(AudioSource recAudioSource, AudioClip recClip, float recVolume, bool recPlayOnPause)
	{
		playOnPause = recPlayOnPause;
		audioSource = recAudioSource;
		audioSource.clip = recClip;
		audioSource.volume = recVolume;
		audioSource.loop = false;
		audioSource.Play();
		
		// The extra half second lets the clip end before the object is removed.
		Invoke("PlayEnd", recClip.length + 0.5f);
	}

	private void PlayEnd()
	{
		audioSource.Stop();
		Destroy(gameObject);
	}
}
