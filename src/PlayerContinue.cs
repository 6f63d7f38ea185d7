using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one player's continue flow. On death it shows a countdown from 09 to 00, and Start during
/// it respawns the player. When it runs out, game over shows and Start or Reset goes to the main
/// menu.
/// </summary>
public class PlayerContinue : MonoBehaviour
{
    public GameObject continueHUD;
    public GameObject gameOverHUD;
    public GameObject pauseScriptHolder;
    public GameObject playerHUDStats;
    public GameObject enemyHUDStats;
    public GameObject playerHUDInventory;
    public Text continueCounterText;


    private Rewired.Player RewiredPlayer;

    //contiueCounter defines the current continue count (between 0 and 9)
    private int continueCounter;

    //by default(at game start) continue mode and game over are false
    private bool inContinueMode;
    private bool inGameOver;


    //whoever is holding this script object, pass them as currentPlayer
    public GameObject currentPlayer;

    // Start is called before the first frame update
    void Start()
    {
        // The Rewired player is looked up by the Player's PlayerId, so currentPlayer must be
        // assigned and carry a Player component.
        RewiredPlayer = ReInput.players.GetPlayer(currentPlayer.GetComponent<Player>().PlayerId);
        inContinueMode = false;
        inGameOver = false;
        // The countdown starts at 9 and is shown padded as "09".
        continueCounter = 9;

        continueCounterText.text = continueCounter.ToString("00");
    }

    //helper method to disable the player's ability to bring the pause menu up(when playing game over/continue events)
    public void disablePause()
    {
        pauseScriptHolder.GetComponent<GamePauseScript>().enabled = false;
    }

    //helper method to enable the player's ability to bring the pause menu up(when continuing the game from a continue or game over event)
    public void enablePause()
    {
        pauseScriptHolder.GetComponent<GamePauseScript>().enabled = true;
    }

    //methods to disable the player HUD
    public void disablePlayerHUD()
    {
        playerHUDStats.SetActive(false);
        enemyHUDStats.SetActive(false);
        playerHUDInventory.SetActive(false);
    }

    //methods to enable the player HUD
    public void enablePlayerHUD()
    {
        // Only stats and inventory are shown again. enemyHUDStats is left as it is.
        playerHUDStats.SetActive(true);
        playerHUDInventory.SetActive(true);

    }

    /////////////////////////////////////
    //call when player dies and does not continue
    public void callGameOver()
    {
        //disable the player HUD
        disablePlayerHUD();
        
        //lock the escape key(or pause key) to avoid pause trigger
        inGameOver = true; 

        //enable the game over message that shows up 
        continueHUD.SetActive(false);
        // From here on, inGameOver makes Update send Start or Reset to the main menu.
        gameOverHUD.SetActive(true);
    }

    public void playerRevival()
    {
        continueHUD.SetActive(false);
        enablePlayerHUD();
        // The continue prompt and HUD are restored before the player respawns.
        playerHasContinued();
    }
    /////////////////////////////////////

    /////////////////////////////////////
    //call when player chooses to continue
    public void playerHasContinued()
    {
        currentPlayer.GetComponent<Player>().PlayerRespawn();
        
    }
    /////////////////////////////////////

    /////////////////////////////////////
    //call when player loses all HP, health intialized to < 0  
    public void handleDeath()
    {
        //ensure that the player's ability to bring the escape pause menu is disabled
        disablePause();
        playerHUDInventory.SetActive(false);
        enemyHUDStats.SetActive(false);

        //Adding the continue option to the screen when death occurs
        continueHUD.SetActive(true);
        // This is set before the coroutine starts, because its loop runs only while inContinueMode
        // is true.
        inContinueMode = true;

        //Trigger coroutine for countdown(incrementally decrease counter by 1 each second), stops when counter hits 0
        // A countdown from an earlier death may still be waiting out its second.
        StopAllCoroutines();
        StartCoroutine(continueCountdown());

    }
    /////////////////////////////////////


    // Update is called once per frame
    void Update()
    {
        // Start revives only during a countdown. Clearing inContinueMode makes the coroutine's
        // loop stop at its next check.
        if (RewiredPlayer.GetButtonDown("Start") && inContinueMode)
        {
            inContinueMode = false;
            // Resetting to 9 means the running coroutine wakes to a non-negative counter, leaves
            // without calling game over, and the next death counts from 9 again.
            continueCounter = 9;
            playerRevival();
            enablePause();
        }


        if (inGameOver)
        {
            //If player is in game over phase, they can press Start or Reset to return to main menu
            if (RewiredPlayer.GetButtonDown("Start") || RewiredPlayer.GetButtonDown("Reset"))
            {
                // Both Start and Reset lead to the main menu once game over is showing.
                pauseScriptHolder.GetComponent<GamePauseScript>().GoToMainMenu();
            }
        }
    }

    /////////////////////////////////////
    //timer counter for continue decisions
    public IEnumerator continueCountdown()
    {
        //incrementally reduce counter until it hits zero
        while (continueCounter > -1 && inContinueMode)
        {
            // The value is shown and then decremented, so "09" down to "00" appears a second
            // apart. The counter reaches -1 and the loop ends one second after "00".
            continueCounterText.text = continueCounter.ToString("00");
            continueCounter = continueCounter - 1;
            yield return new WaitForSeconds(1.0f);
        }


        //if counter hits zero without continue, inContinueMode is set to false and gameover is triggered
        if (continueCounter < 0)
        {
            // A negative counter means the time ran out, not that the player continued.
            inContinueMode = false;
            callGameOver();
            yield break;
        }

    }
    
    /////////////////////////////////////

    





}
