/*
 * Shows a go prompt, with an animation and a sound, when no Enemy-tagged objects exist and at
 * least one Player-tagged actor is idle. Start caches the Animator on the object named "Screen UI"
 * and the local AudioSource. It then schedules the check every WaitTime seconds after a 5-second
 * delay.
 */
using UnityEngine;
using Managers;

public class GoGoUIScript : MonoBehaviour
{
    [SerializeField]
    private AnimationClip GoGoClip = null;

    [SerializeField]
    private float WaitTime = 0f;

    [SerializeField]
    private AudioClip GoGoAudioClip = null;

    private Animator UIAnimator = null;

    private AudioSource PlaySource = null;

    bool PlayingAnimation = false;

    // Use this for initialization
    void Start ()
    {
        UIAnimator = GameObject.Find("Screen UI").GetComponent<Animator>();

        PlaySource = gameObject.GetComponent<AudioSource>();

        // The method is found by its string name, so renaming CheckForGoGoPrompt would quietly
        // stop the prompt.
        InvokeRepeating("CheckForGoGoPrompt", 5f, WaitTime);
    }

    void CheckForGoGoPrompt()
    {
        if (!EnemyOnScreen() && PlayersOnIdle())
        {
            // Forced back to 1 so the clip plays at normal rate whatever speed this Animator was
            // last given.
            UIAnimator.speed = 1f;
            UIAnimator.Play(GoGoClip.name, -1, 0);
            PlayGetEmSound();
        }
    }

    bool EnemyOnScreen() {
        return GameObject.FindGameObjectsWithTag("Enemy").Length > 0;
    }

    /// <summary>
    /// Returns true as soon as one player is idle; with no Player objects, or none carrying
    /// ActorCore, it returns false.
    /// </summary>
    bool PlayersOnIdle()
    {
        GameObject[] GOList = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in GOList)
        {
            ActorCore actor = go.GetComponent<ActorCore>();
            if (actor != null && actor.StateMachineComponent.GetStateName() == Helper.EnumMachineStates.Idle)
            {
                return true;
            }
        }
        return false;
    }

    private void PlayGetEmSound() {
        PlaySource.PlayOneShot(GoGoAudioClip, 1.0f);
    }
}
