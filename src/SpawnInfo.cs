/*
 * Records one queued spawn: prefab, position, rotation, and its spawner and encounter.
 */
using UnityEngine;

public class SpawnInfo
{
    public Vector3 Location;
    public GameObject SpawnObject;
    public string SpawnerId;
    public GameObject EncounterObject;
    public string EncounterId;
    public Quaternion Rotation;

    public SpawnInfo(Vector3 location, GameObject spawnObject, string spawnerId, Quaternion rotation, GameObject encounterObject)
    {
        this.Location = location;
        this.SpawnObject = spawnObject;
        this.SpawnerId = spawnerId;
        // EncounterId copies the encounter object's name at construction, so a later rename does
        // not change it.
        this.EncounterId = encounterObject.name;
        this.Rotation = rotation;
        this.EncounterObject = encounterObject;
    }
}
