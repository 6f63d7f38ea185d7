/*
 * Animates a fan that speeds up while active, then falls and explodes. ActivateFan starts the
 * running clip, and Update counts Duration down and raises the animator speed each frame. At zero,
 * DetatchFan plays the falling clip and hands the body to physics. The first collision with the
 * Scenario layer while falling plays the explosion clip.
 */
using UnityEngine;

public class Fan : MonoBehaviour {

    
    private Animator ParentAnimator;

    [SerializeField]
    private AnimationClip RunningFanClip;
    [SerializeField]
    private AnimationClip FallingFanClip;
    [SerializeField]
    private AnimationClip ExplodingFanClip;

    [SerializeField]
    private AudioClip ExplosionClip;
    [SerializeField]
    private AudioSource FanAudio;

    [SerializeField]
    private float FanSpeedIncrease;

    [SerializeField]
    private float Duration;

    [SerializeField]
    private bool FanIsActive;

    private bool FanIsFalling;
    private bool FanExploding;

    private void Awake()
    {
        FanIsFalling = false;
        FanExploding = false;
        ParentAnimator = gameObject.GetComponent<Animator>();
    }

    void Update () {
        if (FanIsActive && !FanIsFalling)
        {
            if(Duration <= 0.0f)
            {
                DetatchFan();
            } 
            else
            {
                Duration -= 1 * Time.deltaTime;
                // The increase is applied per frame, not per second: at 60 frames per second with
                // an increase of 0.01, speed rises by about 0.6 each second.
                ParentAnimator.speed = ParentAnimator.speed + FanSpeedIncrease;
            }

        }
    }

    public void ActivateFan()
    {
        ParentAnimator.StopPlayback();
        ParentAnimator.Play(RunningFanClip.name, -1, 0f);
        FanIsActive = true;
    }

    public void DestroyFan()
    {
        Destroy(transform.parent.gameObject);
    }

    public void FanSFX()
    {
        FanAudio.PlayOneShot(ExplosionClip, 1f);
    }

    private void DetatchFan()
    {
        ParentAnimator.StopPlayback();
        ParentAnimator.speed = 1.0f;
        ParentAnimator.Play(FallingFanClip.name, -1, 0f);
        // Lets the rigidbody move under physics for the fall.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        FanIsFalling = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        // FanExploding makes the explosion happen only once, and turning the body kinematic again
        // stops it in place.
        if(FanIsFalling && !FanExploding && collision.gameObject.layer == LayerMask.NameToLayer("Scenario"))
        {
            ParentAnimator.speed = 1.0f;
            FanExploding = true;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            ParentAnimator.StopPlayback();
            ParentAnimator.Play(ExplodingFanClip.name, -1, 0f);
        }
    }
}
