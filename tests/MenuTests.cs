/*
 * Drives the menu-side scenes through Play, which boots the host either at the title or at a given
 * scene and then runs command strings in order: "wait" lets the given seconds pass, "press" sends
 * a named action under the number that later shows up in PlayerControllerID, and "click" activates
 * a named button. Each test then checks the active build index (0 title, 1 attract, 2 player
 * select, 3 cutscene, 4 level card, 5 level, 6 level clear, 7 credits), objects found by name or
 * type, and the captured log. Most tests end by asserting that no script exception was logged.
 */
using Example;
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scenes around the level: title, menu, attract, player select, cutscene, level card,
    /// level clear and credits, and the input manager.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Looked up anew on each read, so after a scene load it returns whichever PlayerManager
        /// exists then.
        /// </summary>
        private static PlayerManager Players
        {
            get { return Play.Find<PlayerManager>(); }
        }

        [Fact]
        public void StartOpensTheMenuWithEasySelectedAndCancelGoesBack()
        {
            // Start from controller 0 opens Main Menu with EventSystem focus on the easy button;
            // UICancel from controller 1 is still accepted, closing the menu and bringing the
            // title objects back.
            Play play = Play.FromTitle().Do("wait 0.1", "press 0 Start");
            Assert.True(GameObject.Find("Main Menu") != null);
            Assert.Equal("EZ Mode Button", EventSystem.current.currentSelectedGameObject.name);
            play.Do("press 1 UICancel");
            Assert.True(GameObject.Find("Main Menu") == null);
            Assert.True(GameObject.Find("Title Objects") != null);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void EasyAndNormalReachPlayerSelectOnlyAfterTheTransition()
        {
            // Submitting the focused easy button starts a transition: at 1.4 s the title is still
            // active, and by 1.6 s player select (2) has loaded without passing through attract.
            Play play = Play.FromTitle().Do("wait 0.1", "press 0 Start", "press 0 UISubmit", "wait 1.4");
            Assert.Equal(0, play.Scene);
            play.Do("wait 0.2");
            Assert.Equal(2, play.Scene);
            Assert.Equal(Helper.EnumDifficulty.Easy, Players.CurrentDifficulty);

            // The same 1.6 s path through the normal button also lands on player select, with Hard
            // as the stored difficulty.
            play = Play.FromTitle().Do("wait 0.1", "press 0 Start", "click Normal Mode Button", "wait 1.6");
            Assert.Equal(2, play.Scene);
            Assert.Equal(Helper.EnumDifficulty.Hard, Players.CurrentDifficulty);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void BossModeSeatsPlayerZeroAndReachesTheLevel()
        {
            // Boss mode bypasses player select, cutscene and level card, loading the level (5)
            // directly with controller 0 in the first slot and the second slot left null.
            Play play = Play.FromTitle().Do("wait 0.1", "press 0 Start", "click Boss Mode Button", "wait 1.6");
            Assert.Equal(5, play.Scene);
            Assert.Equal(0, Players.PlayerControllerID[0]);
            Assert.Null(Players.PlayerControllerID[1]);
            Assert.Equal(Helper.EnumDifficulty.Hard, Players.CurrentDifficulty);
        }

        [Fact]
        public void CreditsAndExit()
        {
            // Credits goes straight to scene 7, while Exit is checked only through Host.Quit being
            // set.
            Play play = Play.FromTitle().Do("wait 0.1", "press 0 Start", "click Credits Button");
            Assert.Equal(7, play.Scene);

            play = Play.FromTitle().Do("wait 0.1", "press 0 Start", "click Exit Button");
            Assert.True(play.Host.Quit);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheControlMapperShowsOnlyWhileOpenAndCloseGoesBackToTheMenu()
        {
            // Before the menu is open the mapper's close button is inactive, so the click is
            // refused with a host log line and the menu stays closed.
            Play play = Play.FromTitle().Do("wait 0.1", "click Control Mapper Close Button");
            Assert.Contains("[host] no active button named Control Mapper Close Button", play.Log);
            Assert.True(GameObject.Find("Main Menu") == null);

            // Opening the control mapper hides the main menu.
            play.Do("press 0 Start", "click Controls Button");
            Rewired.UI.ControlMapper.ControlMapper mapper = Play.Find<Rewired.UI.ControlMapper.ControlMapper>();
            Assert.True(mapper.isOpen);
            Assert.True(GameObject.Find("Main Menu") == null);
            // Start while the mapper is open must not bring the main menu back behind it.
            play.Do("press 0 Start");
            Assert.True(GameObject.Find("Main Menu") == null);
            // Closing hides the mapper's button and hands focus back to the easy button.
            play.Do("click Control Mapper Close Button");
            Assert.False(mapper.isOpen);
            Assert.True(GameObject.Find("Control Mapper Close Button") == null);
            Assert.Equal("EZ Mode Button", EventSystem.current.currentSelectedGameObject.name);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void IdleOnTheTitleLoadsAttractAndAButtonOrTheClipsEndReturns()
        {
            // After 20.1 s idle on the title, attract (1) loads and plays one of three clips,
            // whose name appears in the video log line.
            Play play = Play.FromTitle().Do("wait 20.1");
            Assert.Equal(1, play.Scene);
            VideoPlayer video = Play.Find<VideoPlayer>();
            Assert.Contains(video.clip.name, new[] { "attract_fight", "attract_boss", "attract_office" });
            Assert.Contains("[video] Video Screen plays " + video.clip.name, play.Log);
            // Jump from controller 1 counts as any button and returns to the title.
            play.Do("press 1 Jump");
            Assert.Equal(0, play.Scene);

            // A second idle spell reloads attract; waiting the clip's length plus 0.1 s lets it
            // end by itself, which also returns to the title with END OF DEMO in the log.
            play.Do("wait 20.1");
            play.Do("wait " + (Play.Find<VideoPlayer>().clip.length + 0.1));
            Assert.Equal(0, play.Scene);
            Assert.Contains("END OF DEMO", play.Log);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void APressOnTheTitleRestartsTheAttractWait()
        {
            // Worked timing: 15 s, a press, then 15 s more is 30 s in total but only 15 s since
            // the press, so the title remains; 5.1 s more makes 20.1 s since the press and attract
            // loads.
            Play play = Play.FromTitle().Do("wait 15", "press 0 Jump", "wait 15");
            Assert.Equal(0, play.Scene);
            play.Do("wait 5.1");
            Assert.Equal(1, play.Scene);
        }

        [Fact]
        public void KeyboardAndJoystickSeatBothPlayersAndSubmitStarts()
        {
            // Starts at player select on Easy with no seated players; Attack1 from controller 0
            // seats it in slot 0 and swaps that panel's JoinText for SelectedText.
            Play play = Play.At(2, Helper.EnumDifficulty.Easy).Do("wait 0.1", "press 0 Attack1");
            Assert.Equal(0, Players.PlayerControllerID[0]);
            Assert.True(GameObject.Find("Player 1 Panel").transform.Find("SelectedText").gameObject.activeSelf);
            Assert.False(GameObject.Find("Player 1 Panel").transform.Find("JoinText").gameObject.activeSelf);
            // Jump works as a join input too, seating controller 1 in slot 1.
            play.Do("press 1 Jump");
            Assert.Equal(1, Players.PlayerControllerID[1]);
            Assert.True(GameObject.Find("Player 2 Panel").transform.Find("Image").gameObject.activeSelf);
            // With both slots seated, UISubmit moves on to the cutscene (3).
            play.Do("press 0 UISubmit");
            Assert.Equal(3, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheSecondSlotTakesOnlyAnotherPlayerAndOnlySeatedPlayersStart()
        {
            // Controller 1 joining first takes slot 0; its second press must not also claim slot
            // 1, so slot 1 stays empty.
            Play play = Play.At(2, Helper.EnumDifficulty.Easy).Do("wait 0.1", "press 1 Attack1", "press 1 Attack2");
            Assert.Equal(1, Players.PlayerControllerID[0]);
            Assert.Null(Players.PlayerControllerID[1]);
            Assert.False(GameObject.Find("Player 2 Panel").transform.Find("SelectedText").gameObject.activeSelf);
            // UISubmit from controller 0, which is not seated, does not start the game; the scene
            // stays at 2 and controller 0 is seated in slot 1 instead.
            play.Do("press 0 UISubmit");
            Assert.Equal(2, play.Scene);
            Assert.Equal(0, Players.PlayerControllerID[1]);
        }

        private static string Dialog
        {
            // Takes the first UI Text found, which during the cutscene is read as the dialog box.
            get { return Play.Find<UnityEngine.UI.Text>().text; }
        }

        [Fact]
        public void TheCutsceneWalksItsLinesAndClipsThenLoadsTheNextScene()
        {
            // Starts in the cutscene with controller 0 seated, and records the animator's first
            // clip before anything is pressed.
            Play play = Play.At(3, Helper.EnumDifficulty.Easy, 0);
            Animator animator = Play.Find<CutsceneScript>().GetComponent<Animator>();
            System.Collections.Generic.List<string> clips = new System.Collections.Generic.List<string> { animator.GetCurrentAnimatorClipInfo(0)[0].clip.name };
            play.Do("wait 2.1");
            // The lines come through reflection from the non-public instance field cutsceneText,
            // so renaming that field breaks this test.
            string[] lines = (string[])typeof(CutsceneScript).GetField("cutsceneText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Play.Find<CutsceneScript>());
            Assert.Equal(21, lines.Length);
            Assert.Equal(lines[0], Dialog);
            // Each step submits once then waits 2.1 s; a clip name is appended only when it
            // differs from the last recorded, so clips holds the distinct sequence. The final
            // pass, past the last line, has no line to compare and instead leaves the scene.
            for (int line = 1; line <= lines.Length; line++)
            {
                play.Do("press 0 UISubmit");
                string clip = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
                if (clip != clips[clips.Count - 1]) clips.Add(clip);
                play.Do("wait 2.1");
                if (line < lines.Length) Assert.Equal(lines[line], Dialog);
            }
            Assert.Equal(new[] { "cutscene_1", "cutscene_2", "cutscene_3", "cutscene_4", "cutscene_5", "cutscene_6", "cutscene_7", "cutscene_8" }, clips);
            // The record scratch one-shot must be logged before the rock music starts.
            Assert.True(play.Log.IndexOf("one shot record_scratch") < play.Log.IndexOf("plays rock_music"));
            Assert.Equal(4, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void SubmitIsIgnoredWhileAClipPlaysAndSkipLeavesAtOnce()
        {
            // A submit at 1 s, while the opening clip still plays, is ignored, so 1.2 s later the
            // dialog shows the 8:55 AM text rather than having advanced; Skip then leaves for the
            // level card at once.
            Play play = Play.At(3, Helper.EnumDifficulty.Easy, 0).Do("wait 1", "press 0 UISubmit", "wait 1.2");
            Assert.Contains("8:55 AM\n ...", Dialog);
            play.Do("click Skip Button");
            Assert.Equal(4, play.Scene);
        }

        [Fact]
        public void TheLevelCardWaitsSevenSeconds()
        {
            // 6.9 s and then 7.1 s in total bracket the seven-second hold before the level (5)
            // loads.
            Play play = Play.At(4, Helper.EnumDifficulty.Easy, 0).Do("wait 6.9");
            Assert.Equal(4, play.Scene);
            play.Do("wait 0.2");
            Assert.Equal(5, play.Scene);
        }

        [Fact]
        public void LevelClearShowsTheTimeAndTheCreditsReturnToTheTitle()
        {
            Play play = Play.FromTitle().Do("wait 0.1");
            // Worked example: a stored completion time of (3, 7.6f) must display as 03:08, so the
            // 7.6 is not cut down to 07.
            Players.SetLevelCompletionTime(3, 7.6f);
            Play.Find<LevelManager>().GoToLevel(6);
            play.Do("wait 0.1");
            Assert.Equal("03:08", GameObject.Find("TimeValue").GetComponent<UnityEngine.UI.Text>().text);
            // Three Starts and a short wait still leave level clear active; the next Start opens
            // the credits.
            play.Do("press 0 Start", "press 0 Start", "press 0 Start", "wait 0.1");
            Assert.Equal(6, play.Scene);
            play.Do("press 0 Start");
            Assert.Equal(7, play.Scene);
            // After 15.2 s in the credits, Start from controller 1 returns to the title.
            play.Do("wait 15.2", "press 1 Start");
            Assert.Equal(0, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheInputManagerAndManagersAreKeptOnceAcrossLoads()
        {
            Play play = Play.FromTitle().Do("wait 0.1");
            // ReInput.isReady confirms the Rewired input manager is up; its non-public platform
            // field is read through Build.Get and expected to be Windows.
            Assert.True(ReInput.isReady);
            Assert.Equal(Rewired.Platforms.Platform.Windows, Build.Get<Rewired.Platforms.Platform>(Play.Find<InputManager>(), "platform"));
            LevelManager manager = Play.Find<LevelManager>();
            // Reloading the title must not duplicate InputManager or LevelManager, and the
            // LevelManager found afterwards is the same instance held before the load.
            manager.GoToLevel(0);
            play.Do("wait 0.1");
            Assert.Single(Play.FindAll<InputManager>());
            Assert.Single(Play.FindAll<LevelManager>());
            Assert.Same(manager, Play.Find<LevelManager>());
            Assert.Empty(Play.Errors);
        }
    }
}
