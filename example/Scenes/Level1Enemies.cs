using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The enemies' stretch of Level 1: one enemy to hit at 6, props from 10 to 25, the encounter
        /// around 30 to 45 with its camera trigger, and the door at 60 with a spawn point behind it.
        /// </summary>
        private static void Level1Enemies()
        {
            GameObject hitMe = EnemyPrefabs.EnemyBody<Enemy, BasicAI>("one enemy to hit", 30f, 1.2f, 3f).At(6f, 0f, 0f);
            EnemyPrefabs.EnemyAttack(hitMe, "punch", 0.6f, 5);

            // The encounter's enemies search far enough to find a player anywhere on the locked screen.
            GameObject basic = EnemyPrefabs.EnemyBody<Enemy, BasicAI>("Basic Enemy", 30f, 1.2f, 22f);
            EnemyPrefabs.EnemyAttack(basic, "punch", 0.6f, 5);
            basic.Prefab();
            GameObject stapler = EnemyPrefabs.EnemyBody<Enemy, RangeAI>("Stapler Enemy", 25f, 6f, 22f, 2f);
            EnemyPrefabs.EnemyAttack(stapler, "throw", 0.8f, 8, Boomerang());
            stapler.Prefab();
            // Stops where its lob comes down (13.5 ahead under the project's gravity).
            GameObject tupper = EnemyPrefabs.EnemyBody<Enemy, RangeAI>("Tupper Enemy", 25f, 13.5f, 22f, 2.5f);
            EnemyPrefabs.EnemyAttack(tupper, "lob", 0.8f, 12, Tupper());
            tupper.Prefab();
            GameObject speedster = EnemyPrefabs.EnemyBody<Enemy, SpeedsterAI>("Speedster Enemy", 20f, 1.2f, 22f, 1f, 4f);
            EnemyPrefabs.EnemyAttack(speedster, "dash_punch", 0.4f, 4);
            speedster.Prefab();

            Level1Props();

            // The encounter's name is its id; the camera trigger's parent name is read too.
            GameObject encounter = Build.Obj("Encounter 1").At(35f, 0f, 0f);
            encounter.Box(10f, 6f, 11f, true).center = new Vector3(0f, 3f, 0f);
            encounter.AddComponent<Encounter>();
            GameObject camTrigger = Build.Obj("CameraTrigger", encounter.transform, "CameraTrigger").At(0f, 0f, 0f);
            camTrigger.Box(1f, 40f, 40f, true);
            for (int i = 0; i < 2; i++)
            {
                GameObject npc = EnemyPrefabs.EnemyBody<EnemyNPC, BasicAI>("Office NPC " + (i + 1), 25f, 1.2f, 22f);
                EnemyPrefabs.EnemyAttack(npc, "punch", 0.6f, 5);
                AnimationClip intro = Build.Clip("intro", 0.6f, (0f, "enemyIntroSound"));
                EnemyPrefabs.AddClips(npc, intro);
                Build.Set(npc.GetComponent<EnemyNPC>(), "IntroAnimation", intro);
                npc.tag = "Untagged";
                npc.transform.Find("EnemyHealthUI").gameObject.SetActive(false);
                npc.transform.SetParent(encounter.transform, false);
                npc.At(4f + i * 2f, 0f, 2f - i * 4f);
            }
            EncounterSpawn("SpawnPoint A", encounter.transform, 9f, 2f, basic, 2, 1f);
            EncounterSpawn("SpawnPoint B", encounter.transform, 9f, -2f, stapler, 1, 3f);
            EncounterSpawn("SpawnPoint C", encounter.transform, -7f, 0f, speedster, 1, 5f);
            EncounterSpawn("SpawnPoint D", encounter.transform, 9f, 0f, tupper, 1, 7f);

            GameObject door = Build.Obj("Door").At(60f, 0f, 0f);
            AnimationClip open = Build.Clip("door_open", 0.5f);
            AnimationClip close = Build.Clip("door_close", 0.5f);
            door.Anim(Build.Clip("door_closed", 1f).Looping(), open, close);
            door.Box(1f, 3f, 11f, true).center = new Vector3(0f, 1.5f, 0f);
            door.Add<Door>(("OpenClip", open), ("CloseClip", close), ("CurrentOpenTime", 2f));
            // Started by a player walking up to the door; the spawn comes through it.
            GameObject doorSpawns = Build.Obj("Door Spawns");
            Build.Obj("SpawnPoint Door", doorSpawns.transform, "SpawnPoint").At(64f, 0f, 0f).Add<SpawnPoint>(
                ("IsTriggerByEncounter", false), ("SpawnCount", 2), ("SpawnObject", basic), ("TriggerTag", "Player"),
                ("DetectionDistanceX", 16f), ("DetectionDistanceY", 6f), ("DetectionDistanceZ", 11f),
                ("SpawnDelayTime", 1f), ("SpawnStartDelayTime", 0.5f)).gameObject.Box(1f, 1f, 1f, true);
        }

        private static void EncounterSpawn(string pName, Transform pEncounter, float x, float z, GameObject pObject, int pCount, float pStartDelay)
        {
            GameObject point = Build.Obj(pName, pEncounter, "SpawnPoint").At(x, 0f, z);
            point.Box(1f, 1f, 1f, true);
            point.Add<SpawnPoint>(("IsTriggerByEncounter", true), ("SpawnCount", pCount), ("SpawnObject", pObject),
                ("DetectionDistanceX", 1f), ("DetectionDistanceY", 1f), ("DetectionDistanceZ", 1f),
                ("SpawnDelayTime", 1.5f), ("SpawnStartDelayTime", pStartDelay));
        }

        private static GameObject Boomerang()
        {
            GameObject boomerang = Build.Obj("StaplerBoomerang", null, null, "EnemyAttackColliders");
            boomerang.Add<Attack>(("AttackType", Helper.AttackType.Range));
            boomerang.Box(0.6f, 0.4f, 1f, true);
            boomerang.AddComponent<SpriteRenderer>();
            boomerang.Add<StaplerBoomerang>(("BoomerangXDistanceValue", 8f), ("BoomerangSpeed", 10f), ("YOffset", 1f));
            return boomerang.Prefab();
        }

        private static GameObject Tupper()
        {
            GameObject explosion = Build.Obj("TupperExplosion", null, null, "EnemyAttackColliders");
            explosion.Add<Attack>(("AttackType", Helper.AttackType.Range));
            explosion.Box(3f, 3f, 3f, true);
            explosion.Anim(Build.Clip("tupper_explode", 0.68f));
            explosion.Prefab();
            GameObject tupper = Build.Obj("TupperAttack", null, null, "EnemyAttackColliders");
            tupper.AddComponent<Rigidbody>();
            // Held at hand height, clear of the floor it explodes on.
            tupper.Box(0.5f, 0.5f, 0.5f, true).center = new Vector3(0f, 0.8f, 0f);
            tupper.Add<Attack>(("AttackType", Helper.AttackType.Range));
            tupper.AddComponent<SpriteRenderer>();
            tupper.Add<TupperAttack>(("TupperExplosion", explosion));
            return tupper.Prefab();
        }
    }
}
