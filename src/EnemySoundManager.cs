/*
 * Plays enemy sound effects through one shared AudioSource, with one public method per clip so
 * other components can trigger each sound by name. Every method uses PlayOneShot, so a new clip
 * layers over any clip still playing instead of cutting it off.
 */
using UnityEngine;

public class EnemySoundManager : MonoBehaviour
{
    [Header("Enemy Audio Clips")]
    public AudioSource enemyAudio;

    [Header("Enemy Audio Clips")]
    public AudioClip lightDamageSound;
    public AudioClip heavyDamageSound;
    public AudioClip landingSound;
    public AudioClip jumpingSound;
    public AudioClip dyingSound;
    public AudioClip introSound;
    public AudioClip alertSound;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //==========================================================
    public void enemyIntroSound()
    {
        enemyAudio.PlayOneShot(introSound, 1F);
    }

    //---------------------------------------
    public void enemyLightDamageSFX()
    {
        enemyAudio.PlayOneShot(lightDamageSound, 1F);
    }

    //---------------------------------------
    public void enemyHeavyDamageSFX()
    {
        enemyAudio.PlayOneShot(heavyDamageSound, 1F);
    }

    //---------------------------------------
    public void enemyJumpingSFX()
    {
        enemyAudio.PlayOneShot(jumpingSound, 1F);
    }

    //---------------------------------------
    public void enemyLandingSFX()
    {
        enemyAudio.PlayOneShot(landingSound, 1F);
    }

    //---------------------------------------
    public void enemyDyingSFX()
    {
        enemyAudio.PlayOneShot(dyingSound, 1F);
    }

    //-------------------------------
    public void alertSFX()
    {
        // The alert clip plays at half volume, while each other clip in this class plays at full
        // volume.
        enemyAudio.PlayOneShot(alertSound, 0.5F);
    }
    //-------------------------------


}
