/* CarBombSoundDeactivator_CS.cs
 * 
 * Purpose  :   Prevents car bomb sounds from persisting through start.
 * 
 * Notes    : none
 * 
 * Use      : Automatically called upon creation. Place script on object containing AudioSource component
 * 
 * Created  : 10/13/18.
 */

using UnityEngine;

/// <summary>
/// Pauses the clip while the game clock is stopped and resumes it afterwards, but only while
/// working is true.
/// </summary>
public class CarBombSoundDeactivator_CS : MonoBehaviour
{
    private AudioSource source;
    private bool working;

    // Use this for initialization
    private void Start()
    {
        working = false;
        source = GetComponent<AudioSource>();
        if (DataInterface_CS.GetBool("Sounds_Mute"))
        {
            // Disabling the AudioSource keeps it silent for the rest of this component's life,
            // since Start runs only once.
            source.enabled = false;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Time.timeScale == 0 && source.isPlaying && working == true)
        {
            source.Pause();
        }

        // A clip that finished on its own also reads as not playing, so while working is true it
        // restarts, looping it.
        if (Time.timeScale != 0 && source.isPlaying == false && working == true)
        {
            source.Play();
        }
    }
    
    public void setWorking(bool b)
    {
        working = b;
    }
}
