using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story cutscene driven by UISubmit. CurrentPhase indexes UIAnimationClips and TextPhase indexes
/// cutsceneText; each submit advances one step and is ignored while a clip plays.
/// </summary>
public class CutsceneScript : MonoBehaviour{

    [SerializeField]
    private Animator UIAnimator;

    [SerializeField]
    private AnimationClip[] UIAnimationClips; //UI clips to play

    [SerializeField]
    private GameObject DialogUI;

    [SerializeField]
    private AudioClip RockClip;

    [SerializeField]
    private AudioClip RecordScratch;

    [SerializeField]
    private GameObject ContinueButton;

    //Text to determine what should be visible depending on the player's choice
    string[] cutsceneText = new string[] { "Year: Unknown. Month: Unknown. Time: 8:55 AM\n ..."
                                            , "Year: Unknown. Month: Unknown. Time: 8:55 AM \nDay: Friday the 13th.."
                                            , "Jerry Goodwin has been working for 7 extra hours non-stop on useless \nand senseless paperwork."
                                            , "The employees from the next shift are coming in with \nFRESHLY brewed pots of coffee"
                                            , "when suddenly...."
                                            , "The Head of HR appears."
                                            , "...but who's that person next to him?"
                                            , "HEAD OF HR: This is Shigoto Joberson, he's my new financial adviser"
                                            , "Shigoto: Gentlemen, today you will be divided into two groups:\n Decaf and Non-Decaf"
                                            , "Shigoto: And you Goodwin, your new job is to clean all the coffee pots..."
                                            , "...WITH YOUR TONGUE. >:D "
                                            , "</insert evil laugh here>"
                                            , "Jerry was scheduled for evaluation this friday so he kept quiet"
                                            , "but then..."
                                            , "HEAD OF HR: by the way...."
                                            , "First one who gets into my office gets a promotion!"
                                            , "At that moment.. Jerry decided to put away his regular agenda..."
                                            , "He will be first, beating Shigoto, HR and everyone else....\n and confront THE BOSS at the top floor"
                                            , "AND GET"
                                            , "THAT"
                                            , "PROMOTION!!"
    };

    /// <summary>
    /// Starts at -1 so the NextClip call in Awake plays clip 0. cutsceneText holds 21 lines (0 to
    /// 20), and every call that reads it must keep TextPhase in that range.
    /// </summary>
    int CurrentPhase = -1;
    int TextPhase = 0;

    bool PlayingText = false;
    bool PlayingAnimation = false;

    float RemainingAnimationLength = 0f;

    Text TextPanel = null;

    // Initialization
    void Awake()
    {
        CurrentPhase = -1;

        TextPhase = 0;

        //Start off on the first animation
        NextClip();
    }

    // Use this for initialization
    void Start () {

        TextPanel = DialogUI.GetComponentInChildren<Text>();
	}

    bool IsButtonPressed(string buttonPressed) {
        return (ReInput.players.GetPlayer(0).GetButtonDown(buttonPressed)  || ReInput.players.GetPlayer(1).GetButtonDown(buttonPressed));
    }

    // Update is called once per frame
    void Update () {
        // PlayingAnimation is set by NextClip and cleared only by DonePlayingAnimation, so a clip
        // that never calls it leaves submit ignored.
        if (IsButtonPressed("UISubmit") && !PlayingAnimation)
        {
            DetermineSceneState();
        }
	}

    // This is where I will determine the different parts of the cutscene to play and in which order
    void DetermineSceneState()
    {
        // Each submit advances TextPhase by one. Cases that call UpdateText show the new line at
        // once. Cases that call NextClip start the next clip with the dialog hidden, and one of
        // the CutsceneNText methods later shows cutsceneText[TextPhase]. For example, after clip 0
        // a submit at phase 0 shows line 1, and a submit at phase 1 starts clip 1 and sets
        // TextPhase to 2.
        switch (TextPhase)
        {
            case 0:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 1:
                //Go to the next animation frame, and update index of text, and update UI
                NextClip();
                TextPhase++;
                break;
            case 2:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 3:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 4:
                //Go to the next starting animation frame, and update index of text and update UI
                NextClip();
                TextPhase++;
                break;
            case 5:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 6:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 7:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 8:
                //Go to the next starting animation frame, and update index of text and update UI
                TextPhase++;
                NextClip();
                break;
            case 9:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 10:
                //Go to the next starting animation frame, and update index of text and update UI
                TextPhase++;
                NextClip();
                break;
            case 11:
                //Go to the next starting animation frame, and update index of text and update UI
                TextPhase++;
                NextClip();
                break;
            case 12:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 13:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 14:
                // The record scratch plays on this submit, together with line 15.
                PlayRecordScratch();
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 15:
                //Go to the next starting animation frame, and update index of text and update UI
                TextPhase++;
                NextClip();
                break;
            case 16:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 17:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 18:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 19:
                //Update the index of text and update the UI
                TextPhase++;
                UpdateText(TextPhase);
                break;
            case 20:
                //Go to the next starting animation frame, and update index of text and update UI
                TextPhase++;
                // This leaves TextPhase at 21, which no case handles, so later submits do nothing
                // here.
                NextClip();
                break;
        }
    }

    //Need to update the text on screen relative to to the action taken previously
    void UpdateText(int textArrayIndex)
    {
        // textArrayIndex must be 0 to 20. TextPanel is fetched in Start, so this cannot run before
        // Start.
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[textArrayIndex];

        PlayingText = true;
    }

    //this is enable the animation for the next part of the cutscene delegated by the player choice, which includes scrolling text
    void NextClip()
    {
        // Advanced even past the last clip. The range check then leaves the animator, dialog and
        // continue button untouched.
        CurrentPhase++;

        // Only change the current clip if the this phase is still valid and not negative to avoid causing a crash
        if (CurrentPhase < UIAnimationClips.Length && CurrentPhase >=0)
        {
            UIAnimator.Play(UIAnimationClips[CurrentPhase].name, -1, 0);

            RemainingAnimationLength = UIAnimationClips[CurrentPhase].length;

            PlayingAnimation = true;

            PlayingText = false;

            // The dialog and continue button stay hidden while the clip runs; DonePlayingAnimation
            // shows the button again.
            DialogUI.SetActive(false);

            ContinueButton.SetActive(false);
        }
    }

    //this is called at the end of every Animation
    //I call this to determine when to continue
    public void DonePlayingAnimation()
    {
        // Clearing this re-enables submit in Update.
        PlayingAnimation = false;

        ContinueButton.SetActive(true);
    }

    //Text reaction to player choice for fighting
    public void Cutscene1Text_A()
    {
        // Restarts the text at line 0, so the next submit shows line 1.
        TextPhase = 0;

        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;
    }

    //intro for the 2nd phase
    public void Cutscene2Text_A()
    {
        // Shows the line at the current TextPhase, which the preceding NextClip case has already
        // advanced. After a submit at phase 1, this shows line 2.
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;
    }

    public void Cutscene3Text_A()
    {
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;
    }

    public void Cutscene3Text_B()
    {
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;
    }

    public void Cutscene3Text_C()
    {
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;
    }

    private void PlayRecordScratch()
    {
        // Needs an object tagged MainCamera with an AudioSource. Stop halts the music, and
        // PlayOneShot still plays the scratch on the stopped source.
        AudioSource MainMusic = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        MainMusic.Stop();
        MainMusic.PlayOneShot(RecordScratch);
    }

    private void PlayRockMusic()
    {
        AudioSource MainMusic = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();

        // Replaces the camera's music clip, so the rock track plays from its start.
        MainMusic.clip = RockClip;

        MainMusic.Play();
    }

    //Starts Cutscene 4
    public void Cutscene4Text_A()
    {
        DialogUI.SetActive(true);

        TextPanel.text = cutsceneText[TextPhase];

        PlayingText = true;

        PlayRockMusic();
    }

    public void EndScene()
    {
        // Find a level Manager
        var levelManager = FindObjectOfType<LevelManager>();
        // Needs a LevelManager in the scene.
        levelManager.NextLevel();
    }
}
