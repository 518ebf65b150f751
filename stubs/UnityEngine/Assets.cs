/*
 * Stand-in for the game engine (not the engine): assets and the components that play them. Text,
 * sprites, sounds, animation clips with events, particles, renderers, and Resources.Load from the
 * Resources folder beside the program.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Resources.Load here reads files from a Resources folder beside the program, not from
        /// Unity's built assets; any file that is not a .wav comes back as a TextAsset (an image
        /// included), and a clip keeps only its length, not its samples.
        /// </summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (Path.GetExtension(file).ToLowerInvariant() != ".wav")
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                byte[] wav = File.ReadAllBytes(file);
                int channels = BitConverter.ToInt16(wav, 22), rate = BitConverter.ToInt32(wav, 24), bits = BitConverter.ToInt16(wav, 34);
                int data = 12;
                while (data + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, data, 4) != "data")
                    data += 8 + BitConverter.ToInt32(wav, data + 4);
                int bytes = data + 8 <= wav.Length ? BitConverter.ToInt32(wav, data + 4) : 0;
                return AudioClip.Create(name, bytes / (channels * bits / 8), channels, rate, false);
            }
            return null;
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public enum WrapMode { Once, Loop }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public AnimationClip clip;
        [NonSerialized] internal AnimationClip playing;
        [NonSerialized] private float playTime;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out AnimationClip c) ? c : null; }
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing != null && playing.name == name; }
        public bool Play() { return clip != null && Start(clip); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        /// <summary>
        /// The mode argument is ignored: only one clip plays at a time, so StopSameLayer and
        /// StopAll act alike.
        /// </summary>
        public bool Play(string name, PlayMode mode) { return GetClip(name) is AnimationClip c && Start(c); }
        public void Stop() { playing = null; }

        private bool Start(AnimationClip c)
        {
            playing = c;
            playTime = -1f;
            return true;
        }

        /// <summary>Moves the clip on and sends the events it passes; a clip ends after its length unless it loops.</summary>
        internal override void Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (playing == null)
                return;
            AnimationClip c = playing;
            float from = playTime, to = Math.Max(playTime, 0f) + deltaTime;
            playTime = to;
            foreach (AnimationEvent e in c.events.ToArray())
                if (e.time > from && e.time <= to && playing == c)
                    gameObject.SendMessage(e.functionName);
            if (playing == c && playTime >= c.length)
            {
                if (c.wrapMode == WrapMode.Loop && c.length > 0)
                    playTime = playTime % c.length - 0.000001f;
                else
                    playing = null;
            }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Triggers set and not yet taken by a state machine; nothing takes them here.</summary>
        [NonSerialized] public List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    /// <summary>
    /// No sound is produced: only the time left in the clip is counted, and volume and mute change
    /// nothing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        [NonSerialized] private float remaining = -1f;

        public bool isPlaying { get { return remaining >= 0; } }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { remaining = clip != null ? delay + clip.length : -1f; }
        public void Stop() { remaining = -1f; }

        internal override void Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (remaining < 0)
                return;
            remaining -= unscaledDeltaTime;
            if (remaining < 0 && loop && clip.length > 0)
                remaining += clip.length;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}
