/*
 * A single melee attack step. Construction copies damage, stun, knockdown flag and attack type
 * from the given attack onto Punch's Attack component, and starts a countdown from the attack's
 * input-lock duration. Enter plays the attack's clip and Execute lowers the countdown each frame.
 * The state is ready to leave once the countdown reaches zero, but it always reports input locked,
 * so the holder must check ReadyToEjectCartridge to move on.
 */
using UnityEngine;

public class PhysicalAttack : IState
{
    private static string StateName = "PhysicalAttack";

    Attack BasicAttack;
    private float RemainingAttackTime;

    Animator ParentAnimator;

    public PhysicalAttack(Attack pBasicAttack, Animator pParentAnimator, GameObject pPunch)
    {
        BasicAttack = pBasicAttack;
        RemainingAttackTime = pBasicAttack.InputLockDuration;
        ParentAnimator = pParentAnimator;

        Attack punchAttack = pPunch.GetComponent<Attack>();
        punchAttack.AttackDamage = pBasicAttack.AttackDamage;
        punchAttack.TargetStunDuration = pBasicAttack.TargetStunDuration;
        punchAttack.AppliesKnockdown = pBasicAttack.AppliesKnockdown;
        punchAttack.AttackType = pBasicAttack.AttackType;
    }

    public void Enter()
    {
        ParentAnimator.Play(BasicAttack.Animation.name, -1, 0f);
    }

    public void Execute()
    {
        RemainingAttackTime -= 1 * Time.deltaTime;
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
        return Helper.EnumMachineStates.PhysicalAttack;
    }

    public bool ReadyToEjectCartridge()
    {
        return RemainingAttackTime <= 0;
    }

    public bool CurrentlyInputLocked()
    {
        return true;
    }

    public Attack GetCurrentAttack()
    {
        return BasicAttack;
    }
}
