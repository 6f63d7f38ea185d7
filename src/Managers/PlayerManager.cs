using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    /// <summary>
    /// Holds run-wide player state: controller slots, difficulty and the level time. PlayersInScene
    /// is static so the camera and others can read it without a reference.
    /// </summary>
    public class PlayerManager : MonoBehaviour
    {
        public bool IsInputLocked;
        public Helper.EnumDifficulty CurrentDifficulty;
        public static List<Player> PlayersInScene = new List<Player>();

        //Int of the Rewired Player ID
        public int?[] PlayerControllerID = new int?[2];

        //Timer time variables
        public float LevelMinutes = 0;
        public float LevelSeconds = 0;

        /// <summary>
        /// Find all players in the scene and trigger their stat load
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="mode"></param>
        public void LoadPlayers(Scene scene, LoadSceneMode mode)
        {
            // The signature matches SceneManager.sceneLoaded. Spawner i is paired with controller
            // slot i, and the array has two slots.
            var playerSpawnPoints = GameObject.FindGameObjectsWithTag("PlayerSpawner");

            if(playerSpawnPoints != null)
            {
                for (int i = 0; i < playerSpawnPoints.Length; i++)
                {
                    var player = PlayerControllerID[i];
                    // An unassigned slot hides its spawner, so no player appears for it.
                    if (player != null)
                        PlayersInScene.Add(playerSpawnPoints[i].GetComponent<LoadPlayer>().LoadPlayerStats((int)PlayerControllerID[i]));
                    else
                    {
                        playerSpawnPoints[i].SetActive(false);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Resets player player assignments to unassigned and clears the list of players in scene
        /// </summary>
        public void ResetPlayerAssignments()
        {
            // Both slots return to unassigned and the timer to zero, ready for a fresh run.
            PlayerControllerID = new int?[2];
            PlayersInScene = new List<Player>();
            LevelMinutes = 0;
            LevelSeconds = 0;
        }

        /// <summary>
        /// Removes player from the players in scene list
        /// </summary>
        /// <param name="idPlayer"></param>
        public static void RemovePlayer(int idPlayer)
        {
            //Remove the player from the recorded player list
            PlayersInScene.RemoveAll(x => x.PlayerId == idPlayer);
        }

        /// <summary>
        /// Removes all players from the players in scene list
        /// </summary>
        public static void RemoveAllPlayers()
        {
            // A new list is assigned rather than clearing the old one. Any reference taken earlier
            // still holds the old players.
            PlayersInScene = new List<Player>();
        }

        /// <summary>
        /// Sets the level timer
        /// </summary>
        /// <param name="pMinutes"></param>
        /// <param name="pSeconds"></param>
        public void SetLevelCompletionTime(float pMinutes, float pSeconds)
        {
            LevelMinutes = pMinutes;
            LevelSeconds = pSeconds;
        }

        /// <summary>
        /// Returns the timer text of the level
        /// </summary>
        /// <returns></returns>
        public string GetTimerScore()
        {
            // "00" pads to two digits and rounds the float. 3 minutes and 7.6 seconds shows as
            // "03:08".
            return LevelMinutes.ToString("00") + ':' + LevelSeconds.ToString("00");
        }
    }
}
