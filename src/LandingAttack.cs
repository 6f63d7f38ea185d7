using UnityEngine;

/// <summary>
/// Landing strike that copies damage, stun and input lock onto Punch, then holds input for that
/// lock time.
/// </summary>
public class LandingAttack : IState
{
    private static string StateName = "LandingAttack";

    Animator ParentAnimator;
    AnimationClip StateClip;

    float RemainingStunTime;

    public LandingAttack(Animator pParentAnimator, Attack LandingAttack, GameObject pPunch)
    {
        ParentAnimator = pParentAnimator;
        StateClip = LandingAttack.Animation;

        Attack _tmpAttack = pPunch.GetComponent<Attack>();
        _tmpAttack.AttackDamage = LandingAttack.AttackDamage;
        _tmpAttack.TargetStunDuration = LandingAttack.TargetStunDuration;
        _tmpAttack.InputLockDuration = LandingAttack.InputLockDuration;
        // Read back from Punch after the copy, so it equals LandingAttack.InputLockDuration.
        RemainingStunTime = _tmpAttack.InputLockDuration;
    }

    public void Enter()
    {
        ParentAnimator.Play(StateClip.name, 0, -1);
    }

    public void Execute()
    {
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
