// Plain stand-in for the game engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string ObjectName = "";
        internal bool IsDestroyed;

        public virtual string name
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed;
            bool bNull = b is null || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other is null)
            {
                return IsDestroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the name alone; Unity's Object.ToString adds the type in brackets, as in
            // "Player (UnityEngine.GameObject)".
            return name;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.KeepOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Engine.Instantiate(original, parent, worldPositionStays);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveComponents<Component>().OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.ActiveComponents<Component>().OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool KeepOnLoad;
        // Prefabs and other assets live outside the scene: nothing finds, updates or destroys them.
        internal bool IsAsset;
        private string Tag = "Untagged";

        /// <summary>
        /// A plain field that takes any int; in Unity, layer is a property that rejects values
        /// outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.GO = this;
            Components.Add(t);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return Tag; }
            // Any string is taken here; Unity throws when the tag is not defined in the project's
            // tag list.
            set { Tag = value; }
        }

        public bool activeSelf
        {
            get { return ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return ActiveSelf && !IsDestroyed && !IsAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string tag)
        {
            return Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            ActiveSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Engine.CreateComponent(type);
            c.GO = this;
            Components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Activate(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Components)
            {
                if (c is T t && !c.IsDestroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsDestroyed);
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => !c.IsDestroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// This object is searched whatever its state; below it, only active children unless
        /// includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, found, includeInactive);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> found, bool includeInactive)
        {
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.Children)
            {
                if (includeInactive || child.gameObject.ActiveSelf)
                {
                    CollectInChildren(child.gameObject, found, includeInactive);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too; Unity's GetComponentInParent without
            // includeInactive skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also takes a path with '/' and walks down
            // the hierarchy along it.
            return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just finds nothing here; Unity throws for it.
            return Engine.ActiveObjects().Where(go => go.Tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.ActiveObjects().FirstOrDefault(go => go.Tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject GO;
        internal bool ActiveNow;

        // Called by the engine when this component's object becomes active or inactive in the
        // scene, for the engine's own components (scripts get Awake, OnEnable and OnDisable).
        internal virtual void OnActivated()
        {
        }

        internal virtual void OnDeactivated()
        {
        }

        public GameObject gameObject
        {
            get { return GO; }
        }

        public Transform transform
        {
            get { return GO?.transform; }
        }

        public override string name
        {
            get { return GO != null ? GO.name : base.name; }
            set
            {
                if (GO != null) GO.name = value; else base.name = value;
            }
        }

        public string tag
        {
            get { return GO.tag; }
            set { GO.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return GO.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return GO.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return GO.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GO.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GO.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return GO.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            GO.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            GO.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool Enabled = true;

        public bool enabled
        {
            get { return Enabled; }
            set
            {
                if (Enabled == value)
                {
                    return;
                }
                Enabled = value;
                if (this is MonoBehaviour && ActiveNow)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return Enabled && GO != null && GO.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal float ResumeTime;
        internal int WaitingFrame;
        internal Coroutine WaitingFor;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
