// Plain stand-in for the game engine: animation clips (length, wrap mode, events, on/off curves),
// controllers that list clips, and the Animator that plays them by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        // Stepwise: each key holds until the next, the way the editor keys on/off properties.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            // Unity interpolates between keys instead. With keys (0,0) and (1,1) and Unity's
            // default flat tangents, Unity gives 0.5 at time 0.5. This loop keeps 0, the value of
            // the last key at or before that time. Before the first key, both give that key's
            // value.
            float value = keys[0].value;
            foreach (Keyframe k in keys)
            {
                if (k.time > time)
                {
                    break;
                }
                value = k.value;
            }
            return value;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        internal class Binding
        {
            public string Path;
            public Type Type;
            public string Property;
            public AnimationCurve Curve;
        }

        // Kept in time order, which is the order they fire in.
        internal readonly List<AnimationEvent> Events = new List<AnimationEvent>();
        internal readonly List<Binding> Curves = new List<Binding>();

        public float length { get; private set; }
        public WrapMode wrapMode;

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public AnimationEvent[] events
        {
            get { return Events.ToArray(); }
            set
            {
                Events.Clear();
                Events.AddRange(value.OrderBy(e => e.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int index = Events.FindLastIndex(e => e.time <= evt.time) + 1;
            Events.Insert(index, evt);
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            Curves.RemoveAll(b => b.Path == relativePath && b.Type == type && b.Property == propertyName);
            if (curve == null)
            {
                return;
            }
            Curves.Add(new Binding { Path = relativePath, Type = type, Property = propertyName, Curve = curve });
            if (curve.keys.Length > 0)
            {
                length = Math.Max(length, curve.keys[curve.keys.Length - 1].time);
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly AnimationClip[] Clips;

        /// <summary>
        /// Unity builds a controller from an asset with layers, states and transitions. Here the
        /// controller is only a list of clips: each clip is a state of the same name, the first
        /// non-null clip is the default state, and nothing moves between states by itself.
        /// </summary>
        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            Clips = clips;
        }

        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])Clips.Clone(); }
        }

        // A state is named after its clip.
        internal AnimationClip Find(string stateName)
        {
            return Clips.FirstOrDefault(c => c != null && c.name == stateName);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string Name;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        /// <summary>
        /// Unity also accepts the layer-qualified path of the state. This only matches the bare
        /// clip name, so "Base Layer.Idle" never matches a clip named Idle.
        /// </summary>
        public bool IsName(string name)
        {
            return Name != null && Name == name;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private class Saved
        {
            public Object Target;
            public string Property;
            public bool Value;
        }

        private RuntimeAnimatorController Controller;
        private AnimationClip Current;
        // Seconds of the current clip played since its start, loops included.
        private double Played;
        private bool FirstStep;
        // Bumped whenever the state changes, so a step can tell an event handler switched clips.
        private int Version;
        private List<Saved> SavedValues = new List<Saved>();
        private HashSet<string> Triggers = new HashSet<string>();

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return Controller; }
            set
            {
                Controller = value;
                if (ActiveNow)
                {
                    StartDefault();
                }
            }
        }

        internal override void OnActivated()
        {
            // Fresh lists: Instantiate copies fields, which would share the original's.
            SavedValues = new List<Saved>();
            Triggers = new HashSet<string>();
            StartDefault();
        }

        internal override void OnDeactivated()
        {
            // Still active here only while being destroyed: then there is nothing to put back.
            if (gameObject.activeInHierarchy)
            {
                SavedValues.Clear();
            }
            Stop();
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// The layer argument is ignored, where Unity picks the state within the given layer. Every
        /// call here works on the one clip this animator plays.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!ActiveNow || Controller == null)
            {
                Engine.Log("Animator is not playing an AnimatorController");
                return;
            }
            AnimationClip clip = Controller.Find(stateName);
            if (clip == null)
            {
                Engine.Log("Animator.GotoState: State could not be found");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (clip == Current)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            StartClip(clip, Math.Max(0f, normalizedTime) * clip.length);
        }

        public void SetTrigger(string name)
        {
            if (Controller != null && Controller.Find(name) != null)
            {
                Play(name, -1, 0f);
            }
            else
            {
                Triggers.Add(name);
            }
        }

        // Ends the recorder's playback mode, which this stand-in has none of: the state keeps playing.
        public void StopPlayback()
        {
        }

        /// <summary>
        /// layerIndex is ignored here, unlike Unity. For a clip that does not loop, Played stops at
        /// its length, so normalizedTime stops at 1, while Unity keeps counting past 1 as long as
        /// the state stays. A zero-length clip reads 1 at once.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (Current == null)
            {
                return new AnimatorStateInfo();
            }
            double length = Length(Current);
            return new AnimatorStateInfo
            {
                Name = Current.name,
                length = Current.length,
                normalizedTime = length > 0 ? (float)(Played / length) : 1f
            };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return Current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = Current } };
        }

        internal static void StepAll(float dt)
        {
            foreach (Animator animator in Engine.ActiveComponents<Animator>())
            {
                // An earlier animator's events may have switched this one off.
                if (animator.enabled && animator.ActiveNow && !animator.IsDestroyed)
                {
                    animator.Step(dt);
                }
            }
        }

        private void StartDefault()
        {
            AnimationClip first = Controller?.animationClips.FirstOrDefault(c => c != null);
            if (first != null)
            {
                StartClip(first, 0f);
            }
            else
            {
                Stop();
            }
        }

        private static bool IsLooping(AnimationClip clip)
        {
            return clip.wrapMode == WrapMode.Loop && Length(clip) > 0;
        }

        // Times are rounded so that sums of deltaTime reach the round times keys and events sit
        // at, rather than stopping just short of them.
        private static double Round(double seconds)
        {
            return Math.Round(seconds, 5);
        }

        private static double Length(AnimationClip clip)
        {
            return Round(clip.length);
        }

        private void StartClip(AnimationClip clip, float time)
        {
            Current = clip;
            Version++;
            FirstStep = true;
            Played = IsLooping(clip) ? Round(time) : Math.Min(Round(time), Length(clip));
            Restore(clip);
        }

        private void Stop()
        {
            Current = null;
            Version++;
            Restore(null);
        }

        private void Step(float dt)
        {
            AnimationClip clip = Current;
            if (clip == null)
            {
                return;
            }
            int version = Version;
            bool first = FirstStep;
            FirstStep = false;
            double length = Length(clip);
            bool loop = IsLooping(clip);
            double start = Played;
            // Playing backwards is not supported.
            double end = Round(start + Math.Max(0f, dt * speed));
            if (!loop)
            {
                end = Math.Min(end, length);
            }
            Played = end;

            double clipTime = loop ? Round(end - Math.Floor(end / length) * length) : end;
            ApplyCurves(clip, (float)(clipTime >= length && loop ? 0 : clipTime));
            if (Version != version)
            {
                return;
            }

            List<AnimationEvent> events = clip.Events.ToList();
            long firstLoop = loop ? (long)Math.Floor(start / length) : 0;
            for (long k = firstLoop; k == firstLoop || (loop && k * length <= end); k++)
            {
                foreach (AnimationEvent e in events)
                {
                    double at = Round(k * length + e.time);
                    if ((at > start || (first && at >= start)) && at <= end)
                    {
                        Fire(clip, e);
                        if (Version != version || IsDestroyed || !ActiveNow)
                        {
                            return;
                        }
                    }
                }
            }
        }

        private void Fire(AnimationClip clip, AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                received |= Engine.Send(mb, e.functionName, EventArgument(mb.GetType(), e));
            }
            if (!received)
            {
                Engine.Log("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver");
            }
        }

        // The parameter that fits the receiving method, found the way Engine.Send picks it.
        private static object EventArgument(Type type, AnimationEvent e)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == e.functionName && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length)
                    .FirstOrDefault();
                if (m == null)
                {
                    continue;
                }
                if (m.GetParameters().Length == 0)
                {
                    return null;
                }
                Type p = m.GetParameters()[0].ParameterType;
                if (p == typeof(string)) return e.stringParameter;
                if (p == typeof(float)) return e.floatParameter;
                if (p == typeof(int)) return e.intParameter;
                if (p == typeof(AnimationEvent)) return e;
                return p.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
            }
            return null;
        }

        /// <summary>
        /// The objects and components a clip's curves drive: "m_IsActive" of a GameObject and
        /// "m_Enabled" of a component with a bool enabled property, found by path under this object.
        /// </summary>
        private List<(Object Target, string Property, AnimationCurve Curve)> Bindings(AnimationClip clip)
        {
            var found = new List<(Object, string, AnimationCurve)>();
            if (clip == null)
            {
                return found;
            }
            foreach (AnimationClip.Binding b in clip.Curves)
            {
                Transform t = b.Path == "" ? transform : transform.Find(b.Path);
                if (t == null)
                {
                    continue;
                }
                if (b.Type == typeof(GameObject) && b.Property == "m_IsActive")
                {
                    found.Add((t.gameObject, b.Property, b.Curve));
                }
                else if (b.Property == "m_Enabled" && EnabledProperty(t.gameObject.GetComponent(b.Type)) != null)
                {
                    found.Add((t.gameObject.GetComponent(b.Type), b.Property, b.Curve));
                }
            }
            return found;
        }

        private static PropertyInfo EnabledProperty(Component c)
        {
            PropertyInfo p = c?.GetType().GetProperty("enabled", BindingFlags.Instance | BindingFlags.Public);
            return p != null && p.PropertyType == typeof(bool) && p.CanWrite ? p : null;
        }

        private static bool Read(Object target)
        {
            return target is GameObject go ? go.activeSelf : (bool)EnabledProperty((Component)target).GetValue(target);
        }

        private static void Write(Object target, bool value)
        {
            if (Read(target) == value)
            {
                return;
            }
            if (target is GameObject go)
            {
                go.SetActive(value);
            }
            else
            {
                EnabledProperty((Component)target).SetValue(target, value);
            }
        }

        private void ApplyCurves(AnimationClip clip, float time)
        {
            int version = Version;
            foreach (var b in Bindings(clip))
            {
                if (b.Target == null)
                {
                    continue;
                }
                if (!SavedValues.Any(s => ReferenceEquals(s.Target, b.Target) && s.Property == b.Property))
                {
                    SavedValues.Add(new Saved { Target = b.Target, Property = b.Property, Value = Read(b.Target) });
                }
                Write(b.Target, b.Curve.Evaluate(time) >= 0.5f);
                // A switched object's OnEnable or OnDisable may have changed the state.
                if (Version != version)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Puts back what the old clip set, except what the next clip drives too: that keeps its
        /// original value to return to, and the next step sets it, so it does not flicker.
        /// </summary>
        private void Restore(AnimationClip next)
        {
            var kept = Bindings(next);
            foreach (Saved s in SavedValues.ToList())
            {
                if (kept.Any(b => ReferenceEquals(b.Target, s.Target) && b.Property == s.Property))
                {
                    continue;
                }
                SavedValues.Remove(s);
                // This object's own active state is not put back: that would undo its own deactivation.
                if (s.Target != null && !ReferenceEquals(s.Target, gameObject))
                {
                    Write(s.Target, s.Value);
                }
            }
        }
    }
}
