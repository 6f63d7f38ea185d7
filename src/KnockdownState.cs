/*
 * Knocks a body down and bounces it. Enter clears its motion and throws it sideways with an
 * impulse, FixedExecute watches for ground contact, and Execute adds a new hop each time ground is
 * found until IntendedBounces is used up. Timing runs on a separate clock in Execute: input stays
 * locked and leaving is refused until ExpectedTimeInState seconds have passed, whatever the
 * bounces are doing.
 */
using UnityEngine;

class KnockdownState : IState
{
    private float ExpectedTimeInState;
    private float CurrentTimeInState;

    private Animator ParentAnimator;
    private AnimationClip StateClip;
    private Rigidbody ParentBody;
    private Transform ParentTransform;
    private Collider ParentCollider;

    //Bounce Flags
    private int IntendedBounces;
    private int BounceTimes;
    private bool ArcRight;
    private float KnockBackForce;
    private bool CurrentlyGrounded;
    /// <summary>
    /// Seconds since the last hop. Ground checks wait until this reaches GroundedWindowSkip (0.3
    /// s), so the body isn't counted as grounded while still next to the floor it just left.
    /// </summary>
    private float CurrentGroundedWindowTime;
    private float GroundedWindowSkip = 0.3f;

    public KnockdownState(Animator parentAnimator, AnimationClip stateClip, float expectedTime, 
        Rigidbody parentBody, Transform parentTransform, Collider parentCollider, int intendedBounces, bool arcRight, float knockBackForce)
    {
        this.ParentAnimator = parentAnimator;
        this.StateClip = stateClip;
        this.ExpectedTimeInState = expectedTime;
        this.ParentBody = parentBody;
        this.ParentTransform = parentTransform;
        this.ParentCollider = parentCollider;
        this.IntendedBounces = intendedBounces;
        this.ArcRight = arcRight;
        this.KnockBackForce = knockBackForce;
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.KnockDown;
    }

    public void Enter()
    {
        CurrentlyGrounded = false;
        // Starting the window at the skip value means the first physics step already checks for
        // ground; only later bounces wait the 0.3 s.
        CurrentGroundedWindowTime = GroundedWindowSkip;
        BounceTimes = 0;
        CurrentTimeInState = 0f;
        ParentAnimator.Play(this.StateClip.name, -1, 0f);
        ParentBody.angularVelocity = Vector3.zero;
        ParentBody.velocity = Vector3.zero;
        if (ArcRight)
        {
            ParentBody.AddForce(Vector3.right * KnockBackForce, ForceMode.Impulse);
        }
        else
        {
            ParentBody.AddForce(Vector3.left * KnockBackForce, ForceMode.Impulse);
        }
    }

    public void FixedExecute()
    {
        // Once grounded, checks stop until ApplyBounce clears the flag. With no bounces left, the
        // flag stays true and nothing more is checked.
        if(CurrentGroundedWindowTime >= GroundedWindowSkip)
        {
            if (!CurrentlyGrounded)
            {
                CurrentlyGrounded = CheckGroundCollider();
            }
        }
        else
        {
            CurrentGroundedWindowTime += Time.deltaTime;
        }
    }

    public void Execute()
    {
        // Ground is found in the physics step but acted on here, so a bounce starts on the next
        // Execute after contact. For example, with IntendedBounces 2 the body makes two hops and
        // then stays down.
        if (BounceTimes < IntendedBounces && CurrentlyGrounded)
        {
            ApplyBounce();
            BounceTimes++;
        }

        if (CurrentTimeInState < ExpectedTimeInState)
        {
            CurrentTimeInState += Time.deltaTime;
        }
    }

    private void ApplyBounce()
    {
        ParentBody.angularVelocity = Vector3.zero;
        // VelocityChange ignores mass: each bounce adds 8 units/s upward and twice KnockBackForce
        // sideways (force 3 adds 6 units/s) on top of the current speed. Enter's impulse, by
        // contrast, is divided by mass.
        ParentBody.AddForce(Vector3.up * 8, ForceMode.VelocityChange);
        if(ArcRight)
        {
            ParentBody.AddForce(Vector3.right * (KnockBackForce * 2), ForceMode.VelocityChange);
        }
        else
        {
            ParentBody.AddForce(Vector3.left * (KnockBackForce * 2), ForceMode.VelocityChange);
        }
        ResetBounceVariables();
    }

    private void ResetBounceVariables()
    {
        CurrentlyGrounded = false;
        CurrentGroundedWindowTime = 0f;
    }

    private bool CheckGroundCollider()
    {
        // Only the Scenario layer counts as ground here, unlike the airborne check, which also
        // accepts Enemies.
        Collider[] CollidersInArea = Physics.OverlapBox(ParentCollider.bounds.center, ParentCollider.bounds.extents, ParentCollider.transform.rotation);
        foreach (Collider col in CollidersInArea)
        {
            if (col.gameObject.layer == LayerMask.NameToLayer("Scenario"))
            {
                return true;
            }
        }
        return false;
    }

    public void Exit()
    {
        ParentAnimator.StopPlayback();
    }

    public bool ReadyToEjectCartridge()
    {
        return CurrentTimeInState >= ExpectedTimeInState;
    }

    public bool CurrentlyInputLocked()
    {
        return CurrentTimeInState < ExpectedTimeInState;
    }
}
