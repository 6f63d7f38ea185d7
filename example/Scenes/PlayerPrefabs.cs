using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player prefab (tag Player, layer Player) with every child and reference Player reads.
    /// </summary>
    public static class PlayerPrefabs
    {
        internal static GameObject Player(string pName, float pMaxHealth, int pLives)
        {
            GameObject player = Build.Obj(pName, null, "Player", "Player");
            player.AddComponent<Rigidbody>();
            player.Box(0.8f, 2f, 0.5f).center = new Vector3(0f, 1f, 0f);
            player.AddComponent<MeshRenderer>();
            AudioSource audio = player.Audio();

            GameObject sprite = Build.Obj("SpriteRender", player.transform).At(0f, 1f, 0f);
            sprite.Add<AutoSpriteSort>(("Sprite", sprite.AddComponent<SpriteRenderer>()));
            // A trigger at the feet on the default layer: the ground check reads it, and the
            // pickups, which look for the Player layer, ignore it.
            Build.Obj("Bottom Hitbox", player.transform).Box(0.6f, 0.2f, 0.4f, true);
            GameObject punch = Build.Obj("Punch", player.transform, null, "PlayerAttackColliders").At(0.8f, 1f, 0f).Inactive();
            punch.Add<Attack>(("AttackType", Helper.AttackType.Melee));
            punch.Box(0.8f, 0.8f, 0.8f, true);

            // The floating HUD block; the last life's death destroys it.
            GameObject hud = Build.Obj("Actor UI", player.transform).At(0f, 2.4f, 0f);
            hud.AddComponent<CanvasActorUI>();
            Image health = Build.Obj("Health Bar", hud.transform).AddComponent<Image>();
            Image stamina = Build.Obj("Stamina Bar", hud.transform).AddComponent<Image>();
            GameObject lives = Build.Obj("Lives", hud.transform);
            Build.Obj("Lives Text", lives.transform).AddComponent<TextMesh>();

            List<AnimationClip> clips = new List<AnimationClip>();
            AnimationClip idle = Build.Clip("player_idle", 1f).Looping();
            AnimationClip walk = Build.Clip("player_walk", 0.5f, (0.25f, "normalFootstepSFX")).Looping();
            AnimationClip jump = Build.Clip("player_jump", 0.8f, (0f, "jumpingSFX"));
            AnimationClip death = Build.Clip("player_death", 1.5f, (0f, "dyingSFX"), (1.5f, "ClearActorBody"));
            AnimationClip damage = Build.Clip("player_damage", 0.4f, (0f, "lightDamageSFX"));
            AnimationClip knockdown = Build.Clip("player_knockdown", 1f, (0f, "heavyDamageSFX"), (0.8f, "landingSFX"));
            AnimationClip roll = Build.Clip("player_dodge_roll", 0.4f);
            AnimationClip win = Build.Clip("player_level_win", 2f);
            clips.AddRange(new[] { idle, walk, jump, death, damage, knockdown, roll, win });

            GameObject attacks = Build.Obj("Attacks", player.transform);
            Attack[] attackArray =
            {
                PlayerAttack(attacks, clips, "player_punch_1", 0.3f, 5, Helper.AttackType.Melee, false),
                PlayerAttack(attacks, clips, "player_punch_2", 0.3f, 6, Helper.AttackType.Melee, false),
                PlayerAttack(attacks, clips, "player_punch_3", 0.5f, 8, Helper.AttackType.Melee, true),
                PlayerAttack(attacks, clips, "player_air_kick", 0.5f, 7, Helper.AttackType.Air, false),
                PlayerAttack(attacks, clips, "player_super_landing", 0.4f, 10, Helper.AttackType.Landing, true, "superlandingSFX")
            };

            GameObject loadoutObject = Build.Obj("Loadout", player.transform);
            string[] specials = { "keyboard_swing", "stapler_shot", "coffee_splash", "desk_guard" };
            SpecialAttack[] slots = new SpecialAttack[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Build.Obj("Special " + (i + 1), loadoutObject.transform);
                // The stapler shot is the light special: its hits give a stamina step back.
                Helper.AttackType type = i == 1 ? Helper.AttackType.Light : Helper.AttackType.Loadout;
                Attack attack = PlayerAttack(slot, clips, "player_" + specials[i], 0.5f, 12, type, i == 0);
                slots[i] = slot.Add<SpecialAttack>(("ItemAttack", attack), ("CooldownValue", 2f + i));
            }
            Loadout loadout = loadoutObject.Add<Loadout>(("Attack1", slots[0]), ("Attack2", slots[1]), ("Attack3", slots[2]), ("Attack4", slots[3]));

            player.Anim(clips.ToArray());
            player.Add<Player>(
                ("IdleAnimation", idle),
                ("DeathAnimation", death),
                ("DamageAnimation", damage),
                ("KnockdownAnimation", knockdown),
                ("MovementAnimation", walk),
                ("JumpAnimation", jump),
                ("AttackArray", attackArray),
                ("MaxHealth", pMaxHealth),
                ("MoveSpeedX", 5f),
                ("MoveSpeedZ", 3.5f),
                ("JumpVelocity", 12.2f),
                ("FallMultiplier", 1.2f),
                ("ComboWindow", 0.8f),
                ("LookingRight", true),
                ("AttackComponent", punch),
                ("HealthUI", health),
                ("LoadoutAttacks", loadout),
                ("LifeCounter", pLives),
                ("landingClip", Build.Sound("player_land", 0.2f)),
                ("playerAudio", audio),
                ("DodgeRollSpeed", 9f),
                ("LevelWinAnimation", win),
                ("DodgeRollInvulDuration", 0.4f),
                ("OnHitReduceCoolDownsBy", 1f),
                ("cooldownFailClip", Build.Sound("cooldown_fail", 0.3f)),
                ("MaxStamina", 20f),
                ("DodgeStaminaCost", 5f),
                ("StaminaRecoveryRate", 60f),
                ("StaminaIncrease", 2f),
                ("DodgeRollClip", roll),
                ("DamageColor", new Color(1f, 0.2f, 0.2f, 1f)),
                ("playerStaminaUI", stamina),
                ("LivesUI", lives));
            player.Add<PlayerSoundManager>(
                ("playerAudio", audio),
                ("lightDamageSound", Build.Sound("player_hit_light", 0.3f)),
                ("heavyDamageSound", Build.Sound("player_hit_heavy", 0.5f)),
                ("landingSound", Build.Sound("player_body_fall", 0.3f)),
                ("jumpingSound", Build.Sound("player_jump_grunt", 0.3f)),
                ("playerDyingSound", Build.Sound("player_die", 1f)),
                ("superlandingSound", Build.Sound("player_super_landing", 0.5f)),
                ("footStepSound", Build.Sound("footstep", 0.2f)));
            return player.Prefab();
        }

        /// <summary>
        /// An attack on pHolder whose clip switches the punch hitbox on and may call a sound.
        /// </summary>
        private static Attack PlayerAttack(GameObject pHolder, List<AnimationClip> pClips, string pClip, float pLength, int pDamage,
            Helper.AttackType pType, bool pKnockdown, string pSound = null)
        {
            AnimationClip clip = pSound == null ? Build.Clip(pClip, pLength) : Build.Clip(pClip, pLength, (0f, pSound));
            clip.Switches("Punch", pLength * 0.2f, pLength * 0.8f);
            pClips.Add(clip);
            return pHolder.Add<Attack>(
                ("Animation", clip),
                ("InputLockDuration", pLength),
                ("MinimumInputLockDuration", pLength * 0.5f),
                ("AttackDamage", pDamage),
                ("DamageType", Helper.DamageType.Normal),
                ("AttackType", pType),
                ("AppliesKnockdown", pKnockdown),
                ("TargetStunDuration", 0.5f));
        }
    }
}
