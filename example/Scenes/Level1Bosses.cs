using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The mini-boss at 80, the Boss1Trigger at 100 with the walk target at 110, and the true boss at
        /// 120 in its arena: CameraBoundary walls left and right, ScenarioBoundary walls front and back.
        /// Each boss comes in through its spawn point when a player reaches it.
        /// </summary>
        private static void Level1Bosses()
        {
            GameObject bossSpawns = Build.Obj("Boss Spawns");
            BossSpawn("SpawnPoint Mini Boss", bossSpawns.transform, 80f, 20f, MiniBoss());
            Boss1Trigger();
            // Reached at the end of the Boss1Trigger walk to 110.
            BossSpawn("SpawnPoint True Boss", bossSpawns.transform, 120f, 22f, TrueBoss());
            BossWall("Boss Left Boundary", "CameraBoundary", 102f, 0f, 0.5f, 10f);
            BossWall("Boss Right Boundary", "CameraBoundary", 146f, 0f, 0.5f, 10f);
            BossWall("Boss Back Boundary", "ScenarioBoundary", 124f, 5.25f, 44f, 0.5f);
            BossWall("Boss Front Boundary", "ScenarioBoundary", 124f, -5.25f, 44f, 0.5f);
        }

        /// <summary>
        /// Boss_1: one point a hit; below half health it swaps to its second attack and hops.
        /// </summary>
        private static GameObject MiniBoss()
        {
            GameObject boss = EnemyPrefabs.EnemyBody<Boss_1, Boss1AI>("Mini Boss", 10f, 1.5f, 8f, 1.5f, 2.5f);
            EnemyPrefabs.EnemyAttack(boss, "mini_boss_swing", 0.8f, 8);
            EnemyPrefabs.EnemyAttack(boss, "mini_boss_slam", 1.2f, 14, null, true);
            Build.Set(boss.GetComponent<Boss_1>(), "JumpVelocity", 10.5f);
            return boss.Prefab();
        }

        /// <summary>
        /// Every player that touches it walks on its own to its first child.
        /// </summary>
        private static void Boss1Trigger()
        {
            GameObject trigger = Build.Obj("Boss1Trigger", null, "Boss1Trigger").At(100f, 1.5f, 0f);
            trigger.Box(1f, 3f, 10f, true);
            Build.Obj("Boss1 Walk Target", trigger.transform).At(10f, -1.5f, 0f);
        }

        /// <summary>
        /// Boss_1_2, named "True Boss" so its own cleanup spares its clone. The intro as it comes in
        /// shows its message and ends in beginBossLogic; the death clip ends the level.
        /// </summary>
        private static GameObject TrueBoss()
        {
            GameObject boss = EnemyPrefabs.EnemyBody<Boss_1_2, Boss1AI>("True Boss", 12f, 1.5f, 14f, 2f, 5f);
            Attack slap = EnemyPrefabs.EnemyAttack(boss, "boss_slap_stamp", 3f, 12);
            Attack slam = EnemyPrefabs.EnemyAttack(boss, "boss_slam_stamp", 2.5f, 16, null, true);
            slap.Animation.AddEvent(new AnimationEvent { time = 1.5f, functionName = "StampTheFloor" });
            slam.Animation.AddEvent(new AnimationEvent { time = 1.2f, functionName = "StampTheFloor" });

            // The message waits a moment into the clip: BossUIManager finds the Boss UI in Start,
            // which comes the frame after the boss is spawned.
            AnimationClip intro = Build.Clip("boss_intro", 4f, (0.1f, "StartLevelBoss"), (0f, "enemyIntroSound"), (3.5f, "hideBossUI"), (4f, "beginBossLogic"));
            AnimationClip enrageIdle = Build.Clip("boss_enrage_idle", 0.55f).Looping();
            AnimationClip enrageAttack = Build.Clip("boss_enrage_dash", 1.5f).Switches("Punch", 0.05f, 1.45f);
            AnimationClip death = Build.Clip("boss_death", 3f, (0f, "enemyDyingSFX"), (0.5f, "displayBossDeathMessage"), (3f, "callEndOFlevel"));
            EnemyPrefabs.AddClips(boss, intro, enrageIdle, enrageAttack, death);

            GameObject stamp = Build.Obj("Rejected Stamp", null, null, "EnemyAttackColliders");
            stamp.Box(2f, 1.5f, 2f, true).center = new Vector3(0f, 0.75f, 0f);
            stamp.Add<Attack>(("AttackDamage", 10), ("AttackType", Helper.AttackType.Melee), ("TargetStunDuration", 0.5f));

            Boss_1_2 script = boss.GetComponent<Boss_1_2>();
            Build.Set(script, "IntroAnimation", intro);
            Build.Set(script, "DeathAnimation", death);
            Build.Set(script, "AttackExchangeTime", 3f);
            Build.Set(script, "MinimumTimeBetweenAttacks", 0.5f);
            Build.Set(script, "IsBossMode", true);
            Build.Set(script, "TotalPhases", 3);
            Build.Set(script, "EnrageIdleAnimation", enrageIdle);
            Build.Set(script, "EnrageAttackAnimation", enrageAttack);
            Build.Set(script, "RejectedStamp", stamp.Prefab());
            Build.Set(script, "ComboWindow", 0.5f);
            boss.AddComponent<BossUIManager>();

            GameObject bossUI = Build.Obj("Boss UI");
            Build.Label("Boss Message", bossUI.transform).gameObject.SetActive(false);
            return boss.Prefab();
        }

        private static void BossSpawn(string pName, Transform pParent, float x, float pDetectionX, GameObject pBoss)
        {
            Build.Obj(pName, pParent, "SpawnPoint").At(x, 0f, 0f).Add<SpawnPoint>(
                ("IsTriggerByEncounter", false), ("SpawnCount", 1), ("SpawnObject", pBoss), ("TriggerTag", "Player"),
                ("DetectionDistanceX", pDetectionX), ("DetectionDistanceY", 6f), ("DetectionDistanceZ", 11f),
                ("SpawnDelayTime", 1f), ("SpawnStartDelayTime", 0.5f)).gameObject.Box(1f, 1f, 1f, true);
        }

        /// <summary>
        /// A trigger, so the walk into the arena passes through; only the boss's dash rays look for it.
        /// </summary>
        private static void BossWall(string pName, string pLayer, float x, float z, float sx, float sz)
        {
            Build.Obj(pName, null, null, pLayer).At(x, 1.5f, z).Box(sx, 5f, sz, true);
        }
    }
}
