using System.IO;
using System.Linq;
using Example;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Drives the example host as a player would and keeps what it printed.
    /// </summary>
    public class Play
    {
        public readonly Host Host = new Host();
        private readonly StringWriter Output = new StringWriter();

        public Play()
        {
            Engine.Output = Output;
        }

        public static Play FromTitle()
        {
            Play play = new Play();
            play.Host.Boot();
            return play;
        }

        /// <summary>
        /// Starts at scene with the slots seated as the menus would seat them.
        /// </summary>
        public static Play At(int scene, Helper.EnumDifficulty difficulty, params int[] players)
        {
            Play play = new Play();
            play.Host.BootAt(scene, difficulty, players);
            return play;
        }

        public Play Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.Execute(command);
            }
            return this;
        }

        public string Log
        {
            get { return Output.ToString(); }
        }

        public string Look()
        {
            return Host.Look();
        }

        public int Scene
        {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; }
        }

        public static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        public static T[] FindAll<T>() where T : Object
        {
            return Object.FindObjectsOfType<T>();
        }

        /// <summary>
        /// The scripts' exceptions, which the engine logs and survives; a test wants none.
        /// </summary>
        public static string Errors
        {
            get { return string.Join("\n", Engine.Exceptions.Select(e => e.ToString())); }
        }
    }
}
