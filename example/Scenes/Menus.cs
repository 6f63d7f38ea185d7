using Managers;
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The input manager and the Managers object stand here and are kept across loads.
        /// </summary>
        private static void Title()
        {
            Build.Obj("Input Manager").AddComponent<InputManager>();
            GameObject managers = Build.Obj("Managers");
            managers.AddComponent<PlayerManager>();
            managers.AddComponent<LevelManager>();

            AudioSource music = MainCamera(Build.Sound("title_theme", 60f));

            Build.Obj("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = Build.Obj("Canvas");
            GameObject titleObjects = Build.Obj("Title Objects", canvas.transform);
            Build.Label("Press Start Text", titleObjects.transform, "PRESS START");
            GameObject mainMenu = Build.Obj("Main Menu", canvas.transform).Inactive();
            GameObject mapper = Build.Obj("Control Mapper", canvas.transform).Inactive();
            ControlMapper controlMapper = mapper.AddComponent<ControlMapper>();

            GameObject start = Build.Obj("Start Scene", canvas.transform);
            Animator startAnimator = start.Anim(Build.Clip("title_idle", 2f).Looping(), Build.Clip("quitStart", 1.5f));
            StartSceneScript script = start.Add<StartSceneScript>(
                ("startUIAnim", startAnimator),
                ("MainMenuUI", mainMenu),
                ("TitleObjects", titleObjects),
                ("menuAudio", start.Audio()),
                ("cameraAudio", music),
                ("easyClip", Build.Sound("easy_mode_voice", 1f)),
                ("controlMapper", controlMapper));

            Build.Button("EZ Mode Button", mainMenu.transform, script.LoadEasyMode);
            Build.Button("Normal Mode Button", mainMenu.transform, script.LoadNormalMode);
            Build.Button("Boss Mode Button", mainMenu.transform, script.LoadBossMode);
            Build.Button("Credits Button", mainMenu.transform, script.LoadCredits);
            Build.Button("Controls Button", mainMenu.transform, script.LoadControls);
            Build.Button("Exit Button", mainMenu.transform, script.ExitGame);
            Build.Button("Control Mapper Close Button", mapper.transform, script.CloseControlMapper);

            Build.Obj("Attract Timer").Add<AttractModeTimer>(("staticTime", 20f));
        }

        private static void Attract()
        {
            MainCamera(null);
            GameObject screen = Build.Obj("Video Screen");
            screen.Add<AttractMode>(
                ("clipOne", new VideoClip("attract_fight", 12.0)),
                ("clipTwo", new VideoClip("attract_boss", 10.0)),
                ("clipThree", new VideoClip("attract_office", 8.0)),
                ("myVideoPlayer", screen.AddComponent<VideoPlayer>()),
                ("myAudioSource", screen.Audio()));
        }

        private static void PlayerSelectScene()
        {
            MainCamera(Build.Sound("select_theme", 30f));
            GameObject canvas = Build.Obj("Canvas");
            GameObject[] panels = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                panels[i] = Build.Obj("Player " + (i + 1) + " Panel", canvas.transform);
                Build.Label("SelectedText", panels[i].transform, "PLAYER " + (i + 1) + " READY").gameObject.SetActive(false);
                Build.Label("JoinText", panels[i].transform, "PRESS ANY BUTTON TO JOIN");
                Build.Obj("Image", panels[i].transform).Inactive().AddComponent<Image>();
            }
            Build.Obj("Player Select").Add<PlayerSelect>(("PlayerUI", panels));
        }

        /// <summary>
        /// Eight clips; each one's end calls DonePlayingAnimation and the text method for its step,
        /// and the last one's EndScene.
        /// </summary>
        private static void IntroCutscene()
        {
            MainCamera(Build.Sound("office_ambience", 60f));
            Build.Obj("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = Build.Obj("Canvas");
            GameObject dialog = Build.Obj("Dialog", canvas.transform).Inactive();
            Build.Label("Dialog Text", dialog.transform);
            GameObject continueButton = Build.Obj("Continue Button", canvas.transform).Inactive();
            string[] textMethods = { "Cutscene1Text_A", "Cutscene2Text_A", "Cutscene3Text_A", "Cutscene3Text_B", "Cutscene3Text_C", "Cutscene3Text_C", "Cutscene4Text_A", "EndScene" };
            AnimationClip[] clips = new AnimationClip[8];
            for (int i = 0; i < clips.Length; i++)
            {
                float length = 2f;
                clips[i] = i < 7
                    ? Build.Clip("cutscene_" + (i + 1), length, (length, "DonePlayingAnimation"), (length, textMethods[i]))
                    : Build.Clip("cutscene_" + (i + 1), length, (length, textMethods[i]));
            }
            GameObject cutscene = Build.Obj("Cutscene", canvas.transform);
            cutscene.Add<CutsceneScript>(
                ("UIAnimator", cutscene.Anim(clips)),
                ("UIAnimationClips", clips),
                ("DialogUI", dialog),
                ("RockClip", Build.Sound("rock_music", 90f)),
                ("RecordScratch", Build.Sound("record_scratch", 1f)),
                ("ContinueButton", continueButton));
            GameObject skipHolder = Build.Obj("Skip Holder", canvas.transform);
            GamePauseScript skip = skipHolder.AddComponent<GamePauseScript>();
            skip.enabled = false;
            Build.Button("Skip Button", canvas.transform, skip.SkipCutscene);
        }

        private static void LevelCard()
        {
            MainCamera(Build.Sound("level_card_sting", 7f));
            Build.Label("Level Card Text", Build.Obj("Canvas").transform, "LEVEL 1: THE OFFICE");
            Build.Obj("Level Transition").AddComponent<level_1_transition>();
        }

        private static void LevelClear()
        {
            MainCamera(Build.Sound("level_clear_theme", 20f));
            GameObject canvas = Build.Obj("Canvas");
            Build.Label("TimeLabel", canvas.transform, "TIME");
            Build.Label("TimeValue", canvas.transform);
            GameObject ui = Build.Obj("Level Clear UI", canvas.transform);
            AnimationClip[] clips = { Build.Clip("level_clear_in", 1.5f), Build.Clip("level_clear_time", 2f), Build.Clip("level_clear_press_start", 1f) };
            ui.Add<LevelClearUI>(("UIAnimator", ui.Anim(clips)), ("UIAnimationClips", clips));
        }

        private static void Credits()
        {
            MainCamera(Build.Sound("credits_theme", 40f));
            GameObject canvas = Build.Obj("Canvas");
            Build.Label("TimeValue", canvas.transform);
            GameObject ui = Build.Obj("Credits UI", canvas.transform);
            AnimationClip[] clips = { Build.Clip("credits_team", 4f), Build.Clip("credits_art", 4f), Build.Clip("credits_music", 4f), Build.Clip("credits_thanks", 3f) };
            ui.Add<LevelClearUI>(("UIAnimator", ui.Anim(clips)), ("UIAnimationClips", clips));
        }
    }
}
