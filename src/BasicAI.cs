/*
 * A chasing AI that sometimes has its Enemy taunt instead of stepping toward the target. It counts
 * taunts per instance up to MaxTaunts, and chases normally on every other call.
 */
using System;
using UnityEngine;

public class BasicAI : AIState
{
    System.Random rnd = new System.Random();
    /// <summary>
    /// Only successful taunts are counted; a TauntPlayer call that returns false falls through to a
    /// normal chase step.
    /// </summary>
    int CurrentTaunts = 0;
    int MaxTaunts = 3;
    Enemy EnemyScript;

    public BasicAI(string targetTag, float speedX, float speedZ, bool lookingRight, GameObject ownerGameObject):base(targetTag,speedX,speedZ,ownerGameObject)
    {
        EnemyScript = OwnerGameObject.GetComponent<Enemy>();
    }

    public BasicAI(BasicAI ai):base(ai)
    {
        EnemyScript = OwnerGameObject.GetComponent<Enemy>();
    }

    protected override void AggroAI(Vector3 direction)
    {
        // Taunt up to 3 times, with a ~2% chance on each call; otherwise keep chasing
        if(CurrentTaunts < MaxTaunts && rnd.Next(1, 1000) <= 20 && EnemyScript.TauntPlayer())
        {
            CurrentTaunts += 1;
        }
        else
        {
            base.AggroAI(direction);
        }
       
    }
}
