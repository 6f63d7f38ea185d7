// Plain stand-in for the Rewired input library: a Player and its button and axis state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        private readonly HashSet<string> held = new HashSet<string>();
        private readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private int anyDownFrame = -1;

        internal Player(int id, Keyboard keyboard, Joystick[] joysticks)
        {
            this.id = id;
            controllers = new ControllerHelper(keyboard, joysticks);
        }

        public int id { get; }

        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName)
        {
            return held.Contains(actionName);
        }

        // A press and release set between the same two frames still counts as a press.
        public bool GetButtonDown(string actionName)
        {
            return downFrames.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        }

        public bool GetAnyButton()
        {
            return held.Count > 0;
        }

        public float GetAxis(string actionName)
        {
            return axes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        internal bool AnyButtonWentDown => anyDownFrame == Time.frameCount;

        // Input is set between frames, so a new press belongs to the next frame step.
        internal void SetButton(string actionName, bool down)
        {
            if (!down)
            {
                held.Remove(actionName);
            }
            else if (held.Add(actionName))
            {
                downFrames[actionName] = Time.frameCount + 1;
                anyDownFrame = Time.frameCount + 1;
            }
        }

        internal void SetAxis(string actionName, float value)
        {
            axes[actionName] = value;
        }

        internal void ReleaseAll()
        {
            held.Clear();
            axes.Clear();
        }

        internal void Clear()
        {
            ReleaseAll();
            downFrames.Clear();
            anyDownFrame = -1;
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper(Keyboard keyboard, Joystick[] joysticks)
            {
                Keyboard = keyboard;
                Joysticks = Array.AsReadOnly(joysticks);
            }

            public Keyboard Keyboard { get; }

            public int joystickCount => Joysticks.Count;

            public IList<Joystick> Joysticks { get; }
        }
    }
}
