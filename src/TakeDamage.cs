/*
 * A stagger state. Enter restarts the hit clip and sets the countdown from the value given to
 * SetStaggerTime, and Execute then runs it down with frame time. While the stagger lasts, input is
 * locked and the state will not be left. With the default stagger time of 0, the first Execute
 * ends the stagger.
 */
using UnityEngine;

public class TakeDamage : IState
{
    private Animator objectAnim;
    private AnimationClip animClip;

    private float staggerTime;
    private float currentStaggerTime;
    private bool isStaggered;

    public TakeDamage(Animator pObjectAnim, AnimationClip pAnimClip)
    {
        objectAnim = pObjectAnim;
        animClip = pAnimClip;
    }

    /// <summary>
    /// A new value only takes effect at the next Enter, because the countdown is copied there.
    /// </summary>
    public void SetStaggerTime(float pStaggerTime)
    {
        staggerTime = pStaggerTime;
    }

    public void Enter()
    {
        currentStaggerTime = staggerTime;
        isStaggered = true;
        objectAnim.Play(animClip.name, -1, 0f);
    }

    public void Execute()
    {
        // Example: a stagger time of 0.5 at 60 fps lasts about 30 Execute calls.
        currentStaggerTime -= 1f * Time.deltaTime;

        if (currentStaggerTime <= 0f)
        {
            isStaggered = false;
        }
    }

    public void Exit()
    {
        objectAnim.StopPlayback();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.TakingDamage;
    }

    public void FixedExecute()
    {
        // Do Nothing
    }

    public bool ReadyToEjectCartridge()
    {
        return !isStaggered;
    }

    public bool CurrentlyInputLocked() {
        return isStaggered;
    }
}
