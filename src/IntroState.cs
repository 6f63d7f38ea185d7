/*
 * Plays an intro clip once and reports ready to leave after the clip's length in seconds has
 * passed. The countdown is taken from the clip in the constructor and lowered in Execute, so an
 * instance runs only once. Input is never locked during the intro.
 */
using UnityEngine;

public class IntroState : IState
{
    private Animator ParentAnimator;
    private AnimationClip Clip;

    private float RemainingDuration;

    public IntroState(Animator pAnimator, AnimationClip pClip)
    {
        ParentAnimator = pAnimator;
        Clip = pClip;
        RemainingDuration = pClip.length;
    }

    public bool CurrentlyInputLocked()
    {
        return false;
    }

    public void Enter()
    {
        ParentAnimator.Play(Clip.name, -1, 0f);
    }

    public void Execute()
    {
        RemainingDuration -= 1 * Time.deltaTime;
    }

    public void Exit()
    {
        ParentAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.IntroAnimation;
    }

    public bool ReadyToEjectCartridge()
    {
        return RemainingDuration <= 0;
    }
}
