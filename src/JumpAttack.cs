/*
 * Jump attack state. At construction it copies the given attack's damage and stun duration onto
 * Punch's Attack component; Enter plays the attack clip. It never reports ready to leave and
 * always locks input.
 */
using UnityEngine;

public class JumpAttack : IState
{
    private static string StateName = "JumpAttack";

    private AnimationClip StateClip;
    private Animator ParentAnimator;

    public JumpAttack(Animator pParentAnimator, Attack pJumpAttack, GameObject pPunch)
    {
        ParentAnimator = pParentAnimator;
        StateClip = pJumpAttack.Animation;

        // The copy happens in the constructor, not in Enter, so the attack-state instance built
        // most recently decides Punch's values.
        Attack punchAttack = pPunch.GetComponent<Attack>();
        punchAttack.AttackDamage = pJumpAttack.AttackDamage;
        punchAttack.TargetStunDuration = pJumpAttack.TargetStunDuration;
    }

    public void Enter()
    {
        ParentAnimator.Play(StateClip.name, 0, -1);
    }

    public void Execute()
    {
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
        return Helper.EnumMachineStates.JumpAttack;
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
