/*
 * Enemy AI that keeps AIState's default behaviour except for its attack phase, which returns
 * AlignWithPlayer's result.
 */
using UnityEngine;

public class RangeAI : AIState
{
    public RangeAI(string targetTag, float speedX, float speedZ, bool lookingRight, GameObject ownerGameObject) : base(targetTag, speedX, speedZ, ownerGameObject)
    {
    }

    public RangeAI(RangeAI ai) : base(ai)
    {
    }

    protected override bool AttackAI(Vector3 Target)
    {
        return AlignWithPlayer(Target);
    }
}
