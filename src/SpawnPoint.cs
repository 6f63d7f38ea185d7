/*
 * Spawns a batch of objects at this point through the scene's SpawnManager. Start sizes the
 * BoxCollider to the detection distances and finds the manager. A collider with the matching tag
 * entering the trigger, or a direct StartSpawning call, starts a coroutine. The coroutine waits
 * SpawnStartDelayTime, queues SpawnCount spawns SpawnDelayTime apart, and then sets
 * FinishSpawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Managers;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField]
    private bool IsTriggerByEncounter;
    [SerializeField]
    private int SpawnCount;
    [SerializeField]
    private float DetectionDistanceX;
    [SerializeField]
    private float DetectionDistanceY;
    [SerializeField]
    private float DetectionDistanceZ;
    [SerializeField]
    private float SpawnDelayTime;
    [SerializeField] 
    private float SpawnStartDelayTime;
    [SerializeField]
    private GameObject SpawnObject;
    [SerializeField]
    private string TriggerTag;

    internal bool FinishSpawning;

    private IEnumerator SpawnCoroutine;
    private bool Spawning;
    private SpawnManager spawnManager;

    // Start is called before the first frame update
    void Start()
    {
        // A BoxCollider must already be on this object; its size becomes the detection area.
        BoxCollider mBoxCollider = this.gameObject.GetComponent<BoxCollider>();
        mBoxCollider.size = new Vector3(DetectionDistanceX, DetectionDistanceY, DetectionDistanceZ);

        this.spawnManager = FindObjectOfType<SpawnManager>();
        this.Spawning = false;
        this.FinishSpawning = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // Spawning is never set back to false, so the trigger starts at most one run.
        if (!this.IsTriggerByEncounter && other.tag == this.TriggerTag && !this.Spawning)
        {
            this.StartSpawning();
        }
    }

    public void StartSpawning()
    {
        this.SpawnCoroutine = this.Spawn();
        this.StartCoroutine(this.SpawnCoroutine);
        this.Spawning = true;
    }

    private IEnumerator Spawn()
    {
        // Start delay for spawning time to avoid flooding enemy input.
        yield return new WaitForSeconds(this.SpawnStartDelayTime);
        // SpawnCount itself is the loop counter and i stays 0. For example, 3 spawns are queued at
        // 0, d and 2d after the start delay, FinishSpawning is set at 3d, and SpawnCount ends at
        // 0, so a later run queues nothing.
        for (int i = 0; i < this.SpawnCount; )
        {
            // Each spawn takes this point's position, rotation and name, and its parent object, so
            // the point must have a parent.
            this.spawnManager.QueueSpawn(
                new SpawnInfo(
                    this.transform.position, 
                    this.SpawnObject, 
                    this.name, 
                    this.transform.rotation, 
                    this.transform.parent.gameObject));
            yield return new WaitForSeconds(SpawnDelayTime);
            this.SpawnCount -= 1;
        }

        this.FinishSpawning = true;
    }
}
