/*
 * Builds the enemy attack loop on top of ActorCore's state machine. Update cycles between
 * searching for the tagged target, a combo-ready state where a countdown decides when to attack,
 * and a return to searching once the current state can be ejected. Physics triggers route player
 * attacks and hazards into damage, state changes and health UI updates, while collisionProcessed
 * suppresses a second hit within one physics step. Subclasses override Awake, Update, FixedUpdate
 * and OnTriggerEnter and call back into these versions.
 */
using static Helper;
using UnityEngine;


public class Enemy : ActorCore
{
    [SerializeField] protected string TargetTag = "Player";
    /// <summary>
    /// Subclasses may replace this instance; Update and the return-to-search paths always switch to
    /// whatever instance is stored here.
    /// </summary>
    protected SearchByTag searchState;

    [SerializeField]
    private GameObject aIState;

    public string enemyName;

    [SerializeField]
    protected float TimeBetweenAttacks;

    public float RemainingTimeForNextAttack;

    public bool enemyWantsToAttack;

    protected AIState EnemyAI;

    private bool HasAttackedInCombo;

    private int collisionProcessed;

    protected override void Awake()
    {
        base.Awake();
        EnemyAI = aIState.GetComponent<AIState>();
        LookingRight = false;
        searchState = new SearchByTag(AnimatorComponent,
                                      MovementAnimation,
                                      gameObject,
                                      MoveSpeedX,
                                      MoveSpeedZ,
                                      TargetTag,
                                      EnemyAI);
        // Starts in the intro state when one exists, otherwise goes straight to searching.
        if (IntroAnimationState != null)
        {
            StateMachineComponent.ChangeState(IntroAnimationState);
        }
        else
        {
            StateMachineComponent.ChangeState(searchState);
        }
        overwriteSpriteRenderColor();
    }

    private void Start()
    {

    }

    private void overwriteSpriteRenderColor()
    {
        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in sprites)
        {
            sprite.material.color = new Color(1.0f, 0.25f, 0.5f);
        }
    }

    /// <summary>
    /// Catch-all for states other than search and combo-ready. Once input is free and the state can
    /// be ejected, the enemy becomes vulnerable, its attack timer restarts and it searches again.
    /// </summary>
    private void ValidateCartridgeStatus()
    {
        if (!StateMachineComponent.CurrentlyInputLocked() &&
            StateMachineComponent.CanEjectCartridge() &&
            StateMachineComponent.GetStateName() != EnumMachineStates.SearchByTag)
        {
            CurrentlyInvulnerable = false;
            RemainingTimeForNextAttack = TimeBetweenAttacks;
            MeleeAttackState.WantsToAttack = false;
            StateMachineComponent.ChangeState(searchState);
        }
    }

    protected bool EnemyCanAct()
    {
        return !StateMachineComponent.CurrentlyInputLocked();
    }

    /// <summary>
    /// Restarts the countdown before entering the melee state, so each combo begins with a full
    /// wait.
    /// </summary>
    private void SetupAttackPattern()
    {
        RemainingTimeForNextAttack = TimeBetweenAttacks;
        StateMachineComponent.ChangeState(MeleeAttackState);
    }

    /// <summary>
    /// Counts down by frame time and returns true once the timer reaches zero, refilling it. For
    /// example, with TimeBetweenAttacks 2 at 60 frames per second, about 120 calls return false
    /// before one returns true.
    /// </summary>
    private bool EnemyShouldAttack()
    {
        if (RemainingTimeForNextAttack > 0.0f)
        {
            RemainingTimeForNextAttack = RemainingTimeForNextAttack - Time.deltaTime;
            return false;
        }
        else
        {
            RemainingTimeForNextAttack = TimeBetweenAttacks;

            return true;
        }
    }

    private void DetermineIfStillInRange()
    {
        StateMachineComponent.ChangeState(searchState);
    }

    protected virtual void Update()
    {
        if (StateMachineComponent.GetStateName() == EnumMachineStates.SearchByTag)
        {
            if (StateMachineComponent.CanEjectCartridge())
            {
                SetupAttackPattern();
            }
        }
        else if (StateMachineComponent.GetStateName() == EnumMachineStates.ComboReady)
        {
            // Allows one attack request per combo. After it, the enemy waits until the state can
            // be ejected, then searches again and clears the flag for the next combo.
            if (EnemyShouldAttack() && !HasAttackedInCombo)
            {
                MeleeAttackState.WantsToAttack = true;
                HasAttackedInCombo = true;
            }
            else if (HasAttackedInCombo && StateMachineComponent.CanEjectCartridge())
            {
                DetermineIfStillInRange();
                HasAttackedInCombo = false;
            }
        }
        else
        {
            ValidateCartridgeStatus();
        }
        StateMachineComponent.ExecuteState();
         
    }

    protected virtual void FixedUpdate()
    {
        // Facing is read from the y rotation: exactly 180 degrees means looking right.
        LookingRight = gameObject.transform.eulerAngles.y == 180f;
        // Trigger events come after FixedUpdate, so the flag only spans one physics step.
        collisionProcessed = 0;
        StateMachineComponent.FixedExecuteState();
    }

    private void CollidedWithPlayerPunch(Collider col)
    {
        float CollisionOriginXPos = col.gameObject.transform.position.x;

        Attack CollidedAttackComponent = col.gameObject.GetComponent<Attack>();

        // Invulnerability blocks every attack type except Loadout.
        if (CollidedAttackComponent != null && (!CurrentlyInvulnerable || 
            CollidedAttackComponent.AttackType == AttackType.Loadout))
        {
            //null reference safe check, since more attacks may happen
            //after the player air hit some of the colliders of this enemy and some of them are being deactivating...
            DamageControl(CollidedAttackComponent);            
            // Uses the attacker's x position as the hit direction.
            DetermineCharacterState(CollidedAttackComponent, CollisionOriginXPos);

            // Marks the hit so OnTriggerEnter ignores the next trigger event of this physics step.
            collisionProcessed = 1;
            // Credits the hit to the attacking player's combo; light attacks also shorten that
            // player's cooldowns.
            Player MyPlayer = col.gameObject.GetComponentInParent<Player>();
            if (MyPlayer != null)
            {
                MyPlayer.MeleeAttackState.ComboCollidedWithTarget = true;
                if (CollidedAttackComponent.AttackType == AttackType.Light)
                {
                    MyPlayer.ReducePlayerCooldowns();
                }
            }
            UpdateHealthUI();
        }
    }

    internal override void PlayDead(float HitDirection)
    {
        base.PlayDead(HitDirection);
        // Removes the health UI's parent object along with it.
        Destroy(HealthUI.transform.parent.gameObject);
    }

    private void CollidedWithScenarioHazzard(Collider col)
    {
        ProyectileScript ScenarioShot = col.gameObject.GetComponentInParent<ProyectileScript>();

        // Only projectiles already flagged HasBeenHit hurt the enemy. Unlike player attacks, this
        // path ignores invulnerability and credits no player.
        if (ScenarioShot.HasBeenHit)
        {
            float CollisionOriginXPos = col.gameObject.transform.position.x;

            Attack CollidedAttackComponent = col.gameObject.GetComponent<Attack>();

            if (CollidedAttackComponent != null)
            {
                DamageControl(CollidedAttackComponent);
                DetermineCharacterState(CollidedAttackComponent, CollisionOriginXPos);

                collisionProcessed = 1;
                UpdateHealthUI();
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        // Alternates: a processed hit makes the next trigger event of the same physics step be
        // skipped and only resets the flag, so colliders entering together don't count twice.
        if (collisionProcessed == 0)
        {
            if (col.gameObject.layer == LayerMask.NameToLayer("PlayerAttackColliders") && !IsDead)
            {
                CollidedWithPlayerPunch(col);
            }
            else if (col.gameObject.layer == LayerMask.NameToLayer("ScenarioHazzard") && !IsDead)
            {
                CollidedWithScenarioHazzard(col);
            }
            else if (!IsDead && col.gameObject.layer == LayerMask.NameToLayer("UniversalHazzard"))
            {
                CollidedWithPlayerPunch(col);
            }
        }
        else
        {
            collisionProcessed = 0;
        }
    }

    /// <summary>
    /// Returns whether a taunt state existed and was started.
    /// </summary>
    internal bool TauntPlayer()
    {
        if (TauntAnimationState != null)
        {
            StateMachineComponent.ChangeState(TauntAnimationState);
            return true;
        }
        return false;
    }
}
