// Stand-in for the Unity engine: sprites, textures, audio, Animator/Animation (state remembered, nothing animated; a clip's events fire on time), renderers with visibility messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Blank placeholders with a name (new Sprite { name = "..." } is stand-in-only: Unity makes these from assets).
    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name, texture = texture }; }
    }
    public sealed class AudioClip : Object { }
    public sealed class AnimationClip : Object
    {
        // Stand-in-only setter: Unity takes the length from the clip's curves.
        public float length { get; set; }
        public AnimationEvent[] events = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { Array.Resize(ref events, events.Length + 1); events[events.Length - 1] = evt; }
    }
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] bool playing, paused;
        // Stand-in-only: every clip given to PlayOneShot, in order.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying => playing && !paused;
        public void Play() { playing = clip != null; paused = false; }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShots.Add(clip); }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        // Stand-in-only: the state last passed to Play (null until then).
        public string playedState { get; private set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) { playedState = stateName; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => (int)Get(name);
        float Get(string name) { parameters.TryGetValue(name, out var v); return v; }
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public bool enabled;
    }

    // States are made on first use by name (the clips are not loaded); Play marks a state playing, nothing moves.
    // The state of `clip` runs for the clip's length, sending each event's function to the object as its time passes.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public List<AnimationState> states = new List<AnimationState>();
        // Stand-in-only: the name of the state last played (null until then).
        public string lastPlayed { get; private set; }
        [NonSerialized] float time;

        public AnimationState this[string name]
        {
            get
            {
                var s = states.Find(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var s = this[animation];
            foreach (var o in states) if (o != s) o.enabled = false;
            s.enabled = true;
            lastPlayed = animation;
            time = 0f;
            return true;
        }
        public void Stop() { foreach (var s in states) s.enabled = false; }
        void OnEnable() { if (playAutomatically && clip != null) Play(); }
        void Update()
        {
            if (clip == null || !this[clip.name].enabled) return;
            float t0 = time;
            time = Mathf.Min(time + Time.deltaTime, clip.length);
            foreach (var e in clip.events)
                if (e.time >= t0 && (e.time < time || time >= clip.length && t0 < time)) gameObject.SendMessage(e.functionName);
            if (time >= clip.length) this[clip.name].enabled = false;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] bool visible;
        static bool hooked;
        static readonly HashSet<Renderer> shown = new HashSet<Renderer>();

        public Renderer()
        {
            if (hooked) return;
            hooked = true;
            Engine.tick += dt => CheckVisibility();
        }

        // Once a frame: a renderer is visible when enabled, active and its position lies in Camera.main's view (x, y);
        // one that went inactive or was destroyed just stops being visible (inactive objects get no messages).
        static void CheckVisibility()
        {
            var cam = Camera.main;
            var live = new HashSet<Renderer>(Object.FindObjectsOfType<Renderer>());
            shown.RemoveWhere(r => { if (live.Contains(r)) return false; r.visible = false; return true; });
            foreach (var r in live)
            {
                var v = cam != null ? cam.WorldToViewportPoint(r.transform.position) : Vector3.zero;
                bool now = cam != null && r.enabled && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                if (now == r.visible) continue;
                r.visible = now;
                if (now) shown.Add(r); else shown.Remove(r);
                r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
