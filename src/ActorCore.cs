/*
 * Abstract base for fighting actors. Awake builds reusable state objects from the serialized clips
 * and the attack list. The other methods handle damage, healing, death, jumping and falling, and
 * every state change goes through the one StateMachine. A hit takes two calls: DamageControl
 * subtracts health and shows the number, then DetermineCharacterState either kills the actor or
 * picks a hurt state through DetermineDamageState. DamageControl does not refresh the health bar,
 * while RecoverHealth does. Awake must run before any other member, because it fetches the
 * components and creates the states.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Managers;

public abstract class ActorCore : MonoBehaviour
{
    /// <summary>
    /// These states are built once in Awake and reused on every switch, so any per-hit settings
    /// such as stagger time must be set on the shared object.
    /// </summary>
    internal TakeDamage DamageState;
    internal DeathHandler DeathState;
    internal PlayerIdle IdleState;
    internal ComboState MeleeAttackState;
    /// <summary>
    /// Stays null when AttackArray holds no Air attacks, so check it before use.
    /// </summary>
    internal ComboState AirAttackState;
    /// <summary>
    /// Null when IntroAnimation is not assigned; the same holds for TauntAnimationState and
    /// TauntAnimation.
    /// </summary>
    internal IntroState IntroAnimationState;
    internal TauntState TauntAnimationState;

    [SerializeField]
    internal AnimationClip IdleAnimation;
    [SerializeField]
    AnimationClip DeathAnimation;
    [SerializeField]
    AnimationClip DamageAnimation;
    [SerializeField]
    internal AnimationClip KnockdownAnimation;
    [SerializeField]
    internal AnimationClip MovementAnimation;
    [SerializeField]
    internal AnimationClip JumpAnimation;
    [SerializeField]
    AnimationClip IntroAnimation;
    [SerializeField]
    AnimationClip TauntAnimation;

    [SerializeField]
    public Attack[] AttackArray;

    /// <summary>
    /// Set to MaxHealth in Awake. DamageControl can push it below zero; only RecoverHealth caps it
    /// at MaxHealth.
    /// </summary>
    internal float Health;

    [SerializeField]
    internal float MaxHealth;
    [SerializeField]
    internal float MoveSpeedX;
    [SerializeField]
    internal float MoveSpeedZ;
    [SerializeField]
    internal float JumpVelocity;

    [SerializeField]
    internal float FallMultiplier;
    [SerializeField]
    internal float ComboWindow;

    [SerializeField]
    internal bool LookingRight;
    internal bool IsDead = false;

    /// <summary>
    /// Jump sets this to true.
    /// </summary>
    internal bool PlayerIsAirborn;
    internal float AirbornCheckFrame;
    /// <summary>
    /// Set to true when a knockdown starts; nothing in this class clears it.
    /// </summary>
    internal bool CurrentlyInvulnerable;

    internal Animator AnimatorComponent;
    internal Rigidbody RigidBodyComponent;
    [SerializeField]
    internal GameObject AttackComponent;
    [SerializeField]
    internal Image HealthUI;
    internal StateMachine StateMachineComponent;

    protected virtual void Awake()
    {
        AnimatorComponent = gameObject.GetComponent<Animator>();
        RigidBodyComponent = gameObject.GetComponent<Rigidbody>();
        StateMachineComponent = new StateMachine();

        Health = MaxHealth;

        IsDead = false;

        IdleState = new PlayerIdle(AnimatorComponent, IdleAnimation);

        // The melee combo is built even when no Melee attacks are found, in which case it gets an
        // empty array.
        MeleeAttackState = new ComboState(AttackArray.Where(s=>s.AttackType == Helper.AttackType.Melee).ToArray(), AnimatorComponent, IdleAnimation, ComboWindow, AttackComponent);

        MeleeAttackState.ComboType = Helper.AttackType.Melee;

        var airCombo = AttackArray.Where(s => s.AttackType == Helper.AttackType.Air).ToArray();

        // The air combo exists only when at least one Air attack is present.
        if (airCombo.Length > 0)
        {
            AirAttackState = new ComboState(airCombo, AnimatorComponent, IdleAnimation, ComboWindow, AttackComponent);
            AirAttackState.ComboType = Helper.AttackType.Air;
        }

        DeathState = new DeathHandler(AnimatorComponent, DeathAnimation); 

        DamageState = new TakeDamage(AnimatorComponent, DamageAnimation);

        if (IntroAnimation != null)
            IntroAnimationState = new IntroState(AnimatorComponent, IntroAnimation);

        if (TauntAnimation != null)
            TauntAnimationState = new TauntState(AnimatorComponent, TauntAnimation);
    }

    internal virtual void DamageControl(Attack CollidedWithAttack)
    {
        // Only changes health and shows the number; the caller must follow with
        // DetermineCharacterState and UpdateHealthUI.
        int localDamageValue = DamageCalculation.CalculateDamageDelt(CollidedWithAttack);
        Health -= localDamageValue;
        DamageDisplayController.CreateDamageText(localDamageValue.ToString(), transform, Color.yellow, false);
    }

    internal virtual void RecoverHealth()
    {
        // The heal is a fixed 30, and the shown text is always "30" even after capping. For
        // example, with health 90 of 100 the actor gains only 10.
        int localHealthValue = 30;
        Health += localHealthValue;
        if (Health > MaxHealth)
            Health = MaxHealth;


        DamageDisplayController.CreateDamageText(localHealthValue.ToString(), transform, Color.green, false);

        UpdateHealthUI();
    }

    internal void UpdateHealthUI()
    {
        // The *100/100 cancels out, leaving the plain health fraction: 45 of 90 fills 0.5.
        HealthUI.fillAmount = (Health / MaxHealth) * 100 / 100;
    }

    internal void DetermineCharacterState(Attack CollidedWithAttack, float HitDirection)
    {
        // Exactly zero health counts as dead.
        if (Health <= 0)
        {
            IsDead = true;
            PlayDead(HitDirection);
        }
        else
        {
            DetermineDamageState(CollidedWithAttack, HitDirection);
        }
    }

    protected virtual void DetermineDamageState(Attack CollidedWithAttack, float HitDirection)
    {
        // Actors with no knockdown clip always stagger, whatever the attack.
        if (KnockdownAnimation != null)
        {
            // A knockdown happens when the attack applies one or when the actor is airborne.
            if (CollidedWithAttack.AppliesKnockdown || PlayerIsAirborn)
            {
                // Becomes true when the actor stands to the right of the hit x. For example, actor
                // x 5 and hit x 3 give true.
                bool favorLeft = gameObject.transform.position.x > HitDirection;

                StateMachineComponent.ChangeState(new KnockdownState(AnimatorComponent, KnockdownAnimation, 1f, GetComponent<Rigidbody>(), gameObject.transform, gameObject.GetComponent<Collider>(), 2, favorLeft, 2f));
                CurrentlyInvulnerable = true;
            }
            else
            {
                // The stagger length comes from the attack's stun duration and is set before
                // switching to the shared DamageState.
                DamageState.SetStaggerTime(CollidedWithAttack.TargetStunDuration);
                StateMachineComponent.ChangeState(DamageState);
            }

        }
        else
        {
            DamageState.SetStaggerTime(CollidedWithAttack.TargetStunDuration);
            StateMachineComponent.ChangeState(DamageState);
        }
    }

    internal virtual void PlayDead(float HitDirection)
    {
        // When true, the body is thrown toward +x, away from the hit position. The upward
        // VelocityChange of 8 ignores mass, while the sideways Impulse of 10 is divided by mass.
        bool favorLeft = gameObject.transform.position.x > HitDirection;
        Rigidbody body = gameObject.GetComponent<Rigidbody>();
        if (favorLeft)
        {
            body.AddForce(Vector3.up * 8f, ForceMode.VelocityChange);
            body.AddForce(Vector3.right * 10f, ForceMode.Impulse);
        }
        else
        {
            body.AddForce(Vector3.up * 8f, ForceMode.VelocityChange);
            body.AddForce(Vector3.left * 10f, ForceMode.Impulse);
        }

        StateMachineComponent.ChangeState(DeathState);
    }

    internal bool IsPlayerStateLocked()
    {
        return StateMachineComponent.CurrentlyInputLocked();
    }

    internal void Jump()
    {

        // Clearing velocity first makes each jump start from rest, so an earlier fall or rise does
        // not change its height.
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpVelocity, ForceMode.Impulse);

        PlayerIsAirborn = true;
        AirbornCheckFrame = 5;
        AnimatorComponent.Play(JumpAnimation.name);
    }

    /// <summary>
    /// Applies a downward force at the end of a jump that will speed up the end of one being airborn, so you don't feel like you're on the
    /// moon.
    /// </summary>
    internal void ApplyFallMultiplier()
    {
        //falling
        if (RigidBodyComponent.velocity.y < 0)
        {
            // Physics.gravity.y is negative, so this adds extra downward speed while falling. A
            // FallMultiplier of 2 doubles the fall acceleration, and 1 adds nothing. It is scaled
            // by deltaTime, so call it every frame.
            RigidBodyComponent.velocity += Vector3.up * Physics.gravity.y * (FallMultiplier - 1) * Time.deltaTime;
        }
    }

    internal virtual bool CanAct()
    {
        // Looks up the GameController-tagged object on every call and expects it to exist and
        // carry GamePauseScript.
        GameObject pauseController = GameObject.FindGameObjectWithTag("GameController");
        return !StateMachineComponent.CurrentlyInputLocked() && !pauseController.GetComponent<GamePauseScript>().isPaused();
    }

    public virtual void ClearActorBody()
    {
        Destroy(gameObject);
    }

    public void InstantiateProyectileAttack(GameObject prefabAttack, Attack attackValues)
    {
        // GoingRight is written to the prefab before Instantiate, so the clone starts with the
        // actor's facing.
        prefabAttack.GetComponent<Attack>().GoingRight = LookingRight;
        GameObject proyectileClone = Instantiate(prefabAttack);
        proyectileClone.transform.position = this.transform.position;
        Attack proyectileCloneAttack = proyectileClone.GetComponent<Attack>();
        // Damage and other attack values are copied from attackValues, not from the prefab.
        proyectileCloneAttack.CloneAttack(attackValues);
    }
}
