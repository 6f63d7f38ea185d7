/*
 * Drives a chain of attacks from an Attack array through a nested state machine holding either
 * PlayerIdle or PhysicalAttack. Callers set WantsToAttack; while the nested state isn't
 * input-locked, Execute starts the next attack in the chain or restarts from the first. Once the
 * running attack can be ejected, it swaps back to idle. ComboCollidedWithTarget is only ever set
 * false here, so the chain advances past the first attack only if something sets it true between
 * attacks.
 */
using UnityEngine;

public class ComboState : IState
{
    private static string StateName = "ComboReady";

    public bool WantsToAttack;
    public Helper.AttackType ComboType;
    public bool ComboCollidedWithTarget;

    private StateMachine SubStateMachine;
    private PhysicalAttack AttackState;
    private Attack[] AttackCombo;
    private Animator ParentAnimator;
    private AnimationClip ParentComboReadyAnimationClip;
    private GameObject Punch;

    private float ComboWindow;
    private int CurrentAttackIndex;
    /// <summary>
    /// Time.time of the last started attack. It starts at 0, so before the first attack the window
    /// is measured from the start of play.
    /// </summary>
    private float LastExecutedInput;

    public ComboState(Attack[] pAttackCombo, Animator pParentAnimator, AnimationClip pParentComboReadyAnimationClip,
        float pComboWindow, GameObject pPunch)
    {
        AttackCombo = pAttackCombo;
        ParentAnimator = pParentAnimator;
        ParentComboReadyAnimationClip = pParentComboReadyAnimationClip;
        ComboWindow = pComboWindow;
        Punch = pPunch;

        ComboCollidedWithTarget = false;
    }

    public bool CharacterCanMove()
    {
        return SubStateMachine.GetStateName() == Helper.EnumMachineStates.Idle;
    }

    public void Enter()
    {
        SubStateMachine = new StateMachine();
        SubStateMachine.ChangeState(new PlayerIdle(ParentAnimator, ParentComboReadyAnimationClip));
    }

    public void Execute()
    {
        if (!CurrentlyInputLocked())
        {
            if (WantsToAttack)
            {
                // Restart from the first attack when the window since the last attack has passed,
                // the chain is used up, or the last attack didn't connect. For example, with a 0.5
                // s window, a hit at 10.0 s and input at 10.4 s continues the chain, while input
                // at 10.6 s resets it to 0.
                if (HasToResetComboIndex())
                {
                    CurrentAttackIndex = 0;

                    ComboCollidedWithTarget = false;
                }
                // Post-increment uses the current index and then advances it, so after the last
                // attack CurrentAttackIndex equals AttackCombo.Length and DoneWithMyCombo turns
                // true. An empty array throws here, since index 0 is read.
                ActivateAttack(AttackCombo[CurrentAttackIndex++]);
            }
        }
        else if (SubStateMachine.GetStateName() == Helper.EnumMachineStates.PhysicalAttack)
        {
            // PhysicalAttack always reports input locked, so this branch is the way back to idle
            // once its timer runs out.
            if (SubStateMachine.CanEjectCartridge())
            {
                SubStateMachine.ChangeState(new PlayerIdle(ParentAnimator, ParentComboReadyAnimationClip));
            }
        }
        else
        {
            Debug.Log("ComboState: Attack not implemented");
        }
        SubStateMachine.ExecuteState();
    }

    public bool DoneWithMyCombo()
    {
        return CurrentAttackIndex >= AttackCombo.Length;
    }

    private bool HasToResetComboIndex()
    {
        return Time.time - LastExecutedInput > ComboWindow || CurrentAttackIndex >= AttackCombo.Length || !ComboCollidedWithTarget;
    }

    public void Exit()
    {
        SubStateMachine.ChangeState(new PlayerIdle(ParentAnimator, ParentComboReadyAnimationClip));
        ParentAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.ComboReady;
    }

    public bool ReadyToEjectCartridge()
    {
        return !CurrentlyInputLocked();
    }

    private void ActivateAttack(Attack pAttack)
    {
        if (pAttack.Projectile == null)
        {
            AttackState = new PhysicalAttack(pAttack, ParentAnimator, Punch);
        }
        else
        {
            // Projectile attacks also look up an ActorCore above Punch and spawn the projectile
            // through it; if none is found, only the melee state runs. Both branches then run the
            // same PhysicalAttack, which copies the attack's values onto Punch.
            ActorCore ownerCore = Punch.GetComponentInParent<ActorCore>();
            if (ownerCore != null)
                ownerCore.InstantiateProyectileAttack(pAttack.Projectile, pAttack);
            AttackState = new PhysicalAttack(pAttack, ParentAnimator, Punch);
        }
        SubStateMachine.ChangeState(AttackState);

        LastExecutedInput = Time.time;
        // Cleared here so one request starts exactly one attack.
        WantsToAttack = false;
    }

    public bool CurrentlyInputLocked()
    {
        return SubStateMachine.CurrentlyInputLocked();
    }
}
