using System.Linq;
using UnityEngine;

/// <summary>
/// A trigger volume that starts an encounter on the first "Player" contact. Its GameObject name
/// becomes the encounter id matched against SpawnInfo.EncounterId.
/// </summary>
public class Encounter : MonoBehaviour
{
    private Managers.SpawnManager spawnManager;
    // Start is called before the first frame update
    void Start()
    {
        spawnManager = FindObjectOfType<Managers.SpawnManager>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        //If collider is hit by a player
        if(collision.transform.tag == "Player")
        {
            //Flag the spawnmanager as in encounter
            spawnManager.CurrentEncounter = gameObject.name;
            spawnManager.InEncounter = true;
            //Enable enemies that start off as inactive
            ActivateNPCs();
            //Begin spawning enemies
            ActivateSpawns();
            // Removing the BoxCollider means the encounter starts only once.
            Destroy(GetComponent<BoxCollider>());
        }
    }

    void ActivateSpawns()
    {
        // Only SpawnPoints under this encounter are handed over, and they all start together.
        spawnManager.SetSpawnPoints(GetComponentsInChildren<SpawnPoint>().ToList());
    }

    void ActivateNPCs()
    {
        EnemyNPC[] npcs = GetComponentsInChildren<EnemyNPC>();

        foreach (var item in npcs)
        {
            item.TriggerNPC();
        }
    }
}
