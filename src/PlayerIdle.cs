/*
 * Idle state that restarts the given idle clip on Enter and does nothing per frame. It never holds
 * the machine: it always reports ready to leave and never locks input. ComboState uses it as the
 * resting state of its nested machine.
 */
using UnityEngine;

public class PlayerIdle : IState
{
    private Animator CharacterAnimator;
    private AnimationClip CharacterIdleAnimation;

    public PlayerIdle(Animator pCharacterAnimator, AnimationClip pCharacterIdleAnimation)
    {
        this.CharacterAnimator = pCharacterAnimator;
        this.CharacterIdleAnimation = pCharacterIdleAnimation;
    }

    public void Enter()
    {
        this.CharacterAnimator.Play(this.CharacterIdleAnimation.name, -1, 0f);
    }

    public void Execute()
    {
    }

    public void Exit()
    {
        this.CharacterAnimator.StopPlayback();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.Idle;
    }

    public void FixedExecute()
    {

    }

    public bool ReadyToEjectCartridge()
    {
        return true;
    }

    public bool CurrentlyInputLocked()
    {
        return false;
    }
}
