/*
 * Landing attack state. The constructor copies damage, stun and input-lock duration from the given
 * attack onto Punch's Attack component and uses that lock duration as its own countdown. Enter
 * plays the attack clip, and Execute lowers the countdown while it is positive. Input stays locked
 * until the countdown reaches zero, and then the state reports ready to leave.
 */
using UnityEngine;

public class LandingAttack : IState
{
    private static string StateName = "LandingAttack";

    Animator ParentAnimator;
    AnimationClip StateClip;

    float RemainingStunTime;

    public LandingAttack(Animator pParentAnimator, Attack pLandingAttack, GameObject pPunch)
    {
        ParentAnimator = pParentAnimator;
        StateClip = pLandingAttack.Animation;

        Attack punchAttack = pPunch.GetComponent<Attack>();
        punchAttack.AttackDamage = pLandingAttack.AttackDamage;
        punchAttack.TargetStunDuration = pLandingAttack.TargetStunDuration;
        punchAttack.InputLockDuration = pLandingAttack.InputLockDuration;
        // Read back from Punch after the copy, so it equals pLandingAttack.InputLockDuration.
        RemainingStunTime = punchAttack.InputLockDuration;
    }

    public void Enter()
    {
        ParentAnimator.Play(StateClip.name, 0, -1);
    }

    public void Execute()
    {
        // The guard stops the value just at or below zero. A lock duration of 0 or less makes the
        // state ready at once.
        if (RemainingStunTime > 0)
            RemainingStunTime -= 1 * Time.deltaTime;
    }

    public void Exit()
    {
        ParentAnimator.StopPlayback();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.LandingAttack;
    }

    public void FixedExecute()
    {
    }

    public bool ReadyToEjectCartridge()
    {
        return RemainingStunTime <= 0;
    }

    public bool CurrentlyInputLocked()
    {
        return RemainingStunTime > 0;
    }
}
