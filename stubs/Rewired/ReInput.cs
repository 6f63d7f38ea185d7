// Plain stand-in for the Rewired input library: ReInput, its player and controller lists, and the host hooks.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        private static readonly Keyboard SharedKeyboard = new Keyboard(0, 0);
        private static readonly Joystick FirstJoystick = new Joystick(0, 1);

        // Player 1 gets a keyboard with another id and no owner, so it never matches the shared one.
        private static readonly Player[] AllPlayers =
        {
            new Player(0, SharedKeyboard, new Joystick[0]),
            new Player(1, new Keyboard(1, -1), new[] { FirstJoystick }),
        };

        public static bool isReady { get; internal set; }

        public static PlayerHelper players { get; } = new PlayerHelper();

        public static ControllerHelper controllers { get; } = new ControllerHelper();

        internal static InputManager_Base CurrentManager { get; set; }

        public static void SetButton(int playerId, string action, bool down)
        {
            AllPlayers[playerId].SetButton(action, down);
        }

        public static void SetAxis(int playerId, string action, float value)
        {
            AllPlayers[playerId].SetAxis(action, value);
        }

        public static void ReleaseAll()
        {
            foreach (Player player in AllPlayers)
            {
                player.ReleaseAll();
            }
        }

        // Lets a test start a fresh engine: no manager, not ready, no input at all.
        public static void Reset()
        {
            CurrentManager = null;
            isReady = false;
            foreach (Player player in AllPlayers)
            {
                player.Clear();
            }
        }

        internal static Player FindPlayer(int playerId)
        {
            return playerId >= 0 && playerId < AllPlayers.Length ? AllPlayers[playerId] : null;
        }

        public sealed class PlayerHelper
        {
            public int playerCount => AllPlayers.Length;

            public IList<Player> Players { get; } = Array.AsReadOnly(AllPlayers);

            public Player GetPlayer(int playerId)
            {
                return AllPlayers[playerId];
            }
        }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard => SharedKeyboard;

            public IList<Joystick> Joysticks { get; } = Array.AsReadOnly(new[] { FirstJoystick });
        }
    }
}
