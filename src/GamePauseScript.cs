/*
 * Pauses and resumes gameplay when either of the first two Rewired players presses a button.
 * Pausing freezes the time scale, shows the pause menu, pauses the background music and locks
 * player input through PlayerManager. Update ranks the Start button: a finished level advances, a
 * game-over state returns to level 0, and otherwise the game pauses. UICancel resumes only while
 * paused. Start must run before Update, because Update reads levelManager.
 */
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class GamePauseScript : MonoBehaviour{

    private bool gameIsPaused;

    public GameObject pauseMenu;
    public AudioSource mainBGM;
    public AudioSource pauseSFX;

    private Rewired.Player RewiredControl;

    /// <summary>
    /// Public so other code can set it; Start resets it to false, and while it is true Start sends
    /// the game to level 0 instead of pausing.
    /// </summary>
    public bool inGameOver;

    private LevelManager levelManager;
    private PlayerManager playerManager;
    // Use this for initialization
    void Start () {
        RewiredControl = ReInput.players.GetPlayer(0);
        gameIsPaused = false;
        inGameOver = false;
        levelManager = FindObjectOfType<LevelManager>();
        playerManager = FindObjectOfType<PlayerManager>();
    }

    private void ActivatePause()
    {
        // A time scale of 0 stops deltaTime-driven motion and physics, but Update keeps running,
        // which is how UICancel is still read while paused.
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        mainBGM.GetComponent<AudioSource>().Pause();
        pauseSFX.Play();
        gameIsPaused = true;

        // Lock the player inputs
        playerManager.IsInputLocked = true;
        // GameObject.Find only returns active objects, so this lookup has to come after pauseMenu
        // is activated.
        Button ResumeButton = GameObject.Find("Resume Button").GetComponent<Button>();
        ResumeButton.Select();
    }

    public void DeactivatePause()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        mainBGM.GetComponent<AudioSource>().Play();
        gameIsPaused = false;

        // Unlock the player inputs
        playerManager.IsInputLocked = false;
    }

    bool IsButtonPressed(string buttonPressed)
    {
        return (ReInput.players.GetPlayer(0).GetButtonDown(buttonPressed) || ReInput.players.GetPlayer(1).GetButtonDown(buttonPressed));
    }

    // Update is called once per frame
    void Update () {

        // Only one branch runs per press, in this order, so a level that has ended or a game over
        // takes precedence over pausing.
        if (IsButtonPressed("Start"))
        {
            if (levelManager.LevelEnded)
            {
                levelManager.NextLevel();
            }
            else if( inGameOver )
            {
                levelManager.GoToLevel(0);
            }
            else if (!gameIsPaused)
            {
                ActivatePause();
            }
        }

        // This check runs after the Start check on every frame, so the frame that pauses does not
        // also unpause unless UICancel is pressed on that same frame.
        if (gameIsPaused)
        {
            if (IsButtonPressed("UICancel"))
            {
                DeactivatePause();
            }
        }
    }

    public bool isPaused()
    {
        return gameIsPaused;
    }

    public void ResumeGame()
    {
        DeactivatePause();
    }

    public void GoToMainMenu()
    {
        var levelManager = FindObjectOfType<LevelManager>();
        levelManager.GoToLevel(0);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void SkipCutscene()
    {
        var levelManager = FindObjectOfType<LevelManager>();
        levelManager.NextLevel();
    }
}
