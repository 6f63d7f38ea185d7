/*
 * Runs a two-phase boss enrage. Enter starts the idle clip; Execute counts IdleTimeDuration down
 * each frame and, when it runs out, switches to the attack clip. In the attack phase the owner
 * moves toward Destination while MaxAttackDuration counts down. The state reports ready to leave
 * once that count reaches zero.
 */
using UnityEngine;

class BossEnrageState : IState
{
    private Animator CharacterAnimator;
    private AnimationClip CharacterEnrageIdleAnimation;
    private AnimationClip CharacterEnrageAttackAnimation;
    private GameObject OwnerGameObject;
    private Vector3 Destination;
    private float MaxAttackDuration;
    private float IdleTimeDuration;
    private float MovementSpeed;

    /// <summary>
    /// These flags and both durations are lowered or set in place and never reset by Enter. A
    /// second Enter on the same instance plays the idle clip but stays in the attack phase and
    /// already reports ready to leave.
    /// </summary>
    private bool DonePlayingIdle;
    private bool DonePlayingAttack;

    public BossEnrageState(Vector3 pDestination, Animator pCharacterAnimator, AnimationClip pCharacterEnrageIdleAnimation, float pIdleTimeDuration, 
        AnimationClip pCharacterEnrageAttackAnimation, float pMaxAttackDuration, GameObject pOwnerGameObject, float pMovementSpeed)
    {
        this.Destination = pDestination;
        this.CharacterAnimator = pCharacterAnimator;
        this.CharacterEnrageIdleAnimation = pCharacterEnrageIdleAnimation;
        this.CharacterEnrageAttackAnimation = pCharacterEnrageAttackAnimation;
        this.OwnerGameObject = pOwnerGameObject;
        this.MaxAttackDuration = pMaxAttackDuration;
        this.IdleTimeDuration = pIdleTimeDuration;
        this.MovementSpeed = pMovementSpeed;
    }

    public void Enter()
    {
        this.CharacterAnimator.Play(this.CharacterEnrageIdleAnimation.name, -1, 0f);
    }

    private void MoveToDestination()
    {
        OwnerGameObject.transform.position = Vector3.MoveTowards(OwnerGameObject.transform.position, Destination, MovementSpeed * Time.deltaTime);
    }

    public void Execute()
    {
        if (DonePlayingIdle)
        {
            // Counts down in seconds, e.g. 3 s at 60 frames per second lasts about 180 Execute
            // calls. Movement stops early only if the destination is reached first.
            MaxAttackDuration -= 1 * Time.deltaTime;
            if (!DestinationReached())
            {
                MoveToDestination();
            }
            if (MaxAttackDuration <= 0)
            {
                DonePlayingAttack = true;
            }
        }
        else
        {
            TreatIdleState();
        }
    }

    private void TreatIdleState()
    {
        IdleTimeDuration -= 1 * Time.deltaTime;
        if (IdleTimeDuration <= 0)
        {
            this.DonePlayingIdle = true;
            this.CharacterAnimator.StopPlayback();
            this.CharacterAnimator.Play(this.CharacterEnrageAttackAnimation.name, -1, 0f);
        }
    }

    private bool DestinationReached()
    {
        // Exact equality works because MoveTowards lands exactly on the target once the remaining
        // distance fits in one step. The y axis is ignored in this test.
        return OwnerGameObject.transform.position.x == Destination.x && OwnerGameObject.transform.position.z == Destination.z;
    }

    public void Exit()
    {
        this.CharacterAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
    }

    public bool ReadyToEjectCartridge()
    {
        return DonePlayingAttack;
    }

    public bool CurrentlyInputLocked()
    {
        return ReadyToEjectCartridge();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.BossEnrage;
    }
}
