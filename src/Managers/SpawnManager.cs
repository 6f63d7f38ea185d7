using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Runs encounter spawning. It instantiates at most one queued SpawnInfo per frame while fewer
    /// than EnemyLimit "Enemy"-tagged objects exist. It ends the encounter once the spawn points
    /// are finished and every spawned enemy is gone.
    /// </summary>
    public class SpawnManager : MonoBehaviour
    {
        [SerializeField]
        internal int EnemyLimit = 4;

        internal string CurrentEncounter;

        internal bool InEncounter = false;

        private bool RecievingSpawnInfo = false;
        private List<SpawnInfo> spawnList;
        //there can be multiple spawn points in the level
        private List<SpawnPoint> spawnPointList;
        private GameObject[] activeEnemies;
        //List of enemies waiting to be spawned
        private List<GameObject> queueEnemies;
        //List of enemies already spawned
        private List<GameObject> instantiatedEnemies;

        //Start is called befor the first frame update
        void Start()
        {
            // The lists are built here so Update never reads them as null.
            CleanAllEncounterVariables();
        }

        public void CleanAllEncounterVariables()
        {
            spawnList = new List<SpawnInfo>();
            queueEnemies = new List<GameObject>();
            instantiatedEnemies = new List<GameObject>();
            spawnPointList = new List<SpawnPoint>();
            RecievingSpawnInfo = false;
            InEncounter = false;
        }

        // Update is called once per frame
        void Update()
        {
            // This is refreshed before the limit check, so an enemy destroyed last frame frees a
            // slot. It counts every "Enemy"-tagged object in the scene, not only ones spawned
            // here.
            CheckForEnemies();

            //If there is a spawn queued and enemy count is below the current limit
            if (spawnList.Count >   0 && activeEnemies.Length < EnemyLimit)
            {
                //Instantiate the enemy making it a child of its encounter object for cleanliness sake
                var newEnemy = Instantiate(spawnList[0].SpawnObject, spawnList[0].EncounterObject.transform);

                //Set its location to the queued location
                newEnemy.transform.position = spawnList[0].Location;
                // World position and rotation are applied after parenting to the encounter object.
                newEnemy.transform.rotation = spawnList[0].Rotation;
                //Destroy the spawn info once it has been called
                //Only add it to instantiated enemy list if it is an enemy, loadouts use special attack collider
                if (newEnemy.tag == "Enemy")
                {
                    instantiatedEnemies.Add(newEnemy);
                }

                // Removing the front entry after use keeps spawns in the order they were queued.
                spawnList.RemoveAt(0);
            }

            // All() is true for an empty spawn point list. Queued entries from other encounters do
            // not block this one from ending.
            if (spawnPointList.All(s => s.FinishSpawning == true) &&
               !spawnList.Where(s => s.EncounterId == CurrentEncounter).Any())
            {
                //If all of the instantiated enemies are null (we have killed all of the enemies)
                if (!instantiatedEnemies.Where(s => s != null || !s.Equals(null)).Any())
                {
                    
                    // Spawn points are destroyed so a finished encounter's points cannot start
                    // again.
                    foreach (var item in spawnPointList)
                    {
                        Destroy(item.gameObject);
                    }

                    //safeguard for clearing the list
                    spawnPointList = new List<SpawnPoint>();
                    // Clearing this lets MainCamera resume following on X.
                    InEncounter = false;
                    
                }
            }
        }
        /// <summary>
        /// Accepts a spawn info object and adds it to the list of spawns to perform
        /// </summary>
        /// <param name="info"></param>
        public void QueueSpawn(SpawnInfo info)
        {
            // Entries are consumed by Update strictly in the order added.
            spawnList.Add(info);
            queueEnemies.Add(info.SpawnObject);
        }

        /// <summary>
        /// Clears the spawn list and destroys any currently waiting spawn objects
        /// </summary>
        public void EndLevel()
        {
            // Pending spawns are dropped without being instantiated. Every "SpawnPoint"-tagged
            // object in the scene is destroyed, not just the current encounter's.
            spawnList = new List<SpawnInfo>();
            var spawns = GameObject.FindGameObjectsWithTag("SpawnPoint");
            foreach (var item in spawns)
            {
                Destroy(item);
            }
        }

        /// <summary>
        /// Finds and updates a list of all active enemies in the scene
        /// </summary>
        void CheckForEnemies()
        {
            activeEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        }

        /// <summary>
        /// Sets the current encounter spawn points
        /// </summary>
        /// <param name="spawns"></param>
        public void SetSpawnPoints(List<SpawnPoint> spawns)
        {
            spawnPointList = new List<SpawnPoint>();
            // The caller's list itself is kept, not a copy, and every point starts spawning at
            // once.
            spawnPointList = spawns;
            foreach (var item in spawnPointList)
            {
                item.StartSpawning();
            }
        }
    }
}
