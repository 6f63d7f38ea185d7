using Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The stage of Level 1: floor and walls on all four sides, the camera with its walls, the
        /// managers, pause menu, game over HUD, timer, damage numbers, the two player spawners and the
        /// pickups.
        /// </summary>
        private static void Level1Stage()
        {
            Build.Obj("Floor", null, null, "Scenario").At(70f, -0.5f, 0f).Box(160f, 1f, 10f);
            Build.Obj("Back Wall", null, "Terrain", "ScenarioBoundary").At(70f, 2f, 5.5f).Box(160f, 5f, 1f);
            Build.Obj("Front Wall", null, "Terrain", "ScenarioBoundary").At(70f, 2f, -5.5f).Box(160f, 5f, 1f);
            Build.Obj("Left Wall", null, "Terrain", "ScenarioBoundary").At(-10.5f, 2f, 0f).Box(1f, 5f, 12f);
            Build.Obj("Right Wall", null, "Terrain", "ScenarioBoundary").At(150.5f, 2f, 0f).Box(1f, 5f, 12f);

            AudioSource music = Level1Camera();
            Build.Obj("Spawn Manager").Add<SpawnManager>(("EnemyLimit", 4));
            Build.Obj("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = Build.Obj("Canvas");

            GameObject pauseMenu = Build.Obj("Pause Menu", canvas.transform).Inactive();
            Build.Label("Pause Text", pauseMenu.transform, "PAUSED");
            GameObject controller = Build.Obj("Game Controller", null, "GameController");
            GamePauseScript pause = controller.Add<GamePauseScript>(
                ("pauseMenu", pauseMenu),
                ("mainBGM", music),
                ("pauseSFX", controller.Audio(Build.Sound("pause_sfx", 0.5f))));
            Build.Button("Resume Button", pauseMenu.transform, pause.ResumeGame);
            Build.Button("Main Menu Button", pauseMenu.transform, pause.GoToMainMenu);
            Build.Button("Exit Button", pauseMenu.transform, pause.ExitGame);

            GameObject gameOverHUD = Build.Obj("Game Over HUD", canvas.transform).Inactive();
            Build.Label("Game Over Text", gameOverHUD.transform, "GAME OVER - PRESS START");
            GameObject gameOver = Build.Obj("Game Over Manager");
            gameOver.Add<GameOverManager>(
                ("gameOverHUD", gameOverHUD),
                ("pauseHolder", controller),
                ("MyAudioSource", gameOver.Audio()),
                ("GameOverAudioClip", Build.Sound("game_over_jingle", 3f)));

            GameObject timer = Build.Obj("Timer", canvas.transform);
            timer.AddComponent<TimerUI>();
            Build.Label("Timer Text", timer.transform, "00:00");

            GameObject damage = Build.Obj("DamageHolder").At(0f, 2.5f, 0f);
            damage.AddComponent<TextMesh>();
            damage.Add<DamageDisplay>(("animator", damage.Anim(Build.Clip("damage_number_rise", 0.8f))));
            Engine.RegisterResource("Prefabs/DamageHolder", damage.Prefab());

            GameObject easy = PlayerPrefabs.Player("PlayerEasy", 100f, 3);
            GameObject hard = PlayerPrefabs.Player("PlayerHard", 80f, 2);
            for (int i = 0; i < 2; i++)
            {
                Build.Obj("Player Spawner " + (i + 1), null, "PlayerSpawner").At(0f, 0f, -2f * i).Add<LoadPlayer>(
                    ("PlayerEasy", easy),
                    ("PlayerHard", hard),
                    ("PlayerUI", PlayerPanel(canvas.transform, i + 1)));
            }

            Pickup("Recovery Pickup 1", 3f, 4f);
            Pickup("Recovery Pickup 2", 3.5f, -4.5f);
        }

        /// <summary>
        /// Follows the players from x 3; its walls keep them on screen and its trigger meets the
        /// encounters' CameraTriggers.
        /// </summary>
        private static AudioSource Level1Camera()
        {
            AudioSource music = MainCamera(Build.Sound("level_1_theme", 120f));
            GameObject camera = music.gameObject.At(3f, 1f, -10f);
            Rigidbody body = camera.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            camera.Box(1f, 10f, 10f, true).center = new Vector3(0f, 0f, 10f);
            camera.Add<global::MainCamera>(("offset", 3f), ("negativeLimitX", 2.5f), ("positiveLimitX", 137f));
            foreach (var wall in new[] { ("RightCamWall", 9.5f), ("LeftCamWall", -9.5f) })
            {
                GameObject go = Build.Obj(wall.Item1, camera.transform, null, "CameraBoundary").At(wall.Item2, 0f, 10f);
                go.Box(1f, 20f, 12f);
            }
            return music;
        }

        private static PlayerUI PlayerPanel(Transform pCanvas, int pNumber)
        {
            GameObject panel = Build.Obj("Player " + pNumber + " HUD", pCanvas);
            GameObject enemyHud = Build.Obj("Enemy HUD", panel.transform).Inactive();
            return panel.Add<PlayerUI>(
                ("playerHealthbar", Build.Obj("Health Bar", panel.transform).AddComponent<Image>()),
                ("playerStaminabar", Build.Obj("Stamina Bar", panel.transform).AddComponent<Image>()),
                ("visualLifeCounter", Build.Label("Lives " + pNumber + "P", panel.transform)),
                ("enemyHud", enemyHud),
                ("enemyHealthBar", Build.Obj("Enemy Health Bar", enemyHud.transform).AddComponent<Image>()),
                ("currentEnemyName", Build.Label("Enemy Name", enemyHud.transform)));
        }

        /// <summary>
        /// Recovers health and stamina; its clip plays the sound and then removes it.
        /// </summary>
        private static void Pickup(string pName, float x, float z)
        {
            GameObject item = Build.Obj(pName).At(x, 0.5f, z);
            item.Box(0.6f, 0.6f, 0.6f, true);
            AnimationClip idle = Build.Clip("item_idle", 1f).Looping();
            AnimationClip get = Build.Clip("item_get_recovery", 0.5f, (0f, "playItemSound"), (0.5f, "deleteThisItem"));
            item.Add<PickupItem>(("itemAnim", item.Anim(idle, get)), ("itemAudio", item.Audio(Build.Sound("item_get", 0.5f))));
        }
    }
}
