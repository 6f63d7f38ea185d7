/*
 * A state that moves a GameObject across the X–Z plane through its Rigidbody and keeps a movement
 * animation playing. Callers set MovementX and MovementZ as axis values. FixedExecute turns them
 * into a position offset scaled by each axis's speed and the frame time, leaving Y unchanged. When
 * CanAnimate is set, Enter and Execute start the clip only if layer 0 is not already in it, and
 * Exit stops playback. The state can always be left and never locks input.
 */
using UnityEngine;

public class PlayerMovement : IState
{
    // Note the game object that will be controlled by the player
    private GameObject movementObject = null;

    // These are the real time vectors
    private float movementX, movementZ;

    // These are constant values
    private float movementSpeedX = 0.0f;
    private float movementSpeedZ = 0.0f;

    private static string StateName = "Movement";

    private Animator CharacterAnimator = null;

    private AnimationClip ClipAnimation = null;

    public bool CanAnimate = false;

    public PlayerMovement(GameObject pMovementObject, float pMovementSpeedX, float pMovementSpeedZ, 
        Animator pCharacterAnimator, AnimationClip pClipAnimation, bool pCanAnimate)
    {
        movementSpeedX = pMovementSpeedX;

        movementSpeedZ = pMovementSpeedZ;

        movementObject = pMovementObject;

        // Fetched once here; the object must carry a Rigidbody, since executeMovement calls
        // MovePosition on it every physics step.
        objectRigidbody = movementObject.GetComponent<Rigidbody>();

        CharacterAnimator = pCharacterAnimator;

        ClipAnimation = pClipAnimation;

        CanAnimate = pCanAnimate;
    }

    private Rigidbody objectRigidbody = null;

    public float MovementX
    {
        get { return movementX; }
        set { movementX = value; }
    }

    public float MovementZ
    {
        get { return movementZ; }
        set { movementZ = value; }
    }

    private void executeMovement()
    {
        // Example: x = 2, movementX = 1, deltaTime 0.02 and speed 5 give 2 + 0.1 = 2.1. Inside
        // FixedUpdate, Time.deltaTime returns the fixed step.
        float vectorX = movementObject.transform.position.x + (movementX * Time.deltaTime * movementSpeedX);
        float vectorZ = movementObject.transform.position.z + (movementZ * Time.deltaTime * movementSpeedZ);

        // Y is copied from the current position, so this state only moves the object horizontally.
        objectRigidbody.MovePosition(new Vector3(vectorX, movementObject.transform.position.y, vectorZ));
    }

    public void Enter()
    {
        if (CanAnimate)
        {
            // Checking the current state name keeps the clip from restarting at frame 0 on every
            // call, which would hold it on its first frame.
            if (!CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName(ClipAnimation.name))
            {
                CharacterAnimator.Play(ClipAnimation.name, -1, 0);
            }
        }
    }

    public void Execute()
    {
        if (CanAnimate)
        {
            if (!CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName(ClipAnimation.name))
            {
                CharacterAnimator.Play(ClipAnimation.name, -1, 0);
            }
        }
    }

    public void FixedExecute()
    {
        executeMovement();
    }

    public void Exit()
    {
        if (CanAnimate)
        {
            // Playback is only stopped when the movement clip is the current state on layer 0.
            if (CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName(ClipAnimation.name))
            {
                CharacterAnimator.StopPlayback();
            }
        }
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.Movement;
    }

    /// <summary>
    /// Always true, so a controlling state machine may switch away from movement at any time.
    /// </summary>
    public bool ReadyToEjectCartridge()
    {
        return true;
    }

    public bool CurrentlyInputLocked() {
        return false;
    }
}
