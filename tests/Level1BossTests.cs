/*
 * Drives the level's boss stretch through Play, which runs scripted waits and button presses, and
 * checks the results through public members and through private members read or set by name with
 * Build. Helpers place the hero, bring a boss in by stepping onto its spawn point, lock the true
 * boss's own attack choice or set it one hit from death, and punch from a fixed offset. Most tests
 * start with Level, wait a little, and end by asserting that Play.Errors is empty, so errors
 * recorded during the run fail them. The cooldown tests start from the title instead and drive
 * SpecialAttackCooldownManager through a small MonoBehaviour owner.
 */
using System.Linq;
using Example;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Helper;

namespace Tests
{
    /// <summary>
    /// The mini-boss, the Boss1Trigger walk, the true boss and the level's end through level clear
    /// and credits, and the calls PlayerContinue and SpecialAttackCooldownManager offer.
    /// </summary>
    public class Level1BossTests
    {
        /// <summary>
        /// Owns a cooldown manager and updates it every frame, as its comment asks of an owner.
        /// </summary>
        private class CooldownOwner : MonoBehaviour
        {
            internal SpecialAttackCooldownManager Cooldowns;

            /// <summary>
            /// The tests' waits reach the manager only through this per-frame call.
            /// </summary>
            private void Update()
            {
                Cooldowns.UpdateCooldowns();
            }
        }

        /// <summary>
        /// Loads scene 5 on Easy with the given input players, or player 0 alone when none are
        /// passed; Level(0, 1) gives two heroes.
        /// </summary>
        private static Play Level(params int[] pPlayers)
        {
            return Play.At(5, EnumDifficulty.Easy, pPlayers.Length > 0 ? pPlayers : new[] { 0 });
        }

        private static Player Hero
        {
            get { return Play.Find<Player>(); }
        }

        /// <summary>
        /// Looked up on each read, so it is null until the boss has spawned, which the intro test
        /// checks.
        /// </summary>
        private static Boss_1_2 TrueBoss
        {
            get { return Play.Find<Boss_1_2>(); }
        }

        private static void Put(Component pActor, float x, float z)
        {
            pActor.transform.position = new Vector3(x, 0f, z);
        }

        /// <summary>
        /// Gives null when no object of that name is found, which the tests use to check that a
        /// boss message has gone.
        /// </summary>
        private static string Text(string pName)
        {
            GameObject go = GameObject.Find(pName);
            return go != null ? go.GetComponent<Text>().text : null;
        }

        /// <summary>
        /// Reads the boss's private phase counter by name; the tests see the values 1, 2 and 3.
        /// </summary>
        private static int Phase(Enemy pBoss)
        {
            return Build.Get<int>(pBoss, "CurrentPhase");
        }

        /// <summary>
        /// Setup: the hero steps into a boss's spawn point, which brings the boss in, and is put back.
        /// </summary>
        private static T Arrive<T>(Play pPlay, float x) where T : Enemy
        {
            // The start is saved and restored so the hero ends up away from the boss; the 0.6 s
            // wait gives the spawn point time to bring the boss in.
            Vector3 start = Hero.transform.position;
            Put(Hero, x, 0f);
            pPlay.Do("wait 0.6");
            Hero.transform.position = start;
            return Play.Find<T>();
        }

        /// <summary>
        /// Setup: the boss picks no attack or dash of its own, so only a phase change moves it.
        /// </summary>
        private static Boss_1_2 CalmBoss()
        {
            // Sets the private AttackLock flag by name; the phase tests rely on it so that any
            // movement comes from a phase change.
            Build.Set(TrueBoss, "AttackLock", true);
            return TrueBoss;
        }

        /// <summary>
        /// Setup: the fight has reached phase 3 and the boss's last point.
        /// </summary>
        private static Boss_1_2 BossOnLastPoint()
        {
            // With a boss hit costing one point, the next punch kills it, as the death tests then
            // assert.
            Build.Set(TrueBoss, "CurrentPhase", 3);
            TrueBoss.Health = 1f;
            return TrueBoss;
        }

        /// <summary>
        /// Puts the hero just left of the boss, facing it, and punches once.
        /// </summary>
        private static void Punch(Play pPlay, Enemy pBoss)
        {
            // The hero stands 1.3 units left at the boss's depth, then after 0.04 s presses
            // Attack1 and waits 0.3 s; the tests then see a point gone, so this spacing reaches
            // the boss.
            Put(Hero, pBoss.transform.position.x - 1.3f, pBoss.transform.position.z);
            pPlay.Do("wait 0.04", "press 0 Attack1", "wait 0.3");
        }

        /// <summary>
        /// The point the boss's dash is heading for.
        /// </summary>
        private static void AssertDestination(Boss_1_2 pBoss, float x, float z)
        {
            // Reads Destination from whatever state the machine is in now, so call it only while
            // the dash state is current; x and z are compared to two decimal places and y is
            // ignored.
            Vector3 destination = Build.Get<Vector3>(pBoss.StateMachineComponent.GetCurrentState(), "Destination");
            Assert.Equal(x, destination.x, 2);
            Assert.Equal(z, destination.z, 2);
        }

        [Fact]
        public void MiniBossLosesOnePointAHitAndBelowHalfSwapsAttackAndHops()
        {
            Play play = Level().Do("wait 0.1");
            Boss_1 boss = Arrive<Boss_1>(play, 75f);
            // The array is read once and kept, so the later Same checks pass only if the boss
            // rewrites slot 0 of this same array.
            Attack[] current = Build.Get<Attack[]>(boss, "CurrentAttack");
            Punch(play, boss);
            // One punch leaves 9, one point off the 10 the mini-boss arrives with.
            Assert.Equal(9f, boss.Health);
            Assert.Same(boss.AttackArray[0], current[0]);

            // 4 is below half of 10, while BossPhasesFollowHealth shows 5 keeps the first attack;
            // within 0.1 s the attack swaps, the boss rises above y 0.1 in its hop and Look shows
            // !!!.
            boss.Health = 4f;
            play.Do("wait 0.1");
            Assert.Same(boss.AttackArray[1], current[0]);
            Assert.True(boss.transform.position.y > 0.1f);
            Assert.Contains("!!!", play.Look());
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void Boss1TriggerWalksEveryPlayerToItsTargetInvulnerableThenTheyPlayOn()
        {
            Play play = Level(0, 1);
            Player[] heroes = Play.FindAll<Player>().OrderBy(p => p.PlayerId).ToArray();
            // Player 0 starts at 98.5 and walks right for 0.2 s into the trigger; player 1, at 104
            // and depth -2, gets no input, yet both heroes must be taken over.
            Put(heroes[0], 98.5f, 0f);
            Put(heroes[1], 104f, -2f);
            play.Do("hold 0 Horizontal 1", "wait 0.2", "release 0 Horizontal", "wait 0.1");
            // Once the walk starts, no object tagged Boss1Trigger is found any more.
            Assert.True(GameObject.FindGameObjectWithTag("Boss1Trigger") == null);
            foreach (Player hero in heroes)
            {
                Assert.Equal(EnumMachineStates.AutoMove, hero.StateMachineComponent.GetStateName());
                Assert.True(hero.CurrentlyInvulnerable);
            }

            // About 3.2 s later both heroes stand between x 109 and 111, back in Idle and
            // vulnerable, wherever each started.
            play.Do("wait 3.2");
            foreach (Player hero in heroes)
            {
                Assert.InRange(hero.transform.position.x, 109f, 111f);
                Assert.Equal(EnumMachineStates.Idle, hero.StateMachineComponent.GetStateName());
                Assert.False(hero.CurrentlyInvulnerable);
            }
            // Holding left afterwards shows control has returned: player 0 moves back under x 109.
            play.Do("hold 0 Horizontal -1", "wait 0.3");
            Assert.Equal(EnumMachineStates.Movement, heroes[0].StateMachineComponent.GetStateName());
            Assert.True(heroes[0].transform.position.x < 109f);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheTrueBossComesInWithItsIntroAtTheEndOfTheBoss1TriggerWalk()
        {
            Play play = Level().Do("wait 0.1");
            Assert.True(TrueBoss == null && Play.Find<Boss_1>() == null);
            Put(Hero, 98.5f, 0f);
            // The walk finishes within these 3.2 s but the boss is still absent; it shows up
            // within the next 0.7 s.
            play.Do("hold 0 Horizontal 1", "wait 0.2", "release 0 Horizontal", "wait 3.2");
            Assert.True(TrueBoss == null);
            play.Do("wait 0.7");
            Boss_1_2 boss = TrueBoss;
            Assert.Equal(EnumMachineStates.IntroAnimation, boss.StateMachineComponent.GetStateName());
            Assert.Contains("True Boss(Clone) plays one shot enemy_intro", play.Log);
            Assert.Equal("First one in my office doesn't get fired", Text("Boss Message"));
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TrueBossIntroThenItsDeathClearsTheEnemiesAndEndsTheLevel()
        {
            Play play = Level().Do("wait 0.1");
            Arrive<Boss_1>(play, 75f);
            Boss_1_2 boss = Arrive<Boss_1_2>(play, 110f);
            CalmBoss();
            // After 4 s the intro is over and the boss message has gone.
            play.Do("wait 4");
            Assert.True(boss.bossIntroIsOver);
            Assert.Null(Text("Boss Message"));

            // Its first attack's clip stamps the floor five units ahead of it.
            Put(Hero, 118.5f, 0f);
            play.Do("wait 3.7");
            // Kept so the end of the test can check that the level end removed the stamp.
            GameObject stamp = GameObject.Find("Rejected Stamp(Clone)");
            Assert.Equal(boss.transform.position.x - 5f, stamp.transform.position.x, 2);

            // Death clears the field at once: the mini-boss and every spawn point are gone, the
            // dead boss is the first object tagged Enemy, and player input is locked.
            Punch(play, BossOnLastPoint());
            Assert.True(boss.IsDead);
            Assert.True(Play.Find<Boss_1>() == null);
            Assert.Empty(GameObject.FindGameObjectsWithTag("SpawnPoint"));
            Assert.Same(boss.gameObject, GameObject.FindGameObjectsWithTag("Enemy")[0]);
            Assert.True(Play.Find<PlayerManager>().IsInputLocked);
            play.Do("wait 0.5");
            Assert.Equal("This... will be deducted... from your... pay...", Text("Boss Message"));

            // About 3 s after the death LevelEnded is set, and the timer text read then is
            // unchanged a second later, so the clock stops with the level.
            play.Do("wait 2.5");
            Assert.True(Play.Find<LevelManager>().LevelEnded);
            string time = Text("Timer Text");
            play.Do("wait 1");
            Assert.Equal(time, Text("Timer Text"));
            Assert.Equal(EnumMachineStates.LevelWin, Hero.StateMachineComponent.GetStateName());
            Assert.True(stamp == null);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void LevelEndGoesToLevelClearWithTheTimeThenCreditsThenTitle()
        {
            Play play = Level().Do("wait 0.1");
            Arrive<Boss_1_2>(play, 110f);
            CalmBoss();
            play.Do("wait 4.2");
            Punch(play, BossOnLastPoint());
            // 3 s covers the 0.5 + 2.5 s to level end seen in the previous test; the stopped time
            // read here must reappear as TimeValue in scene 6 2.1 s later.
            play.Do("wait 3");
            string time = Text("Timer Text");
            play.Do("wait 2.1");
            Assert.Equal(6, play.Scene);
            Assert.Equal(time, Text("TimeValue"));

            // Three Start presses in one batch leave scene 6, one more after a 0.1 s wait moves to
            // 7, and from there four presses, a wait and a last press return to 0.
            play.Do("press 0 Start", "press 0 Start", "press 0 Start", "wait 0.1");
            Assert.Equal(6, play.Scene);
            play.Do("press 0 Start", "wait 0.1");
            Assert.Equal(7, play.Scene);
            play.Do("press 0 Start", "press 0 Start", "press 0 Start", "press 0 Start", "wait 0.1", "press 0 Start", "wait 0.1");
            Assert.Equal(0, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void PlayerContinueCountsDownStartRevivesOtherwiseGameOverThenResetToTitle()
        {
            Play play = Level().Do("wait 0.1");
            Player hero = Hero;
            GamePauseScript pause = Play.Find<GamePauseScript>();
            // PlayerContinue is wired by hand: every HUD field, the pause holder, the counter text
            // and the current player are set before any wait runs it, with both HUDs hidden.
            GameObject holder = new GameObject("Player Continue");
            PlayerContinue flow = holder.AddComponent<PlayerContinue>();
            flow.continueHUD = new GameObject("Continue HUD");
            flow.gameOverHUD = new GameObject("Continue Game Over HUD");
            flow.continueHUD.SetActive(false);
            flow.gameOverHUD.SetActive(false);
            flow.pauseScriptHolder = pause.gameObject;
            flow.playerHUDStats = new GameObject("Player HUD Stats");
            flow.enemyHUDStats = new GameObject("Enemy HUD Stats");
            flow.playerHUDInventory = new GameObject("Player HUD Inventory");
            flow.continueCounterText = new GameObject("Continue Counter").AddComponent<Text>();
            flow.currentPlayer = hero.gameObject;
            play.Do("wait 0.1");
            Assert.Equal("09", flow.continueCounterText.text);

            // Health is zeroed before handleDeath is called directly; the call shows the continue
            // HUD, hides the inventory and disables pausing.
            hero.Health = 0f;
            flow.handleDeath();
            Assert.True(flow.continueHUD.activeSelf);
            Assert.False(flow.playerHUDInventory.activeSelf);
            Assert.False(pause.enabled);
            play.Do("wait 2.5");
            // After 2.5 s the count reads 07, so it falls by about one a second from 09.
            Assert.Equal("07", flow.continueCounterText.text);
            // Start during the count revives the hero at full health and restores the HUD and
            // pausing, unpaused.
            play.Do("press 0 Start", "wait 1.2");
            Assert.Equal(hero.MaxHealth, hero.Health);
            Assert.False(flow.continueHUD.activeSelf);
            Assert.True(flow.playerHUDStats.activeSelf && flow.playerHUDInventory.activeSelf);
            Assert.True(pause.enabled);
            Assert.False(pause.isPaused());

            // A second death with no input: after 9.5 s the count has reached 00, but game over
            // shows only within about one more second.
            flow.handleDeath();
            play.Do("wait 9.5");
            Assert.Equal("00", flow.continueCounterText.text);
            Assert.False(flow.gameOverHUD.activeSelf);
            play.Do("wait 1");
            Assert.True(flow.gameOverHUD.activeSelf);
            Assert.False(flow.continueHUD.activeSelf || flow.playerHUDStats.activeSelf);
            // Reset on the game over screen returns to scene 0.
            play.Do("press 0 Reset", "wait 0.1");
            Assert.Equal(0, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void CooldownsCountDownFillTheGaugesAndReduce()
        {
            Play play = Play.FromTitle();
            // Cooldowns of 1, 2, 3 and 4 s for attacks 1 to 4, counted down by the owner's Update.
            SpecialAttackCooldownManager cooldowns = new SpecialAttackCooldownManager(1f, 2f, 3f, 4f);
            new GameObject("Cooldown Owner").AddComponent<CooldownOwner>().Cooldowns = cooldowns;
            cooldowns.ExecuteAttack1();
            cooldowns.ExecuteAttack4();
            Assert.False(cooldowns.CanExecuteAttack1() || cooldowns.CanExecuteAttack4());
            Assert.True(cooldowns.CanExecuteAttack2() && cooldowns.CanExecuteAttack3());
            Assert.Equal(1f, cooldowns.CalculateAbilityGaugeOne());

            // A gauge is remaining over total time, 1 right after use: after 0.5 s attack 1 shows
            // 0.5 / 1 = 0.5 and attack 4 3.5 / 4 = 0.875; cutting 1 s more gives 0 and 2.5 / 4 =
            // 0.625.
            play.Do("wait 0.5");
            Assert.Equal(0.5f, cooldowns.CalculateAbilityGaugeOne(), 3);
            Assert.Equal(0.875f, cooldowns.CalculateAbilityGaugeFour(), 3);
            cooldowns.ReduceCooldowns(1f);
            Assert.Equal(0f, cooldowns.CalculateAbilityGaugeOne());
            Assert.Equal(0.625f, cooldowns.CalculateAbilityGaugeFour(), 3);
            // Gauge one is already 0, yet the slot frees only after these 0.02 s; attack 4 still
            // has about 2.48 s, which the 2.6 s wait outlasts.
            play.Do("wait 0.02");
            Assert.True(cooldowns.CanExecuteAttack1());
            Assert.False(cooldowns.CanExecuteAttack4());
            play.Do("wait 2.6");
            Assert.True(cooldowns.CanExecuteAttack4());
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void BossPhasesFollowHealth()
        {
            Play play = Level().Do("wait 0.1");
            Boss_1 mini = Arrive<Boss_1>(play, 75f);
            Arrive<Boss_1_2>(play, 110f);
            // 5 keeps the mini-boss on its first attack, where 4 swaps it in the first test.
            mini.Health = 5f;
            play.Do("wait 0.1");
            Assert.Same(mini.AttackArray[0], Build.Get<Attack[]>(mini, "CurrentAttack")[0]);

            // The hero is back at the start, so only a phase change makes the true boss move.
            Boss_1_2 boss = CalmBoss();
            play.Do("wait 4");
            // Phase 2 starts between health 8 and 7 and phase 3 between 4 and 3; each entry speeds
            // the animator, to 1.5 and then to 1.85.
            boss.Health = 8f;
            play.Do("wait 0.1");
            Assert.Equal(1, Phase(boss));
            boss.Health = 7f;
            play.Do("wait 0.1");
            Assert.Equal(2, Phase(boss));
            Assert.Equal(1.5f, boss.AnimatorComponent.speed);
            Assert.Equal(EnumMachineStates.BossEnrage, boss.StateMachineComponent.GetStateName());
            Assert.True(boss.CurrentlyInvulnerable);

            play.Do("wait 2.1");
            boss.Health = 4f;
            play.Do("wait 0.1");
            Assert.Equal(2, Phase(boss));
            boss.Health = 3f;
            play.Do("wait 0.1");
            Assert.Equal(3, Phase(boss));
            Assert.Equal(1.85f, boss.AnimatorComponent.speed);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void DashGoesTowardTheFartherBoundaryStoppingShortOfIt()
        {
            Play play = Level().Do("wait 0.1");
            Arrive<Boss_1_2>(play, 110f);
            Boss_1_2 boss = CalmBoss();
            play.Do("wait 4.1");
            // From x 106 the dash heads for 143.25, the farther of 104.75 and 143.25, and from 140
            // for 104.75; z goes to the side opposite the boss's, -3 from 2 and 3 from -2.
            Put(boss, 106f, 2f);
            boss.Health = 7f;
            play.Do("wait 0.1");
            AssertDestination(boss, 143.25f, -3f);
            Assert.True(boss.LookingRight);
            // After 2.1 s the boss has passed x 115 on its way right.
            play.Do("wait 2.1");
            Assert.True(boss.transform.position.x > 115f);

            Put(boss, 140f, -2f);
            boss.Health = 3f;
            play.Do("wait 0.1");
            AssertDestination(boss, 104.75f, 3f);
            Assert.False(boss.LookingRight);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void BossesTakeOnePointAHitOnlyOnceVulnerable()
        {
            Play play = Level().Do("wait 0.1");
            Arrive<Boss_1>(play, 75f);
            Boss_1_2 boss = Arrive<Boss_1_2>(play, 110f);
            // Punched during its intro, the true boss reads 12.
            Punch(play, boss);
            Assert.Equal(12f, boss.Health);

            play.Do("wait 4");
            Attack slam = boss.AttackArray[1];
            // After the intro, the true boss's own slam costs one point on each boss, 12 to 11 and
            // the mini-boss's 10 to 9; with IsBossMode cleared, the slam's full AttackDamage
            // applies instead.
            boss.DamageControl(slam);
            Assert.Equal(11f, boss.Health);
            Play.Find<Boss_1>().DamageControl(slam);
            Assert.Equal(9f, Play.Find<Boss_1>().Health);
            Build.Set(boss, "IsBossMode", false);
            boss.DamageControl(slam);
            Assert.Equal(11f - slam.AttackDamage, boss.Health);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void CooldownGaugeClampsAtZeroAndTheSlotFreesOnTheNextUpdate()
        {
            Play play = Play.FromTitle();
            // Attack 3 has a 0.05 s cooldown, so 0.06 s runs it past zero: the gauge stays at 0,
            // not below, while CanExecuteAttack3 stays false until another update.
            SpecialAttackCooldownManager cooldowns = new SpecialAttackCooldownManager(1f, 1f, 0.05f, 1f);
            new GameObject("Cooldown Owner").AddComponent<CooldownOwner>().Cooldowns = cooldowns;
            cooldowns.ExecuteAttack3();
            play.Do("wait 0.06");
            Assert.Equal(0f, cooldowns.CalculateAbilityGaugeThree());
            Assert.False(cooldowns.CanExecuteAttack3());
            play.Do("wait 0.02");
            Assert.True(cooldowns.CanExecuteAttack3());

            cooldowns.ExecuteAttack2();
            // Cutting 5 s from a 1 s cooldown likewise gives a gauge of 0, not negative, and the
            // slot frees only after the next 0.02 s.
            cooldowns.ReduceCooldowns(5f);
            Assert.Equal(0f, cooldowns.CalculateAbilityGaugeTwo());
            Assert.False(cooldowns.CanExecuteAttack2());
            play.Do("wait 0.02");
            Assert.True(cooldowns.CanExecuteAttack2());
            Assert.Empty(Play.Errors);
        }
    }
}
