// Plain stand-in for the game engine's UI: Graphic, Text, Image, Selectable and Button, UnityEvent,
// and the event system's selection, which UISubmit from either input player clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        // The first active, enabled event system in the scene, or null when the scene has none.
        public static EventSystem current
        {
            get { return Engine.ActiveComponents<EventSystem>().FirstOrDefault(e => e.enabled); }
        }

        public GameObject currentSelectedGameObject
        {
            get { return UI.Selectable.Selected != null ? UI.Selectable.Selected.gameObject : null; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        private float FillAmount = 1f;

        public float fillAmount
        {
            get { return FillAmount; }
            set { FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : Behaviour
    {
        // One selection for the whole run, as the engine keeps it on its event system.
        internal static Selectable Selected;

        public bool interactable { get; set; } = true;

        public void Select()
        {
            Selected = this;
            Engine.Log("[ui] selected " + name);
        }

        internal static void ClearSelection()
        {
            Selected = null;
        }

        /// <summary>
        /// UISubmit pressed this frame by player 0 or 1 clicks the selected button, if it can be
        /// clicked, as the engine's input module does.
        /// </summary>
        internal static void ProcessInput()
        {
            Button button = Selected as Button;
            if (!ReInput.isReady || button == null || !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable)
            {
                return;
            }
            if (!ReInput.players.GetPlayer(0).GetButtonDown("UISubmit") && !ReInput.players.GetPlayer(1).GetButtonDown("UISubmit"))
            {
                return;
            }
            Engine.Log("[ui] click " + button.name);
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Engine.ReportException(e);
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
