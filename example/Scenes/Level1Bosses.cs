using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The mini-boss at 80, the Boss1Trigger at 100 with the walk target at 110, and the true boss at
        /// 120 in its arena: CameraBoundary walls left and right, ScenarioBoundary walls front and back.
        /// </summary>
        private static void Level1Bosses()
        {
            MiniBoss();
            Boss1Trigger();
            TrueBoss();
            BossWall("Boss Left Boundary", "CameraBoundary", 102f, 0f, 0.5f, 10f);
            BossWall("Boss Right Boundary", "CameraBoundary", 146f, 0f, 0.5f, 10f);
            BossWall("Boss Back Boundary", "ScenarioBoundary", 124f, 5.25f, 44f, 0.5f);
            BossWall("Boss Front Boundary", "ScenarioBoundary", 124f, -5.25f, 44f, 0.5f);
        }

        /// <summary>
        /// Boss_1: one point a hit; below half health it swaps to its second attack and hops.
        /// </summary>
        private static void MiniBoss()
        {
            GameObject boss = EnemyPrefabs.EnemyBody<Boss_1, Boss1AI>("Mini Boss", 10f, 1.5f, 8f, 1.5f, 2.5f).At(80f, 0f, 0f);
            EnemyPrefabs.EnemyAttack(boss, "mini_boss_swing", 0.8f, 8);
            EnemyPrefabs.EnemyAttack(boss, "mini_boss_slam", 1.2f, 14, null, true);
            Build.Set(boss.GetComponent<Boss_1>(), "JumpVelocity", 6f);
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
        /// Boss_1_2, named "True Boss" so its own cleanup spares it. The intro at the level's start
        /// shows its message and ends in beginBossLogic; the death clip ends the level.
        /// </summary>
        private static void TrueBoss()
        {
            GameObject boss = EnemyPrefabs.EnemyBody<Boss_1_2, Boss1AI>("True Boss", 12f, 1.5f, 14f, 2f, 5f).At(120f, 0f, 0f);
            Attack slap = EnemyPrefabs.EnemyAttack(boss, "boss_slap_stamp", 3f, 12);
            Attack slam = EnemyPrefabs.EnemyAttack(boss, "boss_slam_stamp", 2.5f, 16, null, true);
            slap.Animation.AddEvent(new AnimationEvent { time = 1.5f, functionName = "StampTheFloor" });
            slam.Animation.AddEvent(new AnimationEvent { time = 1.2f, functionName = "StampTheFloor" });

            AnimationClip intro = Build.Clip("boss_intro", 4f, (0f, "StartLevelBoss"), (0f, "enemyIntroSound"), (3.5f, "hideBossUI"), (4f, "beginBossLogic"));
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
