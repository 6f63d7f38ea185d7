/*
 * Drives Level 1 through the Play harness with scripted input commands ("hold", "press",
 * "release", "wait", "click") and checks players' state machines, animator clips, HUD text from
 * Look and sound lines from Log. Each test starts its own level with Play.At, works only through
 * time passing in the wait commands, and ends by asserting that Play.Errors is empty. First and
 * State read the player with the lowest PlayerId and its current state, Clip reads the clip on
 * animator layer 0, and Hit fakes an enemy attack with a short-lived trigger hitbox. Asserted
 * numbers depend on the order and length of the waits before them.
 */
using System.Linq;
using Example;
using Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Helper;

namespace Tests
{
    /// <summary>
    /// Level 1's stage and players: the level start, moving and fighting, hits and lives, the
    /// pause menu, the timer and the player's sounds.
    /// </summary>
    public class Level1PlayerTests
    {
        /// <summary>
        /// Ordered by PlayerId, so with two players this is always the one with the lower id;
        /// First() throws InvalidOperationException once no Player is left in the scene, as happens
        /// after the game over.
        /// </summary>
        private static Player First
        {
            get { return Play.FindAll<Player>().OrderBy(p => p.PlayerId).First(); }
        }

        /// <summary>
        /// Goes through First, so it has the same precondition that a player still exists.
        /// </summary>
        private static EnumMachineStates State
        {
            get { return First.StateMachineComponent.GetStateName(); }
        }

        /// <summary>
        /// Indexing [0] throws when layer 0 has no clip playing; during a blend only the first
        /// clip's name is returned.
        /// </summary>
        private static string Clip(Player pPlayer)
        {
            return pPlayer.AnimatorComponent.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }

        /// <summary>
        /// An enemy hitbox dropped on the player for two frames, then removed.
        /// </summary>
        private static void Hit(Play pPlay, Player pPlayer, int pDamage, bool pKnockdown = false)
        {
            // A new object on each call, so no damage or knockdown setting carries over from an
            // earlier hit.
            GameObject hitbox = new GameObject("Test Hitbox");
            hitbox.layer = LayerMask.NameToLayer("EnemyAttackColliders");
            // Offset 0.5 to the right and 1 up so the box overlaps the body; the right-side offset
            // is why the knockdown test expects the player pushed to x below 0.
            hitbox.transform.position = pPlayer.transform.position + new Vector3(0.5f, 1f, 0f);
            Attack attack = hitbox.AddComponent<Attack>();
            attack.AttackDamage = pDamage;
            attack.AppliesKnockdown = pKnockdown;
            // Stun of 0.5 s is why the tests wait 0.6 s after a stagger before expecting Idle
            // again.
            attack.TargetStunDuration = 0.5f;
            // A trigger overlaps without pushing the player; a default BoxCollider is a 1 by 1 by
            // 1 cube.
            hitbox.AddComponent<BoxCollider>().isTrigger = true;
            // Kept for 0.04 s so physics sees the overlap, then destroyed so the same box cannot
            // land another hit later.
            pPlay.Do("wait 0.04");
            Object.Destroy(hitbox);
        }

        /// <summary>
        /// With the trailing 0, 1 the level is expected to seat two players; Hard then gives fewer
        /// lives, less health and no second spawner.
        /// </summary>
        [Fact]
        public void LevelStartGivesEachSeatedSlotItsPlayerAtItsSpawnerAndTheCameraFollows()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0, 1).Do("wait 0.1");
            Player[] players = Play.FindAll<Player>().OrderBy(p => p.PlayerId).ToArray();
            Assert.Equal(new[] { "PlayerEasy(Clone)", "PlayerEasy(Clone)" }, players.Select(p => p.name));
            // The second player starts two units deeper in z than the first, which starts at the
            // origin.
            Assert.Equal(-2f, players[1].transform.position.z, 3);
            Assert.Equal(3, players[0].LifeCounter);
            Assert.Contains("text Lives 1P: x03\ntext Lives 2P: x03", play.Look());
            Assert.Equal(new Color(0.15f, 0f, 1f, 1f), players[1].HealthUI.color);

            play = Play.At(5, EnumDifficulty.Hard, 0).Do("wait 0.1");
            Assert.Equal("PlayerHard(Clone)", First.name);
            Assert.True(First.LifeCounter < 3 && First.MaxHealth < 100f);
            Assert.Null(GameObject.Find("Player Spawner 2"));
            Assert.Contains("text Lives 1P: x02", play.Look());
            Assert.DoesNotContain("Lives 2P", play.Look());
            Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
            // Camera starts 3 units right of the player at x 0, and after walking the same offset
            // of 3 is expected, rounded to whole units.
            Assert.Equal(3f, camera.position.x, 1);
            play.Do("hold 0 Horizontal 1", "wait 2", "release 0 Horizontal", "wait 1");
            Assert.Equal(First.transform.position.x + 3f, camera.position.x, 0);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void PlayerWalksTurnsJumpsAndLands()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("hold 0 Horizontal 1", "wait 0.5");
            // Half a second of walking from x 0 ends between 2.3 and 2.5, about 4.8 units per
            // second.
            Assert.InRange(First.transform.position.x, 2.3f, 2.5f);
            Assert.Equal(EnumMachineStates.Movement, State);
            Assert.Equal("player_walk", Clip(First));
            // A 0.04 s tap the other way turns the player without a walk lasting past the release,
            // so the state is Idle again.
            play.Do("release 0 Horizontal", "hold 0 Horizontal -1", "wait 0.04", "release 0 Horizontal", "wait 0.04");
            Assert.False(First.LookingRight);
            Assert.Equal(EnumMachineStates.Idle, State);

            // A jump from a walk shows the jump clip too.
            play.Do("hold 0 Horizontal -1", "wait 0.1", "press 0 Jump", "release 0 Horizontal", "wait 0.4");
            Assert.True(First.PlayerIsAirborn);
            Assert.True(First.transform.position.y > 1f);
            Assert.Equal("player_jump", Clip(First));
            play.Do("wait 1");
            Assert.False(First.PlayerIsAirborn);
            Assert.Equal(0f, First.transform.position.y, 1);
            Assert.Equal("player_idle", Clip(First));
            Assert.Contains("plays one shot player_land", play.Log);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void MeleeComboChainsOnHitsWithinItsWindowAndRestartsAfterIt()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            // Picks the enemy closest to x 6, the one placed near the start.
            Enemy enemy = Play.FindAll<Enemy>().OrderBy(e => System.Math.Abs(e.transform.position.x - 6f)).First();
            // 1.1 units to the left puts the enemy inside punch reach, so each press lands and the
            // combo can chain.
            First.transform.position = enemy.transform.position + new Vector3(-1.1f, 0f, 0f);
            play.Do("press 0 Attack1");
            Assert.Equal("player_punch_1", Clip(First));
            play.Do("wait 0.35", "press 0 Attack1");
            Assert.Equal("player_punch_2", Clip(First));
            play.Do("wait 0.35", "press 0 Attack1");
            Assert.Equal("player_punch_3", Clip(First));
            Assert.True(enemy.Health < enemy.MaxHealth);

            // Outside the window, or after a miss, the combo starts over.
            play.Do("wait 1.5", "press 0 Attack1");
            Assert.Equal("player_punch_1", Clip(First));
            // At x -3 every punch misses, and a missed punch keeps the combo from advancing past
            // punch 1.
            First.transform.position = new Vector3(-3f, 0f, 0f);
            play.Do("wait 0.35", "press 0 Attack1", "wait 0.35", "press 0 Attack1");
            Assert.Equal("player_punch_1", Clip(First));
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void AirAttackTurnsIntoTheLandingAttackOnTouchdown()
        {
            // The attack is pressed 0.3 s into the jump, while still airborne, so the air kick
            // plays first.
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("press 0 Jump", "wait 0.3", "press 0 Attack1");
            Assert.Equal(EnumMachineStates.ComboReady, State);
            Assert.Equal("player_air_kick", Clip(First));
            // Touching down within the next 0.2 s turns the air kick into the landing attack
            // rather than ending it.
            play.Do("wait 0.2");
            Assert.Equal(EnumMachineStates.LandingAttack, State);
            Assert.Equal("player_super_landing", Clip(First));
            play.Do("wait 0.5");
            Assert.Equal(EnumMachineStates.Idle, State);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void DodgeRollNeedsADirectionAndItsStaminaAndCannotBeHit()
        {
            // No direction held, so the roll is refused and stamina stays at its maximum of 20.
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("press 0 Attack3");
            Assert.Equal(EnumMachineStates.Idle, State);
            Assert.Equal(20f, First.CurrentStamina);

            // Holding down gives a direction; the roll costs 5, 20 to 15.
            play.Do("hold 0 Vertical -1", "press 0 Attack3");
            Assert.Equal(EnumMachineStates.DodgeRoll, State);
            Assert.Equal(15f, First.CurrentStamina);
            // The 10-damage hit lands during the roll and is ignored, leaving health at 100.
            Hit(play, First, 10);
            Assert.Equal(100f, First.Health);
            play.Do("release 0 Vertical", "wait 0.5");
            // Vertical -1 rolls toward negative z, past -3 after half a second.
            Assert.True(First.transform.position.z < -3f);
            Assert.False(First.CurrentlyInvulnerable);

            // Exactly the cost is enough; below it the button only walks.
            First.CurrentStamina = 5f;
            play.Do("hold 0 Horizontal 1", "press 0 Attack3");
            Assert.Equal(EnumMachineStates.DodgeRoll, State);
            play.Do("wait 0.5");
            // 4.9 is below the cost of 5, so the roll is refused and the still-held Horizontal
            // walks instead, stamina unchanged.
            First.CurrentStamina = 4.9f;
            play.Do("press 0 Attack3");
            Assert.Equal(EnumMachineStates.Movement, State);
            Assert.Equal(4.9f, First.CurrentStamina);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void LoadoutAttacksChargeTheirCostsOrPlayTheFailSound()
        {
            // While Loadout is held, Attack1 to Attack4 trigger the loadout moves listed in clips
            // with the costs in costs.
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("hold 0 Loadout");
            string[] clips = { "player_keyboard_swing", "player_stapler_shot", "player_coffee_splash", "player_desk_guard" };
            float[] costs = { 6f, 4f, 5f, 4f };
            for (int i = 0; i < 4; i++)
            {
                // Recovery is zeroed right before stamina is read so nothing is regained between
                // the read and the press and the drop equals the cost.
                Build.Set(First, "StaminaRecoveryRate", 0f);
                float before = First.CurrentStamina;
                play.Do("press 0 Attack" + (i + 1));
                Assert.Equal(clips[i], Clip(First));
                Assert.Equal(before - costs[i], First.CurrentStamina);
                // Only the fourth makes the player invulnerable, while it lasts.
                Assert.Equal(i == 3, First.CurrentlyInvulnerable);
                // 0.6 s lets each loadout attack finish before the next press.
                play.Do("wait 0.6");
            }
            Assert.DoesNotContain("cooldown_fail", play.Log);

            // With 4 stamina, Attack1 (6) and Attack3 (5) both fail with one cooldown_fail each
            // and spend nothing; Attack2 costs exactly 4 and goes ahead.
            First.CurrentStamina = 4f;
            play.Do("press 0 Attack1", "press 0 Attack3");
            Assert.Equal(2, play.Log.Split("plays one shot cooldown_fail").Length - 1);
            Assert.Equal(4f, First.CurrentStamina);
            Assert.Equal(EnumMachineStates.Idle, State);
            play.Do("press 0 Attack2");
            Assert.Equal(EnumMachineStates.ComboReady, State);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void StaminaComesBackAStepAtATimeUpToTheMaximumButNotDuringAnAttack()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            First.CurrentStamina = 0f;
            Build.Set(First, "StaminaRecoveryRate", 0f);
            // Even with the rate zeroed, 1.3 s returns a step of 2; 2 of a maximum 20 gives the
            // 0.1 fill.
            play.Do("wait 1.3");
            Assert.Equal(2f, First.CurrentStamina);
            Assert.Equal(0.1f, Build.Get<Image>(First, "playerStaminaUI").fillAmount, 3);

            Build.Set(First, "StaminaRecoveryRate", 0f);
            // Stamina set to 0 during the loadout attack stays 0 for 0.4 s, so no step comes back
            // while attacking.
            play.Do("hold 0 Loadout", "press 0 Attack2", "release 0 Loadout");
            First.CurrentStamina = 0f;
            play.Do("wait 0.4");
            Assert.Equal(0f, First.CurrentStamina);

            // From 19, the next step of 2 would give 21 but is capped at the maximum of 20.
            First.CurrentStamina = 19f;
            play.Do("wait 2.5");
            Assert.Equal(20f, First.CurrentStamina);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void PickupRecoversHealthAndStaminaAndGoesAway()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            First.Health = 50f;
            First.CurrentStamina = 1f;
            // The recovery pickup lies at this spot; standing on it adds 30 health, 50 to 80, a
            // 0.8 fill of the 100 maximum, and refills stamina to 20.
            First.transform.position = new Vector3(3f, 0f, 3.8f);
            play.Do("wait 0.1");
            Assert.Equal(80f, First.Health);
            Assert.Equal(20f, First.CurrentStamina);
            Assert.Equal(0.8f, First.HealthUI.fillAmount, 3);
            Assert.Contains("plays item_get", play.Log);
            Assert.Contains("text DamageHolder(Clone): 30", play.Look());
            // The pickup stays visible for a moment and is gone after 0.6 s.
            play.Do("wait 0.6");
            Assert.Null(GameObject.Find("Recovery Pickup 1"));
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void HitsShowDamageStaggerKnockDownAndPulseAtLowHealth()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            // 5 damage from 100 leaves 95, a 0.95 fill, and spawns a red damage number reading 5.
            Hit(play, First, 5);
            Assert.Equal(95f, First.Health);
            Assert.Equal(0.95f, First.HealthUI.fillAmount, 3);
            Assert.Equal(EnumMachineStates.TakingDamage, State);
            TextMesh number = Play.FindAll<TextMesh>().Single(t => t.name == "DamageHolder(Clone)");
            Assert.Equal("5", number.text);
            Assert.Equal(Color.red, number.color);
            play.Do("wait 0.6");
            Assert.Equal(EnumMachineStates.Idle, State);

            // The knockdown hit comes from the right, so the player lands left of x 0.
            Hit(play, First, 10, true);
            Assert.Equal(EnumMachineStates.KnockDown, State);
            Assert.True(First.transform.position.x < 0f);
            play.Do("wait 1");
            // Unity overloads == so a destroyed object compares equal to null, which Assert.Null
            // would not see.
            Assert.True(number == null);
            Assert.Equal(EnumMachineStates.Idle, State);
            // After getting up the player stays invulnerable for a short time that ends within
            // another 0.6 s.
            Assert.True(First.CurrentlyInvulnerable);
            play.Do("wait 0.6");
            Assert.False(First.CurrentlyInvulnerable);

            // 95 minus 10 leaves 85, and 66 more leaves 19, low enough that the sprite pulses away
            // from white.
            Hit(play, First, 66);
            Material sprite = First.transform.Find("SpriteRender").GetComponent<SpriteRenderer>().material;
            play.Do("wait 0.25");
            Assert.NotEqual(Color.white, sprite.color);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void ALifeLostRespawnsAndTheLastLivesEndTheGameBackToTheTitle()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0, 1).Do("wait 0.1");
            Player[] players = Play.FindAll<Player>().OrderBy(p => p.PlayerId).ToArray();
            // One life left: this death respawns the player with 0 lives, full health, dropping in
            // from y 2 in the jump clip.
            players[0].LifeCounter = 1;
            Hit(play, players[0], 200);
            Assert.Equal(EnumMachineStates.Death, players[0].StateMachineComponent.GetStateName());
            play.Do("wait 1.5");
            Assert.Equal(0, players[0].LifeCounter);
            Assert.Equal(100f, players[0].Health);
            Assert.Equal(2f, players[0].transform.position.y, 0);
            Assert.Equal("player_jump", Clip(players[0]));
            Assert.Contains("text Lives Text: x00", play.Look());

            play.Do("wait 1");
            // With 0 lives a death deactivates the player and drops it from PlayersInScene, but
            // the game goes on while the second player remains.
            Hit(play, players[0], 200);
            play.Do("wait 1.5");
            Assert.False(players[0].gameObject.activeSelf);
            Assert.Single(PlayerManager.PlayersInScene);
            Assert.Null(GameObject.Find("Game Over HUD"));

            players[1].LifeCounter = 0;
            // The last player's last life ends the game: Game Over HUD, jingle, no players, and a
            // Start press returns to scene 0.
            Hit(play, players[1], 200);
            play.Do("wait 1.6");
            Assert.NotNull(GameObject.Find("Game Over HUD"));
            Assert.Empty(PlayerManager.PlayersInScene);
            Assert.Contains("plays one shot game_over_jingle", play.Log);
            Assert.Empty(Play.FindAll<Player>());
            play.Do("press 1 Start", "wait 0.1");
            Assert.Equal(0, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheSidePanelFollowsTheLivesToTheLastDeath()
        {
            // Hard starts with 2 lives, so one death shows x01 on both the side panel and the
            // lives text.
            Play play = Play.At(5, EnumDifficulty.Hard, 0).Do("wait 0.1");
            Player hero = First;
            Hit(play, hero, 200);
            play.Do("wait 1.5");
            Assert.Contains("text Lives 1P: x01", play.Look());
            Assert.Contains("text Lives Text: x01", play.Look());

            play.Do("wait 1");
            // Lives are set to 0 directly, so the next death is the last and the side panel shows
            // x00.
            hero.LifeCounter = 0;
            Hit(play, hero, 200);
            play.Do("wait 1.6");
            Assert.Contains("text Lives 1P: x00", play.Look());
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void OnlyTheLightSpecialGivesAStaminaStepBackOnAHit()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            Enemy enemy = GameObject.Find("one enemy to hit").GetComponent<Enemy>();
            enemy.transform.position = new Vector3(1.1f, 0f, 0f);
            Build.Set(First, "StaminaRecoveryRate", 0f);
            // The loadout Attack2 costs 4 and a hit gives a step of 2 back, 20 - 4 + 2 = 18.
            play.Do("hold 0 Loadout", "press 0 Attack2", "wait 0.5");
            Assert.Equal(18f, enemy.Health);
            Assert.Equal(20f - 4f + 2f, First.CurrentStamina);

            Build.Set(First, "StaminaRecoveryRate", 0f);
            // Attack3 costs 5 and gives nothing back even though it hits, 18 - 5 = 13.
            play.Do("press 0 Attack3", "wait 0.5");
            Assert.Equal(6f, enemy.Health);
            Assert.Equal(18f - 5f, First.CurrentStamina);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void ARespawnedPlayerCannotBeHitWhileItDropsIn()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            // From 3 lives this death respawns with 2, dropping in airborne.
            Hit(play, First, 200);
            play.Do("wait 1.5");
            Assert.Equal(2, First.LifeCounter);
            Assert.True(First.PlayerIsAirborn);
            // While dropping in the hit does nothing; a second later the same 10 damage lands, 100
            // to 90.
            Hit(play, First, 10);
            Assert.Equal(100f, First.Health);
            play.Do("wait 1");
            Hit(play, First, 10);
            Assert.Equal(90f, First.Health);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void StartPausesAndCancelResumeButtonMainMenuAndExitLeaveThePause()
        {
            // Pausing sets timeScale to 0, selects Resume Button and pauses the level music;
            // pressing Start again does not unpause.
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1", "press 0 Start");
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(GameObject.Find("Pause Menu"));
            Assert.Equal("Resume Button", EventSystem.current.currentSelectedGameObject.name);
            Assert.Contains("Main Camera pauses level_1_theme", play.Log);
            Assert.Contains("plays pause_sfx", play.Log);
            play.Do("press 0 Start");
            Assert.Equal(0f, Time.timeScale);
            play.Do("press 0 UICancel");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("Pause Menu"));
            Assert.Contains("Main Camera resumes level_1_theme", play.Log);

            // Player 2 can open the pause too; submitting with Resume selected unpauses and
            // unlocks input.
            play.Do("press 1 Start", "press 1 UISubmit");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Play.Find<PlayerManager>().IsInputLocked);
            // Leaving to the main menu puts timeScale back to 1 so the title scene is not frozen.
            play.Do("press 0 Start", "click Main Menu Button", "wait 0.1");
            Assert.Equal(0, play.Scene);
            Assert.Equal(1f, Time.timeScale);

            play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1", "press 0 Start", "click Exit Button");
            Assert.True(play.Host.Quit);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void ThePauseLocksEveryInputAndStopsTheClock()
        {
            // Waiting 1.1 s first makes the timer show 00:01, which the 2 s of paused waiting must
            // not change.
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 1.1", "press 0 Start");
            Assert.True(Play.Find<PlayerManager>().IsInputLocked);
            // 10 stamina stays at 10: no recovery while paused and the loadout press spends
            // nothing.
            First.CurrentStamina = 10f;
            play.Do("hold 0 Horizontal 1", "press 0 Jump", "press 0 Attack1", "hold 0 Loadout", "press 0 Attack2", "release 0 Loadout", "wait 2");
            Assert.Equal(0f, First.transform.position.x, 3);
            Assert.Equal(0f, First.transform.position.y, 3);
            Assert.Equal(EnumMachineStates.Idle, State);
            Assert.Equal(10f, First.CurrentStamina);
            Assert.Contains("text Timer Text: 00:01", play.Look());

            // Horizontal was never released, so after resuming the held input moves the player at
            // once.
            play.Do("press 0 UICancel", "wait 0.2");
            Assert.True(First.transform.position.x > 0.5f);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TimerShowsMinutesAndSecondsOfTheLevel()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("wait 0.1");
            Assert.Contains("text Timer Text: 00:00", play.Look());
            play.Do("wait 2");
            Assert.Contains("text Timer Text: 00:02", play.Look());
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void PlayerSoundsComeFromItsClips()
        {
            Play play = Play.At(5, EnumDifficulty.Easy, 0).Do("hold 0 Horizontal -1", "wait 0.6", "release 0 Horizontal");
            // Footsteps come from the walk clip and play at volume 0.6.
            Assert.Contains("PlayerEasy(Clone) plays one shot footstep (volume 0.6)", play.Log);
            play.Do("press 0 Jump", "wait 0.3", "press 0 Attack1", "wait 0.8");
            Assert.Contains("plays one shot player_jump_grunt", play.Log);
            Assert.Contains("plays one shot player_super_landing", play.Log);
            Hit(play, First, 5);
            Assert.Contains("plays one shot player_hit_light", play.Log);
            play.Do("wait 0.6");
            Hit(play, First, 5, true);
            play.Do("wait 1");
            Assert.Contains("plays one shot player_hit_heavy", play.Log);
            Assert.Contains("plays one shot player_body_fall", play.Log);
            play.Do("wait 0.6");
            Hit(play, First, 200);
            Assert.Contains("plays one shot player_die", play.Log);
            Assert.Empty(Play.Errors);
        }
    }
}
