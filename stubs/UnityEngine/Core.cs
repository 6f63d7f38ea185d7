// Plain stand-in for the game engine: Time, Debug, Application, Resources, LayerMask, SystemInfo,
// the inspector attributes and the scene manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        private static float TimeScale = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Every frame here lasts exactly fixedDeltaTime, while Unity measures real frame time. So
        /// unscaledDeltaTime is always that value, and deltaTime is that value times timeScale: at
        /// the default 0.02 and a timeScale of 0.5, deltaTime is 0.01.
        /// </summary>
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return TimeScale; }
            set { TimeScale = Math.Max(0f, value); }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - Engine.LevelLoadTime; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = fixedDeltaTime * TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            TimeScale = 1f;
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message?.ToString() ?? "Null");
        }
    }

    public static class Application
    {
        /// <summary>
        /// Unity's player closes the application. This only logs and sets QuitRequested, which ends
        /// Engine.Run early, while frames stepped by hand with Engine.Step carry on.
        /// </summary>
        public static void Quit()
        {
            Engine.Log("[application] quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns the asset registered at path, or the component T on a registered prefab.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!Engine.ResourceAssets.TryGetValue(path, out Object asset))
            {
                return null;
            }
            if (asset is T found)
            {
                return found;
            }
            return asset is GameObject go ? go.GetComponent<T>() : null;
        }
    }

    public struct LayerMask
    {
        private static string[] Layers;

        /// <summary>
        /// Reads the layers list of ProjectSettings/TagManager.asset; -1 for an unknown name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (Layers == null)
            {
                Layers = ReadLayers();
            }
            return Array.IndexOf(Layers, layerName);
        }

        private static string[] ReadLayers()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
            List<string> layers = new List<string>();
            bool inLayers = false;
            foreach (string line in File.ReadAllLines(path))
            {
                string trimmed = line.Trim();
                if (trimmed == "layers:")
                {
                    inLayers = true;
                }
                else if (inLayers && trimmed.StartsWith("-"))
                {
                    layers.Add(trimmed.Substring(1).Trim());
                }
                else if (inLayers)
                {
                    break;
                }
            }
            return layers.Select(l => l.Length == 0 ? null : l).ToArray();
        }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Unity reports the hardware model here; this gives the operating system's platform name
        /// instead.
        /// </summary>
        public static string deviceModel { get { return Environment.OSVersion.Platform.ToString(); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings
        {
            get { return Engine.SceneCount; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.CurrentScene, name = Engine.SceneName(Engine.CurrentScene) };
        }

        /// <summary>
        /// The load is carried out at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        internal static void RaiseSceneLoaded(int index)
        {
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(GetActiveScene(), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Engine.ReportException(e);
                }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
