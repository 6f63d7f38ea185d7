using UnityEngine;

public class SpeedsterAI : AIState
{
    public SpeedsterAI(string targetTag, float speedX, float speedZ, bool lookingRight, GameObject ownerGameObject) : base(targetTag, speedX, speedZ, ownerGameObject)
    {
        EnemyScript = this.OwnerGameObject.GetComponent<Enemy>();
    }

    public SpeedsterAI(SpeedsterAI ai) : base(ai)
    {
        EnemyScript = OwnerGameObject.GetComponent<Enemy>(); 
    }

    private int CurrentTaunts = 0;
    private int MaxTaunts = 3;
    private System.Random rnd = new System.Random();
    private Enemy EnemyScript;

    /// <summary>
    /// rnd.Next(1, 1000) yields 1 to 999, so about 20 in 999 calls (around 2%) try a taunt. The
    /// check allows taunts while the count is 0 to 2, three in all. TauntPlayer runs only if both
    /// earlier checks pass. A taunt raises both speeds by 1 and skips movement that call.
    /// </summary>
    protected override void AggroAI(Vector3 direction)
    {
      if (CurrentTaunts < MaxTaunts && rnd.Next(1, 1000) <= 20 && EnemyScript.TauntPlayer())
        {
            SpeedX++;
            SpeedZ++;
            CurrentTaunts++;
        }
      else
        {
            base.AggroAI(direction);
        }
    }
}
