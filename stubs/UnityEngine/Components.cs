// Stand-in for Unity's built-in components and assets that the scripts use: Camera, Animator with its clips
// and events, AudioClip and AudioSource (each play prints `sound: NAME`), SpriteRenderer, Sprite, LineRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        public int positionCount;
        public List<Vector3> positions = new List<Vector3>();
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Fixed 1280 by 720 statics here, unlike Unity, where pixelWidth and pixelHeight are
        /// per-camera properties taken from the render target.
        /// </summary>
        public static float pixelWidth = 1280f, pixelHeight = 720f;

        public static Camera main
        {
            get
            {
                return Engine.live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / pixelHeight; } }

        /// <summary>
        /// Only an orthographic mapping for an unrotated camera; Unity also applies the camera's
        /// rotation and perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
        }
    }

    public struct AnimationEvent
    {
        public string functionName;
        public float time;
        public AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
        public Vector2 rootMotion;
        public AnimationClip(string name, float length, bool loop = false, params AnimationEvent[] events)
        {
            this.name = name; this.length = length; this.loop = loop; this.events = events;
        }
    }

    public enum AnimatorUpdateMode { Normal }

    // Plays one clip at a time; passing an event's time sends its message to the object's scripts.
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        public bool applyRootMotion = true;
        public Vector3 velocity;
        public string state = "";
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float clipTime;
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void Play(string stateName)
        {
            state = stateName;
            clip = clips.FirstOrDefault(c => c.name == stateName);
            clipTime = 0f;
        }

        internal void Tick(float dt)
        {
            // With no state played yet, the first clip starts; clips are found by name here, not
            // through an animator controller as in Unity.
            if (clip == null && state == "" && clips.Count > 0) Play(clips[0].name);
            if (clip == null) return;
            dt *= speed;
            float from = clipTime, to = clipTime + dt;
            var current = clip;
            velocity = applyRootMotion ? (Vector3)(current.rootMotion * speed) : Vector3.zero;
            // Root motion moves at a fixed per-clip rate, unlike Unity, which takes it from the
            // clip's animation curves.
            if (applyRootMotion) transform.position += (Vector3)(current.rootMotion * dt);
            foreach (var e in current.events)
                if (e.time > from && e.time <= to || from == 0f && e.time == 0f) gameObject.SendMessage(e.functionName);
            if (clip != current || clipTime != from) return;
            clipTime = to;
            if (clipTime >= current.length)
            {
                if (current.loop) clipTime -= current.length;
                else clipTime = current.length;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        // The length comes from the WAV header: data bytes over bytes per second.
        internal static AudioClip FromWav(string file)
        {
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                r.BaseStream.Seek(28, SeekOrigin.Begin);
                int byteRate = r.ReadInt32();
                r.BaseStream.Seek(12, SeekOrigin.Begin);
                int dataSize = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    if (id == "data") { dataSize = size; break; }
                    r.BaseStream.Seek(size, SeekOrigin.Current);
                }
                return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] float endTime = -1f;

        public bool isPlaying { get { return endTime >= 0 && (loop || Time.realtimeSinceStartup < endTime); } }

        public void Play() { Start(clip); }
        public void PlayOneShot(AudioClip oneShot) { Start(oneShot); }

        void Start(AudioClip c)
        {
            if (c == null) return;
            Console.WriteLine("sound: " + c.name);
            // No audio is played; isPlaying lasts the clip length over the pitch, or forever when
            // looping, and volume is ignored.
            endTime = Time.realtimeSinceStartup + c.length / Math.Max(Math.Abs(pitch), 0.01f);
        }
    }
}
