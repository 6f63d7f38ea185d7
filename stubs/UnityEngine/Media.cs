// Plain stand-in for the game engine's audio and video: AudioClip, AudioSource, VideoClip and
// VideoPlayer. Nothing is heard or seen; each start and stop prints a line, and playback time
// runs so that clips end and isPlaying turns false.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Video;

namespace UnityEngine
{
    internal static class Media
    {
        // Frame steps are floats: a clip counts as played once this close to its end.
        internal const float EndTolerance = 1e-5f;

        // dt is scaled time; sound and video follow the audio clock, which timeScale does not stop.
        internal static void StepAll(float dt)
        {
            float real = Time.unscaledDeltaTime;
            foreach (AudioSource source in Engine.ActiveComponents<AudioSource>())
            {
                source.Step(real);
            }
            foreach (VideoPlayer player in Engine.ActiveComponents<VideoPlayer>())
            {
                player.Step(real);
            }
        }
    }

    public class AudioClip : Object
    {
        private readonly float Length;

        /// <summary>
        /// Here a clip is built by a public constructor with a name and a fixed length; Unity's
        /// AudioClip has no public constructor and comes from AudioClip.Create or from a loaded
        /// asset.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            Length = length;
        }

        public float length
        {
            get { return Length; }
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip Clip;
        private float Pitch = 1f;
        private bool Playing;
        private bool Paused;
        private float Position;
        // Seconds left of each one-shot still sounding.
        private readonly List<float> OneShots = new List<float>();

        /// <summary>
        /// Any value is kept as set; Unity clamps volume to the range 0 to 1.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // A new clip replaces the old one, which stops.
        public AudioClip clip
        {
            get { return Clip; }
            set
            {
                Clip = value;
                Playing = false;
                Position = 0f;
            }
        }

        public float pitch
        {
            get { return Pitch; }
            set { Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool isPlaying
        {
            get { return (Playing || OneShots.Count > 0) && !Paused; }
        }

        public void Play()
        {
            if (!CanPlay() || Clip == null)
            {
                return;
            }
            // Play on a paused source resumes it where it stopped, as the engine's UnPause notes.
            bool resume = Playing && Paused;
            Playing = true;
            Paused = false;
            Position = resume ? Position : 0f;
            Engine.Log("[audio] " + name + (resume ? " resumes " : " plays ") + Clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Engine.Log("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay())
            {
                return;
            }
            OneShots.Add(clip.length);
            Engine.Log("[audio] " + name + " plays one shot " + clip.name + " (volume " + volumeScale.ToString(CultureInfo.InvariantCulture) + ")");
        }

        public void Stop()
        {
            StopNow();
            Engine.Log("[audio] " + name + " stops" + ClipSuffix());
        }

        public void Pause()
        {
            Paused = true;
            Engine.Log("[audio] " + name + " pauses" + ClipSuffix());
        }

        internal override void OnActivated()
        {
            if (playOnAwake && Clip != null && enabled)
            {
                Play();
            }
        }

        internal override void OnDeactivated()
        {
            StopNow();
        }

        internal void Step(float dt)
        {
            if (!enabled)
            {
                StopNow();
                return;
            }
            if (Paused)
            {
                return;
            }
            // Negative pitch only sets the rate here, through Math.Abs; Unity plays the clip
            // backwards at that rate.
            float advance = dt * Math.Abs(Pitch);
            if (Playing)
            {
                Position += advance;
                if (Position >= Clip.length - Media.EndTolerance)
                {
                    Playing = loop;
                    Position = loop && Clip.length > 0f ? Position % Clip.length : 0f;
                }
            }
            for (int i = OneShots.Count - 1; i >= 0; i--)
            {
                OneShots[i] -= advance;
                if (OneShots[i] <= 0f)
                {
                    OneShots.RemoveAt(i);
                }
            }
        }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Engine.Log("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        private void StopNow()
        {
            Playing = false;
            Paused = false;
            Position = 0f;
            OneShots.Clear();
        }

        private string ClipSuffix()
        {
            return Clip != null ? " " + Clip.name : "";
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Empty in this stub, whereas Unity's AudioMixer offers members such as SetFloat, GetFloat and
    /// FindSnapshot.
    /// </summary>
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode
    {
        None,
        AudioSource,
        Direct,
        APIOnly,
    }

    public class VideoClip : Object
    {
        private readonly double Length;

        /// <summary>
        /// Unity's VideoClip has no public constructor and comes from imported assets; here one is
        /// built with a name and a fixed length.
        /// </summary>
        public VideoClip(string name, double length)
        {
            this.name = name;
            Length = length;
        }

        public double length
        {
            get { return Length; }
        }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private VideoClip Clip;
        private bool Playing;
        private readonly Dictionary<ushort, AudioSource> TargetAudioSources = new Dictionary<ushort, AudioSource>();

        public event EventHandler loopPointReached;

        public double time { get; set; }
        public bool isLooping { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        public VideoClip clip
        {
            get { return Clip; }
            set
            {
                Clip = value;
                Playing = false;
                time = 0;
            }
        }

        public bool isPlaying
        {
            get { return Playing; }
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            TargetAudioSources[trackIndex] = source;
        }

        public void Play()
        {
            if (Clip == null || Playing)
            {
                return;
            }
            if (!isActiveAndEnabled)
            {
                Engine.Log("[video] " + name + " is disabled and cannot play " + Clip.name);
                return;
            }
            Playing = true;
            string route = "";
            if (audioOutputMode == VideoAudioOutputMode.AudioSource && TargetAudioSources.TryGetValue(0, out AudioSource target) && target != null)
            {
                route = " (sound through " + target.name + ")";
            }
            Engine.Log("[video] " + name + " plays " + Clip.name + route);
        }

        public void Stop()
        {
            Playing = false;
            time = 0;
            Engine.Log("[video] " + name + " stops" + (Clip != null ? " " + Clip.name : ""));
        }

        internal override void OnDeactivated()
        {
            Playing = false;
            time = 0;
        }

        internal void Step(float dt)
        {
            if (!enabled)
            {
                OnDeactivated();
                return;
            }
            if (!Playing)
            {
                return;
            }
            time += dt;
            if (time < Clip.length - Media.EndTolerance)
            {
                return;
            }
            if (isLooping && Clip.length > 0)
            {
                time %= Clip.length;
            }
            else
            {
                Playing = false;
                time = 0;
            }
            try
            {
                loopPointReached?.Invoke(this);
            }
            catch (Exception e)
            {
                Engine.ReportException(e);
            }
        }
    }
}
