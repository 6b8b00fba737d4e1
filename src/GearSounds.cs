/* GearSounds_CS.cs
 * 
 *  Purpose : The purpose of this script is to play gear change sounds.
 *  
 *  Notes   : none
 *  
 *  Use     : Automatically called. Must be placed on an object with an AudioSource
 * 
 * Created  : Oct 2018
 */
using UnityEngine;

public class GearSounds : MonoBehaviour
{

    public float timeout;

    private AudioSource source;
    /// <summary>
    /// Static, so one cooldown is shared by every GearSounds instance: a hit on any of them blocks
    /// the others for 0.4 seconds.
    /// </summary>
    private static bool sound;

    // Use this for initialization
    private void Start()
    {
        timeout = 0;
        sound = true;
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /*  OnCollisionEnter2D
     * 
     *  precondition    : tag "TerrainSegment" collider has been entered, sound is allowed and music is not muted.
     *  postcondition   : sound is played and blocked until resetSound is invoked.
     */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // This checks Music_Mute rather than Sounds_Mute, so this effect follows the music
        // setting.
        if (collision.collider.gameObject.tag == "TerrainSegment" && sound == true && !DataInterface_CS.GetBool("Music_Mute"))
        {
            source.Play();
            sound = false;
            // Invoke calls resetSound by name, so renaming that method silently stops the reset
            // and leaves the sound blocked.
            Invoke("resetSound", .4f);
        }
    }
    /*  resetSound
     * 
     *  precondition    : class is created, and sound variable is false.
     *  postcondition   : sound variable is set to true.
     */
    public void resetSound()
    {
        sound = true;
    }
}
