// Plain stand-in for the game engine: the frame loop, messages, coroutines, Invoke, Instantiate,
// Destroy and scene loading, plus the few calls a host makes to drive it (Engine.*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class Scheduled
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<int, (string Name, Action Build)> Scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, Object> ResourceAssets = new Dictionary<string, Object>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Scheduled> Invokes = new List<Scheduled>();
        private static readonly List<(Object Target, float Time)> DelayedDestroys = new List<(Object, float)>();
        private static readonly List<Object> PendingDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> MethodCache = new Dictionary<(Type, string), MethodInfo>();
        private static int? PendingScene;
        private static bool Building;

        internal static int CurrentScene = -1;
        internal static float LevelLoadTime;

        /// <summary>
        /// Where Debug.Log and the stand-ins print; the console by default.
        /// </summary>
        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Exceptions thrown by scripts, which the engine logs and survives.
        /// </summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get; set; }

        public static int SceneCount
        {
            // Unity counts the scenes in the build settings. This is the highest registered index
            // plus one, so scenes registered at 0 and 2 give a count of 3, and loading index 1
            // still throws.
            get { return Scenes.Count == 0 ? 0 : Scenes.Keys.Max() + 1; }
        }

        public static void Log(string message)
        {
            Output.WriteLine(message);
        }

        /// <summary>
        /// Registers the code that builds scene index, run whenever that scene loads.
        /// </summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            Scenes[index] = (name, build);
        }

        public static string SceneName(int index)
        {
            return Scenes.TryGetValue(index, out var scene) ? scene.Name : "";
        }

        public static void RegisterResource(string path, Object asset)
        {
            ResourceAssets[path] = asset;
        }

        /// <summary>
        /// Takes an object out of the scene: a prefab that only Instantiate copies.
        /// </summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.transform.DetachRaw();
            foreach (GameObject o in Hierarchy(go))
            {
                o.IsAsset = true;
                Objects.Remove(o);
            }
            return go;
        }

        /// <summary>
        /// Clears every object, scene, timer and setting, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList())
            {
                go.IsDestroyed = true;
                foreach (Component c in go.Components) c.IsDestroyed = true;
            }
            Objects.Clear();
            Scenes.Clear();
            ResourceAssets.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            DelayedDestroys.Clear();
            PendingDestroys.Clear();
            Exceptions.Clear();
            PendingScene = null;
            CurrentScene = -1;
            QuitRequested = false;
            Time.Reset();
            SceneManager.ClearHandlers();
            UI.Selectable.ClearSelection();
        }

        /// <summary>
        /// Loads scene index at once, as the first scene of a run.
        /// </summary>
        public static void Start(int index)
        {
            LoadNow(index);
        }

        /// <summary>
        /// Runs one frame: FixedUpdate and physics, Update, coroutines, animation, audio and video,
        /// then destroys and a pending scene load.
        /// </summary>
        public static void Step()
        {
            // Each frame here has exactly one FixedUpdate and physics step, skipped entirely at a
            // timeScale of 0. Unity instead runs as many fixed steps as the elapsed scaled time
            // calls for.
            Time.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in Updatable())
                {
                    Send(mb, "FixedUpdate");
                }
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            UI.Selectable.ProcessInput();
            foreach (MonoBehaviour mb in Updatable())
            {
                Send(mb, "Update");
            }
            RunCoroutines();
            RunInvokes();
            Animator.StepAll(Time.deltaTime);
            Media.StepAll(Time.deltaTime);
            EndOfFrame();
        }

        /// <summary>
        /// Runs frames for the given seconds of real time; stops early when the game quits.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return Objects.Where(go => go.activeInHierarchy).ToList();
        }

        internal static List<T> ActiveComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found;
        }

        private static List<MonoBehaviour> Updatable()
        {
            return ActiveComponents<MonoBehaviour>().Where(mb => mb.enabled && mb.Started).ToList();
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in ActiveComponents<MonoBehaviour>())
                {
                    if (!mb.Started && mb.Awoken && mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
                    {
                        mb.Started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.Children.ToList())
            {
                foreach (GameObject go in Hierarchy(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Awake, then OnEnable, for every script of an object tree that has just become active.
        /// While a scene is being built this waits until the builder has set every field.
        /// </summary>
        internal static void Activate(GameObject root)
        {
            if (Building || !root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject go in Hierarchy(root))
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (!go.activeInHierarchy)
                    {
                        break;
                    }
                    if (c.ActiveNow || c.IsDestroyed)
                    {
                        continue;
                    }
                    c.ActiveNow = true;
                    if (!(c is MonoBehaviour mb))
                    {
                        c.OnActivated();
                        continue;
                    }
                    if (!mb.Awoken)
                    {
                        mb.Awoken = true;
                        Send(mb, "Awake");
                    }
                    if (mb.enabled && mb.ActiveNow)
                    {
                        Send(mb, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (!c.ActiveNow)
                    {
                        continue;
                    }
                    c.ActiveNow = false;
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.enabled) Send(mb, "OnDisable");
                        StopCoroutines(mb);
                    }
                    else
                    {
                        c.OnDeactivated();
                    }
                }
            }
        }

        internal static Component CreateComponent(Type type)
        {
            // The engine makes components without a constructor call when the class has no
            // parameterless one.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? (Component)ctor.Invoke(null) : (Component)RuntimeHelpers.GetUninitializedObject(type);
        }

        private static MethodInfo FindMethod(Type type, string method)
        {
            if (MethodCache.TryGetValue((type, method), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null)
                {
                    break;
                }
            }
            MethodCache[(type, method)] = found;
            return found;
        }

        /// <summary>
        /// Calls a message by name on one script, private ones included; false when it has none.
        /// </summary>
        internal static bool Send(Component target, string method, object argument = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null || target.IsDestroyed)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException);
            }
            return true;
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void SendMessage(GameObject go, string method, object argument)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Send(mb, method, argument);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = owner };
            c.Routines.Push(routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in Coroutines.Where(c => c.Owner == (object)owner))
            {
                c.Done = true;
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportException(e);
                    c.Done = true;
                    return;
                }
                if (!more)
                {
                    c.Routines.Pop();
                    if (c.Routines.Count == 0)
                    {
                        c.Done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Routines.Push(nested);
                    continue;
                }
                // Yielding a Coroutine waits until it is done, and WaitForSeconds waits in scaled
                // Time.time. Any other value, null included, is treated like null and resumes in
                // the next frame's coroutine pass, after that frame's Update.
                c.WaitingFor = current as Coroutine;
                c.ResumeTime = current is WaitForSeconds wait ? Time.time + wait.Seconds : Time.time;
                c.WaitingFrame = Time.frameCount;
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToList())
            {
                MonoBehaviour owner = c.Owner;
                if (owner.IsDestroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                }
                if (c.Done || c.WaitingFrame == Time.frameCount || Time.time < c.ResumeTime || (c.WaitingFor != null && !c.WaitingFor.Done))
                {
                    continue;
                }
                Advance(c);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new Scheduled { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        private static void RunInvokes()
        {
            Invokes.RemoveAll(i => i.Owner.IsDestroyed);
            foreach (Scheduled s in Invokes.ToList())
            {
                // A due call whose owner is inactive or disabled is kept, not dropped, and fires
                // on the first frame the owner is active and enabled again. A repeat fires at most
                // once per frame: with a repeat of 0.01 and 0.02-second frames, it falls one call
                // further behind each frame.
                if (Time.time < s.Time || !s.Owner.isActiveAndEnabled)
                {
                    continue;
                }
                Send(s.Owner, s.Method);
                if (s.Repeat > 0f)
                {
                    s.Time += s.Repeat;
                }
                else
                {
                    Invokes.Remove(s);
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.IsDestroyed)
            {
                return;
            }
            if (delay > 0f)
            {
                DelayedDestroys.Add((obj, Time.time + delay));
            }
            else
            {
                PendingDestroys.Add(obj);
            }
        }

        private static void EndOfFrame()
        {
            foreach (var d in DelayedDestroys.Where(d => Time.time >= d.Time).ToList())
            {
                DelayedDestroys.Remove(d);
                PendingDestroys.Add(d.Target);
            }
            ProcessDestroys();
            if (PendingScene.HasValue)
            {
                int index = PendingScene.Value;
                PendingScene = null;
                LoadNow(index);
            }
        }

        private static void ProcessDestroys()
        {
            while (PendingDestroys.Count > 0)
            {
                Object obj = PendingDestroys[0];
                PendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }
            // Scripts on an active object get OnDisable through Deactivate, but this teardown
            // sends no OnDestroy, unlike Unity.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (GameObject o in Hierarchy(go).ToList())
                {
                    o.IsDestroyed = true;
                    foreach (Component c in o.Components)
                    {
                        c.IsDestroyed = true;
                    }
                    Objects.Remove(o);
                }
                go.transform.DetachRaw();
            }
            else if (obj is Component c)
            {
                // Unity sends OnDisable and OnDestroy to a destroyed script. Here its coroutines
                // stop and it is dropped from its object without either message.
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
                c.IsDestroyed = true;
                c.gameObject?.Components.Remove(c);
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        internal static void RequestLoad(int index)
        {
            PendingScene = index;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, wakes it and
        /// raises sceneLoaded; Start follows on the next frame.
        /// </summary>
        private static void LoadNow(int index)
        {
            if (!Scenes.ContainsKey(index))
            {
                throw new ArgumentException("Scene " + index + " is not in the build");
            }
            foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.KeepOnLoad).ToList())
            {
                DestroyNow(go);
            }
            DelayedDestroys.RemoveAll(d => d.Target.IsDestroyed);
            UI.Selectable.ClearSelection();
            CurrentScene = index;
            LevelLoadTime = Time.time;
            Log("[scene] " + index + " " + Scenes[index].Name);
            Building = true;
            try
            {
                Scenes[index].Build();
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject go in Objects.Where(o => o.transform.parent == null).ToList())
            {
                Activate(go);
            }
            SceneManager.RaiseSceneLoaded(index);
            ProcessDestroys();
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map, true);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            Vector3 worldPosition = source.transform.position;
            Quaternion worldRotation = source.transform.rotation;
            if (parent != null)
            {
                clone.transform.AttachRaw(parent);
                if (worldPositionStays)
                {
                    clone.transform.position = worldPosition;
                    clone.transform.rotation = worldRotation;
                }
            }
            else
            {
                clone.transform.localPosition = worldPosition;
                clone.transform.localRotation = worldRotation;
            }
            Activate(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, bool root)
        {
            GameObject clone = new GameObject(root ? source.name + "(Clone)" : source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.ActiveSelf = source.ActiveSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.Components.Skip(1))
            {
                Component copy = CreateComponent(c.GetType());
                copy.GO = clone;
                clone.Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, false);
                childClone.transform.AttachRaw(clone.transform);
            }
            return clone;
        }

        /// <summary>
        /// Copies every field, pointing references into the original tree at the clone's own parts.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Unity copies only serialized fields. This copies every instance field of the classes
            // from the component's type down to Component, private and non-serialized ones too.
            // The only exceptions are the three lifecycle flags, so the clone gets its own Awake
            // and Start.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "Awoken" || f.Name == "Started" || f.Name == "ActiveNow")
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array && !(value is string))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object element = copy.GetValue(i);
                    if (element is Object)
                    {
                        copy.SetValue(Remap(element, map), i);
                    }
                }
                return copy;
            }
            // Arrays are always cloned, but only a generic list with Object elements gets a new
            // list. A List<int>, or an instance of a plain serializable class, is shared by
            // original and clone, while Unity gives the clone its own copies of serialized lists
            // and classes.
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object element in list)
                {
                    copy.Add(Remap(element, map));
                }
                return copy;
            }
            return value;
        }
    }
}
