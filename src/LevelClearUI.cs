/*
 * Plays the level-clear UI clips one after another, moving on when a clip's length runs out or
 * Start is pressed. It also shows the stored completion time. Awake starts the first clip by
 * moving CurrentPhase from -1 to 0. Once the sequence is past its last clip, Start loads the next
 * level.
 */
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class LevelClearUI : MonoBehaviour
{
    int CurrentPhase = -1;

    public Animator UIAnimator;

    public AnimationClip[] UIAnimationClips;

    float RemainingAnimationLength = 0f;

    private void Awake()
    {
        CurrentPhase = -1;

        NextClip();
    }

    bool IsButtonPressed(string buttonPressed)
    {
        return (ReInput.players.GetPlayer(0).GetButtonDown(buttonPressed) || ReInput.players.GetPlayer(1).GetButtonDown(buttonPressed));
    }

    void Start()
    {
        var timerText = GameObject.Find("TimeValue").GetComponent<Text>();
        timerText.text = FindObjectOfType<PlayerManager>().GetTimerScore();

    }
    // Update is called once per frame
    void Update ()
    {
        // With 3 clips, CurrentPhase reaches 3 after the third one, and from then on each Start
        // press calls NextLevel instead of advancing.
        if (CurrentPhase >= UIAnimationClips.Length)
        {
            if (IsButtonPressed("Start"))
            {
                // Find a level Manager
                var levelManager = FindObjectOfType<LevelManager>();
                levelManager.NextLevel();
            }
            return;
        }

        RemainingAnimationLength -= 1f * Time.deltaTime;

        // A Start press skips the rest of the current clip; the press that moves past the last
        // clip does not also load the level, because that needs a later press.
        if (RemainingAnimationLength <= 0f || IsButtonPressed("Start"))
        {
            NextClip();
        }
    }

    // Plays the next clip of the sequence
    void NextClip()
    {
        CurrentPhase++;

        // Past the last index nothing plays and the countdown keeps its old value, since Update
        // stops counting once the sequence has ended.
        if (CurrentPhase < UIAnimationClips.Length && CurrentPhase >= 0)
        {
            UIAnimator.Play(UIAnimationClips[CurrentPhase].name, -1, 0);

            RemainingAnimationLength = UIAnimationClips[CurrentPhase].length;
        }
    }
}
