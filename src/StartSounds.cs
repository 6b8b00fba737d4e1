using UnityEngine;

/// <summary>
/// Reads the saved mute settings at startup.
/// </summary>
public class StartSounds : MonoBehaviour {

	private bool musicMute;

	private bool soundsMute;

	void Start () {

		musicMute = DataInterface_CS.GetBool("Music_Mute");
		
		soundsMute = DataInterface_CS.GetBool("Sounds_Mute");
		
		if(!musicMute)
		{

		}

		// Sets the UI sound volume to either zero or full.
		if(soundsMute)
		{
			NGUITools.soundVolume = 0;
		}
		else
		{
			NGUITools.soundVolume = 1;
		}
	}
	
	void Update () {
	}
}
