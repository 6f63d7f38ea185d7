/*
 * Runs the title screen. Start, from either of the first two players, swaps the title objects for
 * the main menu, and UICancel swaps them back. Most menu choices set a difficulty and a level
 * index, then call SetTransition. SetTransition stops the camera audio, fires the "quitStart"
 * trigger and starts a 1.5-second countdown, which Update runs down until GoToSelectedLevel loads
 * the level. Player assignments are reset when the scene starts, and button input is ignored while
 * the Rewired control mapper is open.
 */
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Rewired.UI.ControlMapper;

public class StartSceneScript : MonoBehaviour{

    public Animator startUIAnim;

    private Rewired.Player RewiredControl;

    public GameObject MainMenuUI;
    public GameObject TitleObjects;

    private PlayerManager playerManager;

    private LevelManager levelManager;

    public AudioSource menuAudio;

    public AudioSource cameraAudio;

    public AudioClip easyClip;

    private float MaxTransitionDuration = 1.5f;
    private float TransitionDuration;

    private bool TransitionActivated = false;

    private int SelectedLevel;


    [SerializeField]
    private ControlMapper controlMapper;

    // Use this for initialization
    void Start () {
        RewiredControl = ReInput.players.GetPlayer(0);

        playerManager = FindObjectOfType<PlayerManager>();

        // Get the LevelManager and LoadLevel
        levelManager = FindObjectOfType<LevelManager>();

        // Reset players on start up
        playerManager.ResetPlayerAssignments();
    }

    bool IsButtonPressed(string buttonPressed)
    {
        return (ReInput.players.GetPlayer(0).GetButtonDown(buttonPressed) || ReInput.players.GetPlayer(1).GetButtonDown(buttonPressed));
    }

    // Update is called once per frame
    void Update()
    {
        // The extra conditions keep Start from reopening the menu while it is shown, during the
        // transition countdown or while the mapper is open.
        if (IsButtonPressed("Start") && !MainMenuUI.activeSelf && !TransitionActivated && !controlMapper.isOpen)
        {
            ActivateMainMenu();
        }

        // Returns from the menu to the title objects; it runs even when the menu is already
        // hidden.
        if (IsButtonPressed("UICancel") && !controlMapper.isOpen)
        {
            TitleObjects.SetActive(true);
            MainMenuUI.SetActive(false);
        }

        if (TransitionActivated)
        {
            // Example: at 60 fps the 1.5-second countdown lasts about 90 frames before the level
            // loads.
            TransitionDuration -= 1f * Time.deltaTime;

            if (TransitionDuration <= 0f)
            {
                GoToSelectedLevel();
            }
        }


    }

    void GoToSelectedLevel()
    {
        TransitionActivated = false;
        levelManager.GoToLevel(SelectedLevel);
    }

    private void ActivateMainMenu()
    {
        TitleObjects.SetActive(false);
        MainMenuUI.SetActive(true);
        // GameObject.Find only sees active objects, so the lookup comes after MainMenuUI is
        // activated.
        Button EZButton = GameObject.Find("EZ Mode Button").GetComponent<Button>();
        EZButton.Select();
    }


    public void LoadEasyMode()
    {
        menuAudio.PlayOneShot(easyClip, 0.5f);
        SetTransition();
        playerManager.CurrentDifficulty = Helper.EnumDifficulty.Easy;
        // Safe to set after SetTransition, since it is read only when the countdown ends.
        SelectedLevel = 2;
    }

    public void LoadNormalMode()
    {
        SetTransition();
        playerManager.CurrentDifficulty = Helper.EnumDifficulty.Hard;
        SelectedLevel = 2;
    }

    public void LoadBossMode()
    {
        SetTransition();
        playerManager.CurrentDifficulty = Helper.EnumDifficulty.Hard;
        SelectedLevel = 5;
        // Fills slot 0 with Rewired player id 0 directly, the way PlayerSelect would after a join.
        playerManager.PlayerControllerID[0] = 0;
    }

    public void LoadCredits()
    {
        SetTransition();
        // SelectedLevel is not set here, so if the countdown finishes while this scene is still
        // loaded, GoToSelectedLevel uses whatever value it already holds.
        levelManager.LoadCredits();
    }

    public void LoadControls()
    {
        MainMenuUI.SetActive(false);
        // The menu is hidden while the mapper is open, and CloseControlMapper brings it back and
        // reselects the EZ button.
        controlMapper.Open();
    }

    public void CloseControlMapper()
    {
        controlMapper.Close(true);
        ActivateMainMenu();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void SetTransition()
    {
        cameraAudio.Stop();
        startUIAnim.SetTrigger("quitStart");
        TransitionActivated = true;
        TransitionDuration = MaxTransitionDuration;
        // Only MainMenuUI is null-checked here; cameraAudio and startUIAnim are used without a
        // check.
        if (MainMenuUI != null)
        {
            MainMenuUI.SetActive(false);
        }
    }
}
