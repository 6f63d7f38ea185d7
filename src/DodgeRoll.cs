/*
 * Rolls the body in one direction for a set time. On each physics step, FixedExecute lowers
 * DodgeDuration and, while time remains, moves the Rigidbody along the normalized (DirectionX,
 * DirectionZ) at MoveSpeed. Input is locked and leaving is refused until the duration is used up.
 */
using UnityEngine;

class DodgeRoll : IState
{
    private float DirectionX;
    private float DirectionZ;
    private Rigidbody ParentObject;
    private float DodgeDuration;
    private float MoveSpeed;

    private Animator ParentAnimator;
    private AnimationClip StateClip;

    public DodgeRoll(Animator pParentAnimator, AnimationClip pStateClip, float directionX, float directionZ, GameObject parentObject, float dodgeDuration, float moveSpeed)
    {
        this.ParentAnimator = pParentAnimator;
        this.StateClip = pStateClip;
        this.DirectionX = directionX;
        this.DirectionZ = directionZ;
        this.ParentObject = parentObject.GetComponent<Rigidbody>();
        this.DodgeDuration = dodgeDuration;
        this.MoveSpeed = moveSpeed;
    }

    public bool CurrentlyInputLocked()
    {
        return DodgeDuration > 0;
    }

    public void Enter()
    {
        this.ParentAnimator.Play(StateClip.name, -1, 0f);
    }

    public void Execute()
    {
    }
    private void MoveParentPosition()
    {
        ParentObject.MovePosition(GetFramePosition());
    }

    private Vector3 GetFramePosition()
    {
        // Normalizing keeps the speed independent of the input's size. A (0, 0) direction
        // normalizes to zero, so the roll then stands still for its duration.
        Vector3 direction = new Vector3(DirectionX, 0, DirectionZ).normalized;
        return new Vector3(ParentObject.transform.position.x + direction.x * Time.deltaTime * MoveSpeed, ParentObject.transform.position.y, ParentObject.transform.position.z + direction.z * Time.deltaTime * MoveSpeed);
    }

    public void Exit()
    {
        this.ParentAnimator.StopPlayback();
    }

    public void FixedExecute()
    {
        // The decrement comes before the move, so the final step doesn't move. For example, 0.5 s
        // with 0.02 s steps moves on about 24 steps, roughly 0.48 s of travel.
        DodgeDuration -= 1 * Time.deltaTime;
        if(DodgeDuration > 0)
            MoveParentPosition();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.DodgeRoll;
    }

    public bool ReadyToEjectCartridge()
    {
        return DodgeDuration <= 0;
    }
}
