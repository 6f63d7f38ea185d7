using UnityEngine;

namespace Example
{
    /// <summary>
    /// The build's scene list, each scene built in code with what its scripts look up.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene(0, "Title", Title);
            Engine.RegisterScene(1, "Attract", Attract);
            Engine.RegisterScene(2, "Player Select", PlayerSelectScene);
            Engine.RegisterScene(3, "Intro Cutscene", IntroCutscene);
            Engine.RegisterScene(4, "Level Card", LevelCard);
            Engine.RegisterScene(5, "Level 1", Level1);
            Engine.RegisterScene(6, "Level Clear", LevelClear);
            Engine.RegisterScene(7, "Credits", Credits);

            // The project's gravity, strong enough for the tupper's lob to land within its fuse.
            Physics.gravity = new Vector3(0f, -30f, 0f);

            // The layer collision matrix: the camera walls stop players only.
            int cameraBoundary = LayerMask.NameToLayer("CameraBoundary");
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(cameraBoundary, layer, layer != LayerMask.NameToLayer("Player"));
            }
        }

        private static AudioSource MainCamera(AudioClip pMusic)
        {
            GameObject camera = Build.Obj("Main Camera", null, "MainCamera");
            camera.AddComponent<Camera>();
            AudioSource music = camera.Audio(pMusic);
            music.loop = true;
            music.playOnAwake = true;
            return music;
        }
    }
}
