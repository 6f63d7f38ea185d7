/*
 * Lets up to two players join by pressing any button on a joystick or on the keyboard. The Rewired
 * player id that owns the device goes into PlayerManager.PlayerControllerID, slot 0 or slot 1, and
 * the matching PlayerUI panel switches to its selected look. Each frame, once Rewired is ready, it
 * first checks whether a joined player pressed UISubmit to start the next level, then handles join
 * presses. Slot 0 fills first, and slot 1 only takes a different player id.
 */
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelect : MonoBehaviour
{
    public GameObject[] PlayerUI;

    private PlayerManager playerManager;
    private LevelManager levelManager;

    private void Start()
    {
        playerManager = FindObjectOfType<PlayerManager>();
        levelManager = FindObjectOfType<LevelManager>();
    }

    private void Update()
    {
        // Until Rewired has initialized, no players or controllers are queried.
        if (!ReInput.isReady) return;

        ValidateStartGame();
        AssignJoysticksToPlayers();
    }

    private void ValidateStartGame() {
        // Each entry is a nullable player id and null means the slot is empty, so only players who
        // have joined can start the game.
        for (int i = 0; i < ReInput.players.playerCount; i++) {
            if (playerManager.PlayerControllerID[i] != null && ReInput.players.GetPlayer(playerManager.PlayerControllerID[i].Value).GetButtonDown("UISubmit")) {

                levelManager.NextLevel();
            }
        }
    }


    private void AssignJoysticksToPlayers()
    {
        var controllers = ReInput.controllers.Joysticks;
        for (int i = 0; i < controllers.Count; i++)
        {
            var j = controllers[i];
            if (j.GetAnyButtonDown())
            {
                var player = FindPlayerJoystick(j);
                // If the pressed joystick belongs to no Rewired player, the whole method returns,
                // so later joysticks and the keyboard are not checked this frame.
                if (player == null) return;
                LookForFreePlayers(player.id);
            }
        }

        Keyboard k = ReInput.controllers.Keyboard;
        if (k.GetAnyButtonDown()) 
        {
            var player = FindPlayerKeyboard(k);
            if (player == null) return;
            LookForFreePlayers(player.id);
        }
    }

    /// <summary>
    /// Example: a press by player id 0 fills slot 0; another press by id 0 changes nothing; a press
    /// by id 1 fills slot 1; after that, further presses are ignored.
    /// </summary>
    private void LookForFreePlayers(int playerID)
    {
        if (playerManager.PlayerControllerID[0] == null)
        {
            playerManager.PlayerControllerID[0] = playerID;
            PlayerUI[0].transform.Find("SelectedText").gameObject.SetActive(true);
            PlayerUI[0].transform.Find("JoinText").gameObject.SetActive(false);
            PlayerUI[0].transform.Find("Image").gameObject.SetActive(true);
        }
        else if (playerManager.PlayerControllerID[1] == null && playerManager.PlayerControllerID[0] != playerID)
        {
            playerManager.PlayerControllerID[1] = playerID;
            PlayerUI[1].transform.Find("SelectedText").gameObject.SetActive(true);
            PlayerUI[1].transform.Find("JoinText").gameObject.SetActive(false);
            PlayerUI[1].transform.Find("Image").gameObject.SetActive(true);
        }
     }

    private Rewired.Player FindPlayerJoystick(Joystick joystick) {
        var players = ReInput.players.Players;
        for (int i = 0; i < players.Count; i++) {
            // A player matches only when its first assigned joystick has the pressed joystick's
            // id; players with no joystick are skipped.
            if (players[i].controllers.joystickCount > 0 && players[i].controllers.Joysticks[0].id == joystick.id) {
                return players[i];
            }
        }
        return null;
    }

    private Rewired.Player FindPlayerKeyboard(Keyboard keyboard) {
        var players = ReInput.players.Players;
        for (int i = 0; i < players.Count; i++) {
            // Returns the first player whose Keyboard has the same id as the pressed keyboard.
            if (players[i].controllers.Keyboard.id == keyboard.id) {
                return players[i];
            }
        }
        return null;
    }
}
