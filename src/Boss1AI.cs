/*
 * Boss AI that, on each physics step, scans a sphere of SearchRange for the first collider tagged
 * TargetTag. While that target is farther than StopRange the boss moves toward it through AggroAI.
 * Within range it calls AttackAI, which aligns with the target. With no target it does nothing.
 * The returned ReadyToLeave is false while chasing and otherwise comes from the alignment result.
 */
using UnityEngine;

public class Boss1AI : AIState
{
    GameObject[] players;
    Enemy enemy;

    public Boss1AI(string targetTag, float speedX, float speedZ, bool lookingRight, GameObject ownerGameObject) : base(targetTag, speedX, speedZ, ownerGameObject)
    {
        enemy = ownerGameObject.GetComponent<Enemy>();
    }

    public Boss1AI(Boss1AI ai) : base(ai)
    {
        // Only the copy constructor fills players; both constructors cache the owner's Enemy.
        players = GameObject.FindGameObjectsWithTag("Player");
        enemy = ai.OwnerGameObject.GetComponent<Enemy>();
    }


    public override bool FixedAIExecute()
    {
        // search for player
        Collider[] hitColliders = Physics.OverlapSphere(this.OwnerGameObject.transform.position, this.SearchRange);

        Vector3 directionVector = new Vector3();
        Vector3 originDirection = new Vector3();

        Vector3 TargetVector = new Vector3();

        bool foundPlayer = false;

        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag(this.TargetTag))
            {
                // The target's y is replaced with the boss's own, so height differences do not
                // count toward distance or direction.
                originDirection = new Vector3(hitCollider.transform.position.x, this.OwnerGameObject.transform.position.y, hitCollider.transform.position.z) - this.OwnerGameObject.transform.position;

                directionVector = (originDirection / originDirection.magnitude).normalized;

                TargetVector = hitCollider.transform.position;

                foundPlayer = true;

                // Stops at the first matching collider, in the order OverlapSphere returns them.
                break;
            }

            // Reached only for non-matching colliders, so it never undoes a match.
            foundPlayer = false;
        }

        // move towards player
        if (foundPlayer && originDirection.magnitude > this.StopRange)
        {
            AggroAI(directionVector);
            this.ReadyToLeave = false;
        }

        // attack player if close
        else if (foundPlayer && originDirection.magnitude <= this.StopRange)
        {
            // The boss may leave only when AttackAI reports success.
            this.ReadyToLeave = AttackAI(TargetVector);
        }

        else
        {
            // IdleAI is empty, so ReadyToLeave keeps whatever value it had before.
            IdleAI();
        }

        return ReadyToLeave;
    }

    protected override void IdleAI() { }

    protected override bool AttackAI(Vector3 Target)
    {
        return AlignWithPlayer(Target);
    }
}
