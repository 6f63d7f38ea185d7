/*
 * Drives a two-phase melee boss: Awake wraps the first configured attack in a combo state, and
 * each physics step checks whether health has dropped below half so the boss can swap to the
 * second attack and leap away once. Each hit then costs exactly one health point, whatever the
 * attack.
 */
using static Helper;
using UnityEngine;

public class Boss_1 : Enemy
{
    private Attack[] CurrentAttack;

    private int CurrentPhase;

    protected override void Awake()
    {
        base.Awake();
        CurrentPhase = 1;

        if (AttackArray != null && AttackArray.Length > 0)
        {
            CurrentAttack = new Attack[1];
            CurrentAttack[0] = AttackArray[0];

            MeleeAttackState = new ComboState(CurrentAttack,
                                              AnimatorComponent,
                                              IdleAnimation,
                                              ComboWindow,
                                              AttackComponent);
        }
    }

    protected override void FixedUpdate()
    {
        LookingRight = gameObject.transform.eulerAngles.y == 180f;

        // Phase 2 triggers once. For example, with MaxHealth 20, a Health of 9 is below 10, and
        // setting CurrentPhase to 2 stops the check from passing again.
        if (Health < (MaxHealth * 0.5) && AttackArray.Length > 1 && CurrentPhase == 1)
        {
            CurrentAttack[0] = AttackArray[1];
            MeleeAttackState = new ComboState(CurrentAttack,
                                              AnimatorComponent,
                                              IdleAnimation,
                                              ComboWindow,
                                              AttackComponent);
            // The impulse points up and away from the facing side, so a boss facing right leaps up
            // and to the left.
            Vector3 JumpDirection = LookingRight ? (Vector3.up + Vector3.left).normalized : (Vector3.up + Vector3.right).normalized;
            gameObject.GetComponent<Rigidbody>().AddForce(JumpDirection * JumpVelocity, ForceMode.Impulse);
            CurrentPhase = 2;
        }

        base.FixedUpdate();
    }

    /// <summary>
    /// The empty override means calls to DetermineDamageState on this boss do nothing.
    /// </summary>
    protected override void DetermineDamageState(Attack CollidedWithAttack, float HitDirection)
    {
    }

    internal override void DamageControl(Attack CollidedWithAttack)
    {
        Health = Health - 1;
        DamageDisplayController.CreateDamageText("!!!", transform, Color.red);
    }

}
