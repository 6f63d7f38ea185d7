/*
 * Plays the death clip from its start on Enter and then holds. It never reports ready to leave and
 * always locks input, so the machine holding it stays in this state.
 */
using UnityEngine;

//Executes death animation.
public class DeathHandler : IState
{
    Animator deathAnim;
    AnimationClip deathAnimClip;
    public DeathHandler(Animator pAnimator, AnimationClip pAnimationClip)
    {
        this.deathAnim = pAnimator;
        this.deathAnimClip = pAnimationClip;
    }
    public void Enter()
    {
        deathAnim.Play(deathAnimClip.name, -1, 0f);
    }

    public void Execute()
    {
    }

    public void FixedExecute()
    {

    }

    public void Exit()
    {
        deathAnim.StopPlayback();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.Death;
    }

    public bool ReadyToEjectCartridge()
    {
        return false;
    }

    public bool CurrentlyInputLocked()
    {
        return true;
    }

}
