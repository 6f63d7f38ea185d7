using UnityEngine;

/// <summary>
/// Holds the damage data carried by an attack collider. Projectiles read AttackType and the owner's
/// facing from it.
/// </summary>
[System.Serializable]
public class Attack : MonoBehaviour
{
    //AnimationClip that will activate this attack collider
    [SerializeField]
    public AnimationClip Animation;
    //How long input should be locked once this attack begins
    [SerializeField]
    public float InputLockDuration;
    //How long until input can be unlocked if combo is not ready
    [SerializeField]
    public float MinimumInputLockDuration;
    //how much damage this attack does
    [SerializeField]
    public int AttackDamage;
    //will this attack penetrate TargetArmor
    [SerializeField]
    public Helper.DamageType DamageType;
    //what is the attack type
    [SerializeField]
    public Helper.AttackType AttackType;
    //will this attack apply the high damage flinch animation
    [SerializeField]
    public bool AppliesKnockdown;
    //if there is a projectile attatched for projectile attacks
    [SerializeField]
    public GameObject Projectile;

    [SerializeField]
    public float TargetStunDuration;

    public bool GoingRight;

    /// <summary>
    /// Unity creates components through AddComponent or instantiation, which never call these
    /// constructors. Inspector values arrive through serialization instead.
    /// </summary>
    public Attack(float pInputLockDuration, AnimationClip pAnimationClip, int pAttackDamage, 
        Helper.DamageType pDamageType, Helper.AttackType pAttackType, bool pAppliesKnockdown, float pTargetStunDuration, GameObject pProjectile)
    {
        this.Animation = pAnimationClip;
        this.InputLockDuration = pInputLockDuration;
        this.AttackDamage = pAttackDamage;
        this.DamageType = pDamageType;
        this.AttackType = pAttackType;
        this.AppliesKnockdown = pAppliesKnockdown;
        this.TargetStunDuration = pTargetStunDuration;
        this.Projectile = pProjectile;
    }
    public Attack(float pInputLockDuration, AnimationClip pAnimationClip, int pAttackDamage,
        Helper.DamageType pDamageType, Helper.AttackType pAttackType, bool pAppliesKnockdown, float pTargetStunDuration)
    {
        this.Animation = pAnimationClip;
        this.InputLockDuration = pInputLockDuration;
        this.AttackDamage = pAttackDamage;
        this.DamageType = pDamageType;
        this.AttackType = pAttackType;
        this.AppliesKnockdown = pAppliesKnockdown;
        this.TargetStunDuration = pTargetStunDuration;
        // Neither constructor sets MinimumInputLockDuration or GoingRight.
        this.Projectile = null;
    }

    /// <summary>
    /// Clone the damage data from attackToClone to this attack
    /// </summary>
    /// <param name="attackToClone"></param>
    public void CloneAttack(Attack attackToClone)
    {
        // Only damage, stun, knockdown and attack type are copied. Animation, input lock times,
        // DamageType and Projectile keep this attack's own values.
        this.AttackDamage = attackToClone.AttackDamage;
        this.TargetStunDuration = attackToClone.TargetStunDuration;
        this.AppliesKnockdown = attackToClone.AppliesKnockdown;
        this.AttackType = attackToClone.AttackType;
    }
}
