/*
 * Keeps a body in the airborne state. Enter marks it airborne, resets the ground-check countdown,
 * makes a fresh sub state machine and restarts the airborne clip from its first frame. On each
 * physics step, FixedExecute adds extra downward speed while the body is falling. Once the
 * countdown is spent, it also tests the bottom collider for ground. The state reports it can be
 * left as soon as that test clears ParentIsAirborn.
 */
using UnityEngine;

class AirbornState : IState
{
    /// <summary>
    /// Physics steps left before the first ground check; Enter restarts it for every take-off.
    /// </summary>
    private float AirbornCheckFrame;
    private ComboState AttackState;
    private StateMachine SubstateMachine;

    private Attack[] ParentAirbornAttacks;
    private Rigidbody ParentRigidBody;
    private Collider ParentBottomCollider;
    private float ParentFallMultiplier;
    private Animator ParentAnimator;
    private AnimationClip ParentAirbornAnimationClip;
    /// <summary>
    /// Only Enter sets this true and only CheckIfGrounded clears it; ReadyToEjectCartridge returns
    /// its negation.
    /// </summary>
    private bool ParentIsAirborn;

    public AirbornState(Animator pParentAnimator, AnimationClip pParentAirbornAnimationClip, Rigidbody pParentRigidBody, Collider pParentBottomCollider, 
        float pParentFallMultiplier, Attack[] pParentAirbornAttacks)
    {
        ParentAnimator = pParentAnimator;
        ParentAirbornAnimationClip = pParentAirbornAnimationClip;
        ParentRigidBody = pParentRigidBody;
        ParentBottomCollider = pParentBottomCollider;
        ParentFallMultiplier = pParentFallMultiplier;
        ParentAirbornAttacks = pParentAirbornAttacks;
    }

    public void Enter()
    {
        ParentIsAirborn = true;
        AirbornCheckFrame = 5;
        SubstateMachine = new StateMachine();
        ParentAnimator.Play(ParentAirbornAnimationClip.name, -1, 0f);
    }

    public void Execute()
    {
        if(!SubstateMachine.CurrentlyInputLocked())
        {
        }
    }

    public void Exit()
    {
        ParentAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
        if (ParentRigidBody.velocity.y < 0)
        {
            // While falling, gravity is applied a second time scaled by (multiplier - 1), so the
            // total fall acceleration is gravity times the multiplier. For example, a multiplier
            // of 2.5 with gravity -9.81 adds about -14.7 units/s of speed per second. A multiplier
            // of 1 adds nothing.
            ParentRigidBody.velocity += Vector3.up * Physics.gravity.y * (ParentFallMultiplier - 1) * Time.deltaTime;
        }

        // The countdown starts at 5 and is tested before it is lowered, so the first ground check
        // runs on the seventh physics step (5,4,3,2,1,0 are counted down, then -1 passes). After
        // that it stays at -1 and checks every step.
        if(AirbornCheckFrame < 0.0f)
        {
            CheckIfGrounded();
        }
        else
        {
            AirbornCheckFrame--;
        }
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.ComboReady;
    }

    public bool ReadyToEjectCartridge()
    {
        return !ParentIsAirborn;
    }

    public bool CurrentlyInputLocked()
    {
        return SubstateMachine.GetStateName() == Helper.EnumMachineStates.Idle;
    }

    private void CheckIfGrounded()
    {
        // The box matches the bottom collider's world bounds. Any overlapping collider on the
        // Scenario or Enemies layer counts as ground, so touching an enemy also ends the airborne
        // state.
        Collider[] CollidersInArea = Physics.OverlapBox(ParentBottomCollider.bounds.center, ParentBottomCollider.bounds.extents, ParentBottomCollider.transform.rotation);
        foreach(Collider col in CollidersInArea)
        {
            if(col.gameObject.layer == LayerMask.NameToLayer("Scenario") || col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
            {
                ParentIsAirborn = false;
            }
        }
    }
}
