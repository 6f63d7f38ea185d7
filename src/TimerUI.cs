using Managers;
using UnityEngine;
using UnityEngine.UI;

//Timer to track the player's time in the story mode.
public class TimerUI : MonoBehaviour{

    private Text TimerText;

    private float seconds;

    private float minutes;

    /// <summary>
    /// Static, so it is shared by every TimerUI; Start clears it.
    /// </summary>
    private static bool TimerStopped;

	// Use this for initialization
	void Start () {
        TimerText = GetComponentInChildren<Text>();

        TimerStopped = false;
	}
	
	// Update is called once per frame
	void Update () {

        if (!TimerStopped)
        {
            // timeSinceLevelLoad is scaled time, so it stands still while paused. 125.7 s shows as
            // 02:05.
            minutes = (int)(Time.timeSinceLevelLoad / 60f);
            seconds = (int)(Time.timeSinceLevelLoad % 60f);
            TimerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }
	}

    public void StopTimer()
    {
        TimerStopped = true;

        var playerManager = FindObjectOfType<PlayerManager>();

        // Stores the values from the last Update, not the exact time of this call.
        playerManager.SetLevelCompletionTime(minutes, seconds);

        PlayerManager.RemoveAllPlayers();
    }
}
