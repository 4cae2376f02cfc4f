// Part of a plain stand-in for the Unity engine: camera, renderers, assets, animation, audio and particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.Live && go.activeInHierarchy)
                        foreach (var c in go.components) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        public float aspect => Screen.width * rect.width / (Screen.height * rect.height);

        /// <summary>
        /// Always projects orthographically and ignores the camera's rotation. The orthographic
        /// field is never read, whereas Unity uses a perspective projection when it is false.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class Renderer : Component { public bool enabled = true; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which copies pixels from the active render
        /// target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Animator : Behaviour
    {
        public string currentState;
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] public List<string> triggers = new List<string>();
        public void Play(string stateName) => currentState = stateName;
        /// <summary>
        /// Triggers only pile up in the list here, and nothing consumes them as Unity's state
        /// machine does.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AnimationCurve
    {
        public List<(float time, float value)> keys = new List<(float, float)>();
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.keys.Add((timeStart, valueStart));
            curve.keys.Add((timeEnd, valueEnd));
            return curve;
        }
        public float Evaluate(float t)
        {
            if (keys.Count == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Count; i++)
                if (t <= keys[i].time)
                {
                    var (t0, v0) = keys[i - 1];
                    var (t1, v1) = keys[i];
                    return t1 > t0 ? v0 + (v1 - v0) * (t - t0) / (t1 - t0) : v1;
                }
            return keys[keys.Count - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        public bool legacy;
        internal List<(string property, AnimationCurve curve)> curves = new List<(string, AnimationCurve)>();
        public float length { get; private set; }
        /// <summary>
        /// relativePath and type are ignored, so every curve drives the Animation's own transform,
        /// unlike Unity, which targets the object at that path.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add((propertyName, curve));
            foreach (var k in curve.keys) length = Math.Max(length, k.time);
        }
    }

    // Legacy Animation: plays one clip at a time, driving Transform properties from its curves.
    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] float time;

        public bool isPlaying => playing != null;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out var clip)) return false;
            playing = clip;
            time = 0;
            return true;
        }
        public void Stop() => playing = null;

        void Update()
        {
            if (playing == null) return;
            time += Time.deltaTime;
            foreach (var (property, curve) in playing.curves) Apply(property, curve.Evaluate(Math.Min(time, playing.length)));
            if (time >= playing.length) playing = null;
        }

        void Apply(string property, float value)
        {
            int dot = property.LastIndexOf('.');
            string target = property.Substring(0, dot);
            int axis = property[dot + 1] - 'x';
            var t = transform;
            var v = target == "localScale" ? t.localScale : target == "localPosition" ? t.localPosition : t.position;
            v[axis] = value;
            if (target == "localScale") t.localScale = v;
            else if (target == "localPosition") t.localPosition = v;
            else t.position = v;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Emits no particles. It only sets the playing flag and adds a record.
        /// </summary>
        public void Play() { playing = true; Engine.Record("particles", go.objName); }
        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        public int samples, channels, frequency;
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { objName = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        /// <summary>
        /// The playing time here ignores pitch, which in Unity changes how long a clip plays.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Engine.clock - startedAt < clip.length);
        public void Play()
        {
            playing = true;
            startedAt = Engine.clock;
            Engine.Record("sound", clip != null ? clip.name : "(no clip)");
        }
        public void Stop() => playing = false;
    }
}
