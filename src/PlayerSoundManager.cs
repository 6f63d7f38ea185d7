/*
 * Plays player sound effects through one shared AudioSource, exposing one public method per clip
 * for other components to call. Each uses PlayOneShot, so clips overlap instead of interrupting
 * one another.
 */
using UnityEngine;

public class PlayerSoundManager : MonoBehaviour
{
    [Header("Player Audio Clips")]
    public AudioSource playerAudio;

    [Header("Player Audio Clips")]
    public AudioClip lightDamageSound;
    public AudioClip heavyDamageSound;
    public AudioClip landingSound;
    public AudioClip jumpingSound;
    public AudioClip playerDyingSound;
    public AudioClip superlandingSound;
    public AudioClip footStepSound;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //---------------------------------------
    public void lightDamageSFX()
    {
        playerAudio.PlayOneShot(lightDamageSound, 1F);
    }

    //---------------------------------------
    public void heavyDamageSFX()
    {
        playerAudio.PlayOneShot(heavyDamageSound, 1F);
    }

    //---------------------------------------
    public void jumpingSFX()
    {
        playerAudio.PlayOneShot(jumpingSound, 1F);
    }

    //---------------------------------------
    public void landingSFX()
    {
        playerAudio.PlayOneShot(landingSound, 1F);
    }

    //---------------------------------------
    public void dyingSFX()
    {
        playerAudio.PlayOneShot(playerDyingSound, 1F);
    }

    //---------------------------------------
    public void superlandingSFX()
    {
        playerAudio.PlayOneShot(superlandingSound, 1F);
    }

    //---------------------------------------
    public void normalFootstepSFX()
    {
        // Footsteps play at 0.6 volume, quieter than the other clips, which play at full volume.
        playerAudio.PlayOneShot(footStepSound, 0.6F);
    }



}
