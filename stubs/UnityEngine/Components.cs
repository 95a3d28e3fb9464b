// Stand-in for the Unity engine's components and assets: they hold their state. Animator.Play
// records the state and, when the host's clip table gives events for that clip, sends them to
// its object when the clip ends. No rendering, sound or physics.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public partial class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>UI animators that play while the game is paused run on unscaled time.</summary>
        public AnimatorUpdateMode updateMode;
        /// <summary>The state the controller enters; none when the animator only plays what code asks.</summary>
        public string defaultState;
        public string state;
        [System.NonSerialized] float elapsed;
        [System.NonSerialized] bool eventsSent = true;

        /// <summary>An animator plays its default state each time it is enabled, as the controller's entry state.</summary>
        void OnEnable()
        {
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }

        public void Play(string stateName) { Play(stateName, -1); }
        /// <summary>
        /// The layer argument is ignored in this stub, and the state starts from its beginning; in
        /// Unity the state plays on the given layer.
        /// </summary>
        public void Play(string stateName, int layer)
        {
            state = stateName;
            elapsed = 0f;
            eventsSent = false;
        }

        internal static void Tick()
        {
            foreach (Animator a in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                ClipDef clip;
                if (a.eventsSent || !a.enabled || a.state == null || !Engine.Clips.TryGetValue(a.state, out clip)) continue;
                a.elapsed += (a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * a.speed;
                if (a.elapsed < clip.Length) continue;
                a.eventsSent = true;
                foreach (string e in clip.Events) a.gameObject.SendMessage(e);
            }
        }
    }

    public partial class AudioClip : Object
    {
        public float length;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [System.NonSerialized] bool playing, paused;

        public bool isPlaying { get { return playing && isActiveAndEnabled; } }
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = playing; playing = false; }
        public void UnPause() { playing = playing || paused; paused = false; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Color color = Color.white;
        public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName)
        {
            Vector4 v;
            return vectors.TryGetValue(propertyName, out v) ? v : new Vector4();
        }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        /// <summary>
        /// Here sharedMaterial and material are one and the same object. In Unity, reading material
        /// gives the renderer its own copy, so changes made through it leave the shared material
        /// alone.
        /// </summary>
        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0], normalsValue = new Vector3[0];
        /// <summary>Reading gives a copy, as in the engine.</summary>
        public Vector3[] vertices { get { return (Vector3[])verticesValue.Clone(); } set { verticesValue = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normalsValue.Clone(); } set { normalsValue = (Vector3[])value.Clone(); } }
    }

    public partial class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    /// <summary>A real pixel array; Apply uploads nothing, as nothing is rendered here.</summary>
    public partial class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = Enumerable.Repeat(new Color(0.804f, 0.804f, 0.804f, 1f), width * height).ToArray();
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = c; }
        /// <summary>
        /// Coordinates outside the texture are always clamped to its edge in this stub. Unity
        /// clamps or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void Apply() { }

        /// <summary>Reads the screen into the texture: nothing is rendered here, so it is black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public byte[] EncodeToJPG()
        {
            byte[] rgb = new byte[w * h * 3];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[(h - 1 - y) * w + x];
                    int i = (y * w + x) * 3;
                    rgb[i] = (byte)(Mathf.Clamp01(c.r) * 255f);
                    rgb[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255f);
                    rgb[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255f);
                }
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
                return stream.ToArray();
            }
        }
    }

    public enum TextureFormat { RGB24, ARGB32, RGBA32 }

    public partial class Sprite : Object
    {
        public Texture2D texture;
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    /// <summary>A contact that the host delivers; there is no physics.</summary>
    public partial class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public partial class Camera : Behaviour { }
}
