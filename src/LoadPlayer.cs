/*
 * Spawns the player prefab that matches the current difficulty at this object's position, assigns
 * the Rewired player id and binds the player UI to it.
 */
using static Helper;
using Managers;
using UnityEngine;

public class LoadPlayer : MonoBehaviour {
    
    [SerializeField]
    private GameObject PlayerEasy;

    [SerializeField]
    private GameObject PlayerHard;

    [SerializeField]
    private PlayerUI PlayerUI;

    private PlayerManager playerManager;

    public Player LoadPlayerStats(int RewiredPlayerID)
    {
        playerManager = FindObjectOfType<PlayerManager>();

        // Any difficulty other than Easy uses the hard prefab.
        if (playerManager.CurrentDifficulty == EnumDifficulty.Easy)
        {
            return SpawnPlayer(PlayerEasy, RewiredPlayerID);
        }
        else
        {
            return SpawnPlayer(PlayerHard, RewiredPlayerID);
        }
    }

    private Player SpawnPlayer(GameObject playerToSpawn, int RewiredPlayerID)
    {
        GameObject SpawnedObject = Instantiate(playerToSpawn);
        SpawnedObject.transform.position = this.gameObject.transform.position;
        // The prefab needs a Player component for the id assignment and UI binding below.
        Player playerInfo = SpawnedObject.GetComponent<Player>();
        playerInfo.PlayerId = RewiredPlayerID;
        PlayerUI.myPlayer = playerInfo;
        PlayerUI.Initialize();
        return playerInfo;
    }

}
