using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Managers;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: registers the scenes, turns typed commands into input and frames,
    /// and prints what a player would see.
    /// </summary>
    public class Host
    {
        public bool Quit
        {
            get { return Engine.QuitRequested; }
        }

        public void Boot()
        {
            Engine.Reset();
            ReInput.Reset();
            Scenes.Register();
            Engine.Start(0);
        }

        /// <summary>
        /// Starts a run at scene index with the slots seated as the menus would seat them.
        /// </summary>
        public void BootAt(int scene, Helper.EnumDifficulty pDifficulty, params int[] pPlayers)
        {
            Boot();
            Engine.Step();
            PlayerManager playerManager = UnityEngine.Object.FindObjectOfType<PlayerManager>();
            playerManager.CurrentDifficulty = pDifficulty;
            for (int i = 0; i < pPlayers.Length; i++)
            {
                playerManager.PlayerControllerID[i] = pPlayers[i];
            }
            UnityEngine.Object.FindObjectOfType<LevelManager>().GoToLevel(scene);
            Engine.Step();
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            switch (words[0])
            {
                case "press":
                    ReInput.SetButton(int.Parse(words[1]), words[2], true);
                    Engine.Step();
                    ReInput.SetButton(int.Parse(words[1]), words[2], false);
                    break;
                case "hold":
                    if (IsAxis(words[2]))
                        ReInput.SetAxis(int.Parse(words[1]), words[2], words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 1f);
                    else
                        ReInput.SetButton(int.Parse(words[1]), words[2], true);
                    break;
                case "release":
                    if (IsAxis(words[2]))
                        ReInput.SetAxis(int.Parse(words[1]), words[2], 0f);
                    else
                        ReInput.SetButton(int.Parse(words[1]), words[2], false);
                    break;
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(string.Join(" ", words.Skip(1)));
                    break;
                case "look":
                    Engine.Log(Look());
                    break;
                case "quit":
                    Engine.Log("[host] quit");
                    Engine.QuitRequested = true;
                    break;
                default:
                    Engine.Log("[host] unknown command: " + words[0]);
                    break;
            }
        }

        private static bool IsAxis(string action)
        {
            return action == "Horizontal" || action == "Vertical";
        }

        /// <summary>
        /// A pointer click on the named active button, then one frame.
        /// </summary>
        public void Click(string name)
        {
            GameObject target = GameObject.Find(name);
            Button button = target != null ? target.GetComponent<Button>() : null;
            if (button == null || !button.interactable)
            {
                Engine.Log("[host] no active button named " + name);
                return;
            }
            Engine.Log("[ui] click " + name);
            button.onClick.Invoke();
            Engine.Step();
        }

        public string Look()
        {
            StringBuilder text = new StringBuilder();
            var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "scene {0} {1}, time {2:0.00}{3}", scene.buildIndex, scene.name, Time.timeSinceLevelLoad, Time.timeScale == 0 ? " (paused)" : ""));
            foreach (Player player in UnityEngine.Object.FindObjectsOfType<Player>())
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "player {0}: {1} at {2} facing {3}, state {4}, health {5}/{6}, stamina {7}/{8}, lives {9}",
                    player.PlayerId, player.name, player.transform.position, player.LookingRight ? "right" : "left", player.StateMachineComponent.GetStateName(),
                    player.Health, player.MaxHealth, player.CurrentStamina, player.MaxStamina, player.LifeCounter));
            }
            foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "enemy {0} at {1}, state {2}, health {3}/{4}{5}",
                    enemy.name, enemy.transform.position, enemy.StateMachineComponent.GetStateName(), enemy.Health, enemy.MaxHealth, enemy.IsDead ? " (dead)" : ""));
            }
            foreach (Text ui in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                text.AppendLine("text " + ui.name + ": " + ui.text.Replace("\n", " "));
            }
            foreach (TextMesh ui in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                text.AppendLine("text " + ui.name + ": " + ui.text);
            }
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected != null)
            {
                text.AppendLine("selected " + selected.name);
            }
            return text.ToString().TrimEnd();
        }
    }
}
