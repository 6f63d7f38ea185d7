/*
 * Shared enemy AI logic, driven once per call to FixedAIExecute: it searches a sphere for the
 * first collider carrying TargetTag, then wanders, chases or attacks depending on distance.
 * Subclasses override IdleAI, AggroAI and AttackAI. The copy constructors take ranges, tag, speeds
 * and owner from an existing AI, so another behaviour can take over. All movement goes through the
 * owner's Rigidbody.MovePosition: each step adds direction times Time.deltaTime times SpeedX or
 * SpeedZ to the position and keeps the owner's current height.
 */
using UnityEngine;
using static Helper;

public class AIState:MonoBehaviour
{
    [SerializeField]
    protected float StopRange;
    [SerializeField]
    protected float SearchRange;


    internal string TargetTag;
    internal float SpeedX;
    internal float SpeedZ;
    /// <summary>
    /// Set from AttackAI's result while the target is in range and cleared while chasing; idle
    /// calls leave it unchanged.
    /// </summary>
    internal bool ReadyToLeave = false;
    /// <summary>
    /// Patrol heading used by IdleAI, flipped between forward and back when terrain is close ahead.
    /// </summary>
    internal Vector3 WalkingDirection;
    internal GameObject OwnerGameObject;
    internal Rigidbody OwnerRigidbody;

    /// <summary>
    /// The move methods need a Rigidbody on the owner, since OwnerRigidbody is read from it here
    /// and used by every MovePosition call.
    /// </summary>
    public AIState(string targetTag, float speedX, float speedZ, GameObject ownerGameObject)
    {
        this.TargetTag = targetTag;
        this.SpeedX = speedX;
        this.SpeedZ = speedZ;
        this.WalkingDirection = Vector3.forward;
        this.OwnerGameObject = ownerGameObject;
        this.OwnerRigidbody = ownerGameObject.GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Copies the other AI's settings and reads the Rigidbody from that AI's owner; this one and
    /// the RangeAI version start patrolling forward.
    /// </summary>
    public AIState(BasicAI ai)
    {
        this.StopRange = ai.StopRange;
        this.SearchRange = ai.SearchRange;
        this.TargetTag = ai.TargetTag;
        this.SpeedX = ai.SpeedX;
        this.SpeedZ = ai.SpeedZ;
        this.WalkingDirection = Vector3.forward;
        this.OwnerGameObject = ai.OwnerGameObject;
        this.OwnerRigidbody = OwnerGameObject.GetComponent<Rigidbody>();
    }

    public AIState(RangeAI ai)
    {
        this.StopRange = ai.StopRange;
        this.SearchRange = ai.SearchRange;
        this.TargetTag = ai.TargetTag;
        this.SpeedX = ai.SpeedX;
        this.SpeedZ = ai.SpeedZ;
        this.WalkingDirection = Vector3.forward;
        this.OwnerGameObject = ai.OwnerGameObject;
        this.OwnerRigidbody = OwnerGameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Unlike the BasicAI and RangeAI versions, the Boss1AI and SpeedsterAI versions start with a
    /// left heading.
    /// </summary>
    public AIState(Boss1AI ai)
    {
        this.StopRange = ai.StopRange;
        this.SearchRange = ai.SearchRange;
        this.TargetTag = ai.TargetTag;
        this.SpeedX = ai.SpeedX;
        this.SpeedZ = ai.SpeedZ;
        this.WalkingDirection = Vector3.left;
        this.OwnerGameObject = ai.OwnerGameObject;
        this.OwnerRigidbody = OwnerGameObject.GetComponent<Rigidbody>();
    }

    public AIState(SpeedsterAI ai)
    {
        this.StopRange = ai.StopRange;
        this.SearchRange = ai.SearchRange;
        this.TargetTag = ai.TargetTag;
        this.SpeedX = ai.SpeedX;
        this.SpeedZ = ai.SpeedZ;
        this.WalkingDirection = Vector3.left;
        this.OwnerGameObject = ai.OwnerGameObject;
        this.OwnerRigidbody = OwnerGameObject.GetComponent<Rigidbody>();
    }

    public virtual bool FixedAIExecute()
    {
        // The first collider tagged TargetTag is used and the loop breaks there, so any later
        // matches are ignored.
        Collider[] hitColliders = Physics.OverlapSphere(OwnerGameObject.transform.position, SearchRange);

        Vector3 direction = new Vector3();
        Vector3 distanceToPlayer = new Vector3();
        Vector3 playerPosition = new Vector3();
        bool foundPlayer = false;
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag(TargetTag))
            {
                // The target is measured at the owner's height, so distance and direction are
                // horizontal only; owner at (0,1,0) and target at (3,5,4) give (3,0,4), magnitude
                // 5.
                distanceToPlayer = new Vector3(hitCollider.transform.position.x, OwnerGameObject.transform.position.y,
                    hitCollider.transform.position.z) - (OwnerGameObject.transform.position);
                direction = (distanceToPlayer / distanceToPlayer.magnitude).normalized;
                playerPosition = hitCollider.transform.position;
                foundPlayer = true;
                break;
            }
            foundPlayer = false;
        }

        // With StopRange 2, a target 5 away is chased, one 1.5 away is attacked, and with no
        // target in SearchRange the owner wanders.
        if (foundPlayer && distanceToPlayer.magnitude > StopRange)
        {
            AggroAI(direction);
            ReadyToLeave = false;
        }
        else if (foundPlayer && distanceToPlayer.magnitude <= StopRange)
        {
            ReadyToLeave = AttackAI(playerPosition);
        }
        else
        {
            IdleAI();
        }

        //Returns true when the attack task is complete.
        return ReadyToLeave;
    }

    protected virtual void IdleAI()
    {
        RaycastHit hit = new RaycastHit();
        // Probes 5 units ahead; only a hit tagged Terrain at 1.5 or closer reverses the heading,
        // so farther walls are ignored until the owner nears them.
        Physics.Raycast(OwnerGameObject.transform.position, WalkingDirection, out hit, 5);
        if(hit.transform != null && (hit.transform).tag == "Terrain")
        {
            if(hit.distance <= 1.5f)
            {
                if (WalkingDirection == Vector3.forward)
                {
                    WalkingDirection = Vector3.back;
                }
                else
                {
                    WalkingDirection = Vector3.forward;
                }
            }
            
        }
        // With SpeedZ 2 and a deltaTime of 0.02, a forward heading moves the owner 0.04 units
        // along z in this call.
        float wanderDirectionX = OwnerGameObject.transform.position.x + WalkingDirection.x * Time.deltaTime * SpeedX;
        float wanderDirectionZ = OwnerGameObject.transform.position.z + WalkingDirection.z * Time.deltaTime * SpeedZ;
        OwnerRigidbody.MovePosition(new Vector3(wanderDirectionX, OwnerGameObject.transform.position.y, wanderDirectionZ));
    }

    protected virtual void AggroAI(Vector3 direction)
    {
        // Each axis uses its own speed, so the chase path bends when SpeedX and SpeedZ differ.
        float attackDirectionX = OwnerGameObject.transform.position.x + direction.x * Time.deltaTime * SpeedX;
        float attackDirectionZ = OwnerGameObject.transform.position.z + direction.z * Time.deltaTime * SpeedZ;

        // Look for whether if we need to spin around the character to face the opposite direction.
        if ((direction.x > 0 && OwnerGameObject.transform.eulerAngles.y != 180) || (direction.x < 0 && OwnerGameObject.transform.eulerAngles.y == 180))
        {
            SpinObject(OwnerGameObject.transform);
        }

        OwnerRigidbody.MovePosition(new Vector3(attackDirectionX, OwnerGameObject.transform.position.y, attackDirectionZ));
    }

    /// <summary>
    /// The base attack finishes at once, so FixedAIExecute returns true as soon as a target is
    /// within StopRange; overrides can return false to keep the attack going across calls.
    /// </summary>
    protected virtual bool AttackAI(Vector3 Target)
    {
        return true;
    }

    #region General Logic
    /// <summary>
    /// Faces the target on x, then closes the z gap one step per call, returning true only once the
    /// z difference is strictly within 0.5; with the target at z 3 and the owner at z 1, it steps
    /// forward and returns false.
    /// </summary>
    protected bool AlignWithPlayer(Vector3 Target)
    {
        Vector3 MonsterPosition = OwnerGameObject.transform.position;

        if ((Target.x > MonsterPosition.x && OwnerGameObject.transform.eulerAngles.y != 180) ||
                    (Target.x < MonsterPosition.x && OwnerGameObject.transform.eulerAngles.y == 180))
        {
            SpinObject(OwnerGameObject.transform);
        }

        if (-0.5 < Target.z - MonsterPosition.z && Target.z - MonsterPosition.z < 0.5)    //Z is basically '0'.
        {
            return true;
        }
        else
        {
            Vector3 MoveToPlayerZ = (Target.z > MonsterPosition.z) ? Vector3.forward : Vector3.back;
            float attackDirectionZ = OwnerGameObject.transform.position.z + MoveToPlayerZ.z * Time.deltaTime * SpeedZ;
            OwnerRigidbody.MovePosition(new Vector3(OwnerGameObject.transform.position.x,
                                                    OwnerGameObject.transform.position.y,
                                                    attackDirectionZ));

            return false;
        }
    }

    /// <summary>
    /// Uses the passed owner, rigidbody and speeds rather than the fields, moves one step along
    /// direction, then adds an upward impulse of 3.
    /// </summary>
    protected void MoveBackFromPlayer(GameObject OwnerGameObject, Vector3 direction, Rigidbody rigidbody, float SpeedX, float SpeedZ, bool LookingRight)
    {
        float attackDirectionX = OwnerGameObject.transform.position.x + direction.x * Time.deltaTime * SpeedX;
        float attackDirectionZ = OwnerGameObject.transform.position.z + direction.z * Time.deltaTime * SpeedZ;

        rigidbody.MovePosition(new Vector3(attackDirectionX, OwnerGameObject.transform.position.y, attackDirectionZ));
        rigidbody.AddForce(Vector3.up * 3, ForceMode.Impulse);
    }
    #endregion
}
