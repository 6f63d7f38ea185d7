/*
 * Keeps an enemy passive until TriggerNPC is called: before that it idles, ignores triggers and
 * physics updates, and turns around only once. After that, the inherited enemy behaviour runs.
 */
using static Helper;
using UnityEngine;

public class EnemyNPC : Enemy
{
    public bool isAggro;
    private int rotatedOnce;

    protected override void Awake()
    {
        isAggro = false;
        base.Awake();
        LookingRight = true;
        // Replaces the intro or search state that Enemy.Awake chose.
        StateMachineComponent.ChangeState(IdleState);
    }

    protected override void Update()
    {
        if (isAggro)
        {
            base.Update();
        }
        else
        {
            // rotatedOnce limits this to a single spin while the enemy is passive.
            if (LookingRight && rotatedOnce <= 0)
            {
                rotatedOnce++;
                Helper.SpinObject(transform);
            }
        }
    }

    protected override void OnTriggerEnter(Collider col)
    {
        if (isAggro)
        {
            base.OnTriggerEnter(col);
        }
    }

    protected override void FixedUpdate()
    {
        if (isAggro)
        {
            base.FixedUpdate();
        }
    }

    public void TriggerNPC()
    {
        isAggro = true;
        // The Enemy tag and the enabled health UI child make it count and show as a regular enemy.
        gameObject.tag = "Enemy";
        transform.Find("EnemyHealthUI").gameObject.SetActive(true);
        if (IntroAnimationState != null)
        {
            StateMachineComponent.ChangeState(IntroAnimationState);
        }
    }
}
