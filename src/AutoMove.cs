/*
 * Moves its owner in a straight line to a fixed destination while input stays locked. Enter makes
 * the Rigidbody kinematic and the Player invulnerable, FixedExecute steps the transform toward the
 * target each physics tick, and Exit clears both flags. The owner must carry both a Rigidbody and
 * a Player component.
 */
using UnityEngine;

public class AutoMove : IState
{
    private AnimationClip MoveAnimation;
    private Animator CharacterAnimator;
    private Vector3 Destination;
    private GameObject OwnerGameObject;
    private float MovementSpeed;

    /// <summary>
    /// Set once DestinationReached succeeds in FixedExecute; Enter clears it, so a reused instance
    /// starts unfinished.
    /// </summary>
    private bool ReadyToEject;

    public AutoMove(AnimationClip moveAnimation, Animator characterAnimator, Vector3 destination, GameObject ownerGameObject, float movementSpeed)
    {
        this.MoveAnimation = moveAnimation;
        this.CharacterAnimator = characterAnimator;
        this.Destination = destination;
        this.OwnerGameObject = ownerGameObject;
        this.MovementSpeed = movementSpeed;
    }

    public bool CurrentlyInputLocked()
    {
        return true;
    }

    public void Enter()
    {
        this.ReadyToEject = false;
        this.CharacterAnimator.Play(MoveAnimation.name, -1, 0f);
        OwnerGameObject.GetComponent<Rigidbody>().isKinematic = true;
        OwnerGameObject.GetComponent<Player>().CurrentlyInvulnerable = true;
    }

    public void Execute()
    {
    }

    public void Exit()
    {
        this.CharacterAnimator.StopPlayback();
        OwnerGameObject.GetComponent<Rigidbody>().isKinematic = false;
        OwnerGameObject.GetComponent<Player>().CurrentlyInvulnerable = false;
    }

    private void MoveToDestination()
    {
        // MoveTowards never overshoots: with speed 4 and a 0.02 s step the owner moves at most
        // 0.08 units. It moves in y too, so height is pulled toward Destination.y.
        OwnerGameObject.transform.position = Vector3.MoveTowards(OwnerGameObject.transform.position, Destination, MovementSpeed * Time.deltaTime);
    }

    private bool DestinationReached()
    {
        float x = OwnerGameObject.transform.position.x - Destination.x;
        float z = OwnerGameObject.transform.position.z - Destination.z;
        // Only x and z count, and arrival means strictly within one unit on each axis (a square,
        // not a circle). For example, an offset of (0.9, 0.5) counts as reached, but (1.0, 0) does
        // not.
        return x > -1 && x < 1 && z > -1 && z < 1;
    }

    public void FixedExecute()
    {
        if (!DestinationReached())
        {
            MoveToDestination();
        }
        else
        {
            this.ReadyToEject = true;
        }
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.AutoMove;
    }

    public bool ReadyToEjectCartridge()
    {
        return ReadyToEject;
    }
}
