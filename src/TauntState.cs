/*
 * Plays a clip once and locks input for as long as the clip lasts. Execute counts the time down,
 * and the state is ready to leave when it reaches zero. GetName reports IntroAnimation.
 */
using UnityEngine;

public class TauntState : IState
{
    private Animator ParentAnimator = null;

    private AnimationClip Clip = null;

    private float RemainingDuration = 0f;

    public TauntState(Animator pAnimator, AnimationClip pClip)
    {
        ParentAnimator = pAnimator;

        Clip = pClip;

        // Set in the constructor as well, so CurrentlyInputLocked reports true even before the
        // first Enter when the clip has a length above zero.
        RemainingDuration = pClip.length;
    }

    public bool CurrentlyInputLocked() {
        return (RemainingDuration > 0f);
    }

    public void Enter()
    {
        // Reset on every Enter, so a repeated taunt gets the full clip length again.
        RemainingDuration = Clip.length;

        ParentAnimator.Play(Clip.name, -1, 0);
    }

    public void Execute()
    {
        RemainingDuration -= 1f * Time.deltaTime;
    }

    public void Exit()
    {
        ParentAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
        // Do nothing
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.IntroAnimation;
    }

    public bool ReadyToEjectCartridge()
    {
        return (RemainingDuration <= 0f);
    }
}
