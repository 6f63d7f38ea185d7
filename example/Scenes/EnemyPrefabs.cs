using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The parts every enemy carries, for the enemies and the bosses of Level 1.
    /// </summary>
    public static class EnemyPrefabs
    {
        /// <summary>
        /// An enemy (tag Enemy, layer Enemies) with body, clips (idle, move, death, damage, knockdown,
        /// taunt), sprite, punch hitbox "Punch", health bar under "EnemyHealthUI", AI child "AI" with
        /// its ranges, and a sound manager called from the clips. AttackArray starts empty: add
        /// attacks with EnemyAttack. Awake runs after the scene builder, so fields can still be set.
        /// </summary>
        internal static GameObject EnemyBody<TEnemy, TAI>(string pName, float pMaxHealth, float pStopRange, float pSearchRange,
            float pTimeBetweenAttacks = 1.5f, float pSpeed = 2f) where TEnemy : Enemy where TAI : AIState
        {
            GameObject enemy = Build.Obj(pName, null, "Enemy", "Enemies");
            enemy.AddComponent<Rigidbody>();
            enemy.Box(1f, 2f, 1f).center = new Vector3(0f, 1f, 0f);
            AnimationClip idle = Build.Clip("idle", 1f).Looping();
            AnimationClip move = Build.Clip("move", 1f).Looping();
            AnimationClip death = Build.Clip("death", 1f, (0f, "enemyDyingSFX"), (1f, "ClearActorBody"));
            AnimationClip damage = Build.Clip("damage", 0.4f, (0f, "enemyLightDamageSFX"));
            AnimationClip knockdown = Build.Clip("knockdown", 1f, (0f, "enemyHeavyDamageSFX"), (0.3f, "enemyJumpingSFX"), (0.9f, "enemyLandingSFX"));
            AnimationClip taunt = Build.Clip("taunt", 0.8f, (0f, "alertSFX"));
            enemy.Anim(idle, move, death, damage, knockdown, taunt);

            GameObject sprite = Build.Obj("SpriteRender", enemy.transform).At(0f, 1f, 0f);
            sprite.Add<AutoSpriteSort>(("Sprite", sprite.AddComponent<SpriteRenderer>()));
            sprite.AddComponent<ShadowScript>();

            GameObject punch = Build.Obj("Punch", enemy.transform, null, "EnemyAttackColliders").At(-0.8f, 1f, 0f).Inactive();
            punch.Add<Attack>(("AttackType", Helper.AttackType.Melee));
            // Deep enough to reach a player anywhere within a melee stop range (up to 1.5).
            punch.Box(1f, 1f, 3f, true);
            Build.Obj("Attacks", enemy.transform);

            GameObject healthUI = Build.Obj("EnemyHealthUI", enemy.transform).At(0f, 2.5f, 0f);
            healthUI.AddComponent<CanvasActorUI>();
            Image bar = Build.Obj("HealthBar", healthUI.transform).AddComponent<Image>();
            bar.fillAmount = 1f;

            GameObject ai = Build.Obj("AI", enemy.transform);
            ai.Add<TAI>(("StopRange", pStopRange), ("SearchRange", pSearchRange));

            enemy.Add<TEnemy>(
                ("aIState", ai),
                ("enemyName", pName),
                ("TimeBetweenAttacks", pTimeBetweenAttacks),
                ("IdleAnimation", idle),
                ("MovementAnimation", move),
                ("DeathAnimation", death),
                ("DamageAnimation", damage),
                ("KnockdownAnimation", knockdown),
                ("TauntAnimation", taunt),
                ("AttackArray", new Attack[0]),
                ("MaxHealth", pMaxHealth),
                ("MoveSpeedX", pSpeed),
                ("MoveSpeedZ", pSpeed * 0.75f),
                ("ComboWindow", 1f),
                ("AttackComponent", punch),
                ("HealthUI", bar));
            enemy.Add<EnemySoundManager>(
                ("enemyAudio", enemy.Audio()),
                ("lightDamageSound", Build.Sound("enemy_hit_light", 0.3f)),
                ("heavyDamageSound", Build.Sound("enemy_hit_heavy", 0.5f)),
                ("landingSound", Build.Sound("enemy_land", 0.3f)),
                ("jumpingSound", Build.Sound("enemy_jump", 0.3f)),
                ("dyingSound", Build.Sound("enemy_die", 1f)),
                ("introSound", Build.Sound("enemy_intro", 1f)),
                ("alertSound", Build.Sound("enemy_alert", 0.5f)));
            return enemy;
        }

        /// <summary>
        /// Adds an attack to the enemy's AttackArray and its clip to the animator. A melee attack's
        /// clip switches the punch hitbox on; a projectile attack's clip throws instead.
        /// </summary>
        internal static Attack EnemyAttack(GameObject pEnemy, string pClip, float pLength, int pDamage,
            GameObject pProjectile = null, bool pKnockdown = false, Helper.AttackType pType = Helper.AttackType.Melee)
        {
            AnimationClip clip = Build.Clip(pClip, pLength);
            if (pProjectile == null)
            {
                clip.Switches("Punch", pLength * 0.3f, pLength * 0.7f);
            }
            AddClips(pEnemy, clip);
            Attack attack = pEnemy.transform.Find("Attacks").gameObject.Add<Attack>(
                ("Animation", clip),
                ("InputLockDuration", pLength),
                ("MinimumInputLockDuration", pLength * 0.5f),
                ("AttackDamage", pDamage),
                ("DamageType", Helper.DamageType.Normal),
                ("AttackType", pType),
                ("AppliesKnockdown", pKnockdown),
                ("Projectile", pProjectile),
                ("TargetStunDuration", 0.5f));
            Enemy enemy = pEnemy.GetComponent<Enemy>();
            enemy.AttackArray = enemy.AttackArray.Append(attack).ToArray();
            return attack;
        }

        /// <summary>
        /// Adds clips (an intro, a boss's extra moves) to the enemy's animator.
        /// </summary>
        internal static void AddClips(GameObject pEnemy, params AnimationClip[] pClips)
        {
            Animator animator = pEnemy.GetComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController(animator.runtimeAnimatorController.animationClips.Concat(pClips).ToArray());
        }
    }
}
