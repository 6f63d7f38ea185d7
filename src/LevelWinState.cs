/*
 * Plays a level-win clip and reports ready to leave once the clip's length has been counted down
 * in Execute. Input stays locked throughout. The countdown is set only in the constructor, so a
 * second Enter on the same instance is ready to leave at once.
 */
using UnityEngine;

public class LevelWinState : IState
{
    private Animator ParentAnimator;
    private AnimationClip ParentAnimationClip;
    private float TimeRemaining;

    public LevelWinState(Animator pAnimator, AnimationClip pAnimationclip)
    {
        ParentAnimator = pAnimator;
        ParentAnimationClip = pAnimationclip;
        TimeRemaining = pAnimationclip.length;
    }

    public bool CurrentlyInputLocked()
    {
        return true;
    }

    public void Enter()
    {
        ParentAnimator.Play(ParentAnimationClip.name, -1, 0f);
    }

    public void Execute()
    {
        TimeRemaining -= 1 * Time.deltaTime;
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
        return Helper.EnumMachineStates.LevelWin;
    }

    public bool ReadyToEjectCartridge()
    {
        return TimeRemaining <= 0;
    }
}
