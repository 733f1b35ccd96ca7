// Stand-in for Unity's built-in components (not rebuilt): box triggers and raycasts, the audio device (prints the
// clips it plays), particle systems, animators, renderers, sprites and the camera, with only the members called.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Only position and scale are used, so box bounds ignore rotation, unlike Unity, where a
        /// box collider turns with its transform.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale, c = transform.position + Vector3.Scale(center, scale), s = Vector3.Scale(size, scale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    /// <summary>Every pair of overlapping boxes gets the trigger messages, once a fixed step.</summary>
    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> pairs = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Colliders()
        {
            var list = new List<BoxCollider>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
                if (box.enabled) list.Add(box);
            return list;
        }

        /// <summary>
        /// Every overlapping pair of enabled boxes gets trigger messages here, without isTrigger or
        /// a Rigidbody, unlike Unity, where a pair needs a trigger and a rigidbody.
        /// </summary>
        internal static void Step()
        {
            List<BoxCollider> boxes = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                boxes[i].Bounds(out Vector3 amin, out Vector3 amax);
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    boxes[j].Bounds(out Vector3 bmin, out Vector3 bmax);
                    if (amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
                        now.Add(boxes[i].id < boxes[j].id ? (boxes[i], boxes[j]) : (boxes[j], boxes[i]));
                }
            }
            foreach (var pair in now) Trigger(pair, pairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in pairs)
                if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) Trigger(pair, "OnTriggerExit");
            pairs = now;
        }

        static bool Live(BoxCollider box) { return box.enabled && box.gameObject.activeInHierarchy; }

        static void Trigger((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (Component c in pair.a.gameObject.components.ToArray())
                if (Live(pair.a) && Live(pair.b)) Host.Send(c, message, pair.b);
            foreach (Component c in pair.b.gameObject.components.ToArray())
                if (Live(pair.a) && Live(pair.b)) Host.Send(c, message, pair.a);
        }

        /// <summary>Hits the nearest box on a masked layer that the ray enters.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            foreach (BoxCollider box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                box.Bounds(out Vector3 min, out Vector3 max);
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                // Because near starts at 0, a ray that starts inside a box hits it at distance 0,
                // unlike Unity, which misses colliders around the origin. Distance is counted in
                // lengths of direction, which is not normalized here as Unity does.
                float near = 0, far = maxDistance;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (d[k] == 0)
                    {
                        if (o[k] < lo[k] || o[k] > hi[k]) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }
    }

    public class Sprite : Object { }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }
    }

    /// <summary>
    /// Only records the bools and triggers it is given; no states or transitions run, unlike Unity.
    /// </summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }

        public float duration = 1;
        public bool loop;
        internal bool emitting = true;
        float time;
        public bool isPlaying { get; private set; }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; }

        void Update()
        {
            time += Time.deltaTime;
            if (isPlaying && !loop && time >= duration) isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>The audio device: a clip that starts playing prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip;
            time = 0;
            if (clip) Console.WriteLine("♪ " + clip.name);
        }

        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() { isPlaying = false; }

        void Update()
        {
            time += Time.frameTime * Math.Abs(pitch);
            if (isPlaying && !loop && time >= clip.length) isPlaying = false;
        }
    }
}
