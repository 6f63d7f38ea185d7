using System.Linq;
using Example;
using Managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Level 1's enemies, encounter and props (jobs 11, 12, 13 and 21) and the rules they rest on.
    /// </summary>
    public class Level1EnemyTests
    {
        private static Play Level()
        {
            return Play.At(5, Helper.EnumDifficulty.Easy, 0).Do("wait 0.1");
        }

        private static Player Hero
        {
            get { return Play.Find<Player>(); }
        }

        private static void Place(Component pActor, float x, float z)
        {
            pActor.transform.position = new Vector3(x, 0f, z);
        }

        /// <summary>
        /// An enemy prefab, taken from the encounter's spawn point that holds it, put at x, z.
        /// </summary>
        private static Enemy Spawn(string pPoint, float x, float z)
        {
            GameObject prefab = Build.Get<GameObject>(GameObject.Find(pPoint).GetComponent<SpawnPoint>(), "SpawnObject");
            GameObject enemy = Object.Instantiate(prefab);
            enemy.transform.position = new Vector3(x, 0f, z);
            return enemy.GetComponent<Enemy>();
        }

        private static void ClearEnemies(params string[] pKeep)
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy").Where(e => !pKeep.Contains(e.name)))
            {
                Object.Destroy(enemy);
            }
        }

        // Job 11: the enemy at x 6 finds the player, closes in and hits on its timer.
        [Fact]
        public void TheEnemyChasesAndHitsThePlayer()
        {
            Play play = Level().Do("hold 0 Horizontal 1", "wait 0.7", "release 0 Horizontal", "wait 7");
            Enemy enemy = GameObject.Find("one enemy to hit").GetComponent<Enemy>();
            Assert.True(enemy.transform.position.x < 5.5f);
            Assert.True(Hero.Health < Hero.MaxHealth);
            Assert.Contains("player_hit_light", play.Log);
            Assert.Empty(Play.Errors);
        }

        // Job 12: the encounter wakes its NPCs and spawn points, the camera stops at the trigger
        // and follows again once every spawned enemy is gone.
        [Fact]
        public void TheEncounterHoldsTheCameraUntilItsSpawnsAreCleared()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 28f, 0f);
            GameObject npc = GameObject.Find("Office NPC 1");
            Assert.Equal("Untagged", npc.tag);
            play.Do("hold 0 Horizontal 1", "wait 0.8", "release 0 Horizontal", "wait 0.5");
            SpawnManager spawns = Play.Find<SpawnManager>();
            MainCamera camera = Play.Find<MainCamera>();
            Assert.True(spawns.InEncounter);
            Assert.Equal("Encounter 1", spawns.CurrentEncounter);
            Assert.Equal("Enemy", npc.tag);
            Assert.True(npc.GetComponent<EnemyNPC>().isAggro);
            Assert.False(camera.cameraFollowX);
            bool spawned = false;
            for (int i = 0; i < 30 && spawns.InEncounter; i++)
            {
                spawned |= GameObject.Find("Basic Enemy(Clone)") != null;
                ClearEnemies();
                play.Do("wait 0.5");
            }
            Assert.False(spawns.InEncounter);
            Assert.True(camera.cameraFollowX);
            Assert.Null(GameObject.Find("SpawnPoint A"));
            Assert.True(spawned);
            Assert.Empty(Play.Errors);
        }

        // Job 13: the help box pops up once; the switch starts the fan, which falls, explodes on the
        // floor and is gone.
        [Fact]
        public void TheFanSwitchDropsTheFan()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 9f, 0f);
            play.Do("hold 0 Horizontal 1", "wait 0.3", "release 0 Horizontal");
            Assert.Null(Play.Find<HelpTextbox>());
            Assert.True(GameObject.Find("HelpTextbox").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("help_popup"));
            Place(Hero, 17.2f, 4f);
            play.Do("press 0 Attack1", "wait 0.5");
            Rigidbody fan = GameObject.Find("Fan").GetComponent<Rigidbody>();
            play.Do("wait 4");
            Assert.True(fan.transform.position.y < 1f);
            Assert.Contains("switch_click", play.Log);
            Assert.Contains("Fan plays one shot fan_explosion", play.Log);
            play.Do("wait 1");
            Assert.Null(GameObject.Find("Fan Holder"));
            Assert.Empty(Play.Errors);
        }

        // Job 21: hits, the knockdown and the death play the enemy's sounds from its clips; each
        // punch of the combo counts.
        [Fact]
        public void EnemyClipsCallTheSoundManager()
        {
            Play play = Level();
            Enemy enemy = GameObject.Find("one enemy to hit").GetComponent<Enemy>();
            enemy.Health = 20;
            Place(enemy, 1.5f, 0f);
            play.Do("press 0 Attack1", "wait 0.35", "press 0 Attack1", "wait 0.35", "press 0 Attack1", "wait 2");
            Assert.Equal(1f, enemy.Health);
            enemy.Health = 1f;
            Place(enemy, 1.5f, 0f);
            play.Do("press 0 Attack1", "wait 0.5", "press 0 Attack1", "wait 1.5");
            foreach (string sound in new[] { "enemy_hit_light", "enemy_hit_heavy", "enemy_jump", "enemy_land", "enemy_die" })
            {
                Assert.Contains("one enemy to hit plays one shot " + sound, play.Log);
            }
            Assert.Null(GameObject.Find("one enemy to hit"));
            Assert.Empty(Play.Errors);
        }

        private static bool Seen(Play pPlay, float pSeconds, System.Func<bool> pCondition)
        {
            for (float t = 0f; t < pSeconds; t += 0.05f)
            {
                pPlay.Do("wait 0.05");
                if (pCondition())
                {
                    return true;
                }
            }
            return false;
        }

        // Job 11, ranged: the stapler enemy lines up; its boomerang hits going out and coming back.
        [Fact]
        public void TheBoomerangHitsGoingAndComing()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 50f, 0f);
            Spawn("SpawnPoint B", 55f, 1.5f);
            Assert.True(Seen(play, 4f, () => GameObject.Find("StaplerBoomerang(Clone)") != null));
            Assert.True(Seen(play, 3f, () => GameObject.Find("StaplerBoomerang(Clone)") == null));
            Assert.Equal(Hero.MaxHealth - 16, Hero.Health);
            Assert.Empty(Play.Errors);
        }

        // Job 11, ranged: thrown from the tupper enemy's stop range, the lob comes down on the player
        // within its fuse and explodes; the explosion is gone 0.68 s later.
        [Fact]
        public void TheTupperLobLandsOnThePlayerAtTheStopRange()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 45f, 0f);
            Enemy tupper = Spawn("SpawnPoint D", 45f + 13.5f, 0f);
            Assert.True(Seen(play, 6f, () => GameObject.Find("TupperExplosion(Clone)") != null));
            Vector3 explosion = GameObject.Find("TupperExplosion(Clone)").transform.position;
            Assert.InRange(explosion.x, 44f, 46f);
            Assert.InRange(explosion.y, -1f, 2f);
            Assert.Equal(Hero.MaxHealth - 12, Hero.Health);
            play.Do("wait 0.7");
            Assert.Null(GameObject.Find("TupperExplosion(Clone)"));

            // Rising into the player's feet, it touches the player and the floor in one step and
            // still explodes once.
            GameObject lob = Object.Instantiate(tupper.AttackArray[0].Projectile);
            lob.transform.position = Hero.transform.position + new Vector3(0f, -1f, 0f);
            play.Do("wait 0.02");
            Assert.Single(Play.FindAll<Attack>(), a => a.name == "TupperExplosion(Clone)");
            Assert.Empty(Play.Errors);
        }

        // Job 11: a player walks through the door shut; the spawn behind it walks through and opens it.
        [Fact]
        public void TheDoorOpensForEnemiesOnly()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 58f, 0f);
            Animator door = GameObject.Find("Door").GetComponent<Animator>();
            play.Do("hold 0 Horizontal 1", "wait 0.6", "release 0 Horizontal", "hold 0 Horizontal -1", "wait 0.8", "release 0 Horizontal");
            Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("door_closed"));
            Assert.True(Seen(play, 5f, () => door.GetCurrentAnimatorStateInfo(0).IsName("door_open")));
            Assert.True(Seen(play, 3f, () => Play.FindAll<Enemy>().Any(e => e.transform.position.x < 59f)));
            ClearEnemies();
            play.Do("wait 1.9");
            Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("door_open"));
            play.Do("wait 0.2");
            Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("door_close"));
            Assert.Empty(Play.Errors);
        }

        // Job 13: the hazard does nothing to an enemy until a player hits it, then flies into one.
        [Fact]
        public void TheHazardHurtsEnemiesOnlyOnceHit()
        {
            Play play = Level();
            ClearEnemies();
            Enemy first = Spawn("SpawnPoint A", 23f, 0f);
            play.Do("wait 0.1");
            Assert.Equal(first.MaxHealth, first.Health);
            Object.Destroy(first.gameObject);
            Place(Hero, 22.2f, 0f);
            Enemy second = Spawn("SpawnPoint A", 27f, 0f);
            play.Do("press 0 Attack1", "wait 0.6");
            Assert.True(Play.Find<ProyectileScript>().HasBeenHit);
            Assert.Equal(second.MaxHealth - 10, second.Health);
            Assert.Empty(Play.Errors);
        }

        // Job 13: the GoGo prompt waits while any enemy is left, then plays on Screen UI.
        [Fact]
        public void TheGoGoPromptWaitsForAClearScreen()
        {
            Play play = Level();
            ClearEnemies("one enemy to hit");
            Place(GameObject.Find("one enemy to hit").transform, 40f, 0f);
            play.Do("wait 5.2");
            Assert.DoesNotContain("gogo_voice", play.Log);
            ClearEnemies();
            play.Do("wait 3.2");
            Assert.Contains("GoGo Prompt plays one shot gogo_voice", play.Log);
            Assert.True(GameObject.Find("Screen UI").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("gogo_prompt"));
            Assert.Empty(Play.Errors);
        }

        // Rule: spawns wait while the Enemy-tagged count is at the limit (the enemy at 6 counts
        // too), and the encounter lasts while a spawn point still has spawns to make.
        [Fact]
        public void SpawnsKeepToTheLimitAndTheEncounterOutlastsItsEnemies()
        {
            Play play = Level();
            Place(Hero, 31f, 0f);
            play.Do("wait 3");
            Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
            Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "Basic Enemy(Clone)");
            Object.Destroy(GameObject.Find("Office NPC 1"));
            Object.Destroy(GameObject.Find("Office NPC 2"));
            play.Do("wait 0.5");
            Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.name == "Basic Enemy(Clone)"));
            ClearEnemies();
            play.Do("wait 0.5");
            Assert.True(Play.Find<SpawnManager>().InEncounter);
            Assert.Empty(Play.Errors);
        }

        // Rule: in reach, the enemy waits TimeBetweenAttacks, attacks once, and searches again; a
        // diagonal stop still reaches the player.
        [Fact]
        public void TheEnemyAttacksOnceATimer()
        {
            Play play = Level();
            Enemy enemy = GameObject.Find("one enemy to hit").GetComponent<Enemy>();
            Place(enemy, 0.4f, 1.1f);
            play.Do("wait 1.3");
            Assert.Equal(Helper.EnumMachineStates.ComboReady, enemy.StateMachineComponent.GetStateName());
            Assert.Equal(Hero.MaxHealth, Hero.Health);
            play.Do("wait 0.6");
            Assert.Equal(Hero.MaxHealth - 5, Hero.Health);
            play.Do("wait 1.3");
            Assert.Equal(Hero.MaxHealth - 5, Hero.Health);
            play.Do("wait 1.2");
            Assert.Equal(Hero.MaxHealth - 10, Hero.Health);
            Assert.Empty(Play.Errors);
        }

        // Rule: a processed hit makes the enemy skip the next trigger event of that physics step
        // only, so the next punch counts again.
        [Fact]
        public void AProcessedHitSkipsOnlyTheRestOfItsStep()
        {
            Play play = Level();
            Enemy enemy = GameObject.Find("one enemy to hit").GetComponent<Enemy>();
            Place(enemy, 1.5f, 0f);
            play.Do("press 0 Attack1", "wait 1");
            Assert.Equal(25f, enemy.Health);
            play.Do("press 0 Attack1", "wait 1");
            Assert.Equal(20f, enemy.Health);
            Assert.Empty(Play.Errors);
        }

        // Rule: each hit short of MaxHP warns (the printer hides a piece in its order), loadout
        // hits don't count, and the last hit reacts: the printer breaks.
        [Fact]
        public void ThePrinterWarnsThenBreaks()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 11.6f, 3f);
            GameObject printer = GameObject.Find("Printer");
            play.Do("press 0 Attack1", "wait 0.5");
            Assert.False(printer.transform.GetChild(3).gameObject.activeSelf);
            Assert.True(printer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("printer_warning"));
            play.Do("press 0 Attack2", "wait 0.8");
            Assert.Equal(6, printer.GetComponent<Printer>().HP);
            for (int i = 0; i < 5; i++)
            {
                play.Do("press 0 Attack1", "wait 0.5");
            }
            Assert.Equal(new[] { 0, 1, 6 }, Enumerable.Range(0, 9).Where(i => printer.transform.GetChild(i).gameObject.activeSelf));
            Assert.Equal(6, play.Log.Split("plays printer_warning").Length - 1);
            play.Do("press 0 Attack1", "wait 1.2");
            Assert.Contains("printer_break", play.Log);
            Assert.Null(GameObject.Find("Printer"));
            Assert.Empty(Play.Errors);
        }

        // Rule: the secretary warns twice, then turns to the side of the hit that made her react,
        // slaps (the player dies at once, every life gone) and is back to full HP.
        [Fact]
        public void TheSecretarySlapsTowardTheLastHit()
        {
            Play play = Level();
            ClearEnemies();
            Place(Hero, 15.2f, -3f);
            play.Do("press 0 Attack1", "wait 0.5", "press 0 Attack1", "wait 0.5");
            Place(Hero, 17f, -3f);
            play.Do("hold 0 Horizontal -1", "wait 0.02", "release 0 Horizontal", "press 0 Attack1", "wait 0.6");
            Secretary secretary = Play.Find<Secretary>();
            Assert.Equal(3, secretary.HP);
            Assert.Equal(0, Hero.LifeCounter);
            Assert.Contains("secretary_slap", play.Log);
            Assert.Equal(2, play.Log.Split("plays secretary_hey").Length - 1);
            Assert.Empty(Play.Errors);
        }
    }
}
