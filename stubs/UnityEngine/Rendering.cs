// Stand-in for the Unity engine (not the real UnityEngine): cameras, renderers, meshes, textures,
// particles, audio, the animator, IMGUI and the on-screen keyboard. Nothing is drawn or heard: each
// keeps the values set on it, and the host prints what matters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderTextureFormat { ARGB32, Default }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public int renders;

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera") && c.isActiveAndEnabled); } }
        public static Camera[] allCameras { get { return PlayerLoop.All<Camera>(); } }

        /// <summary>
        /// Treats the camera as orthographic and unrotated, and ignores rect. Unity uses the
        /// camera's full projection and transform for these conversions.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
        /// <summary>
        /// Only counts the call; nothing is drawn and targetTexture is never written.
        /// </summary>
        public void Render() { renders++; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture t) { textures[name] = t; }
    }

    public class Renderer : Component
    {
        bool on = true;
        Material own;
        public Material sharedMaterial = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool enabled { get { return on; } set { on = value; } }
        /// <summary>Reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            // The copy takes only the shared material's color. Unity's instance copies the whole
            // material, including shader and textures.
            get { if (own == null) { own = new Material { color = sharedMaterial.color }; sharedMaterial = own; } return own; }
            set { own = value; sharedMaterial = value; }
        }
    }

    public class Sprite : Object { }
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public static RenderTexture active;
        public RenderTexture(int w, int h, int depth, RenderTextureFormat format) { width = w; height = h; this.depth = depth; this.format = format; }
        public void Release() { }
    }

    public static class GL { public static void Clear(bool depth, bool color, Color background) { } }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } } }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        public Color[] colors;
        public Bounds bounds;
        /// <summary>
        /// Bounds are computed from the x and y of each vertex only, so z is dropped. Unity's
        /// bounds cover all three axes.
        /// </summary>
        public void RecalculateBounds() { bounds = Bounds.FromPoints(vertices.Select(v => (Vector2)v)); }
        /// <summary>
        /// Does nothing here. Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int n) { Array.Resize(ref positions, n); }
        public int positionCount { get { return positions.Length; } set { SetVertexCount(value); } }
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
    }

    public class TrailRenderer : Renderer { public float time = 1, startWidth = 1, endWidth = 1; }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public Color startColor = Color.white;
        public bool playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Told of every sound as it starts, so the host can print it.</summary>
        public static Action<AudioSource, AudioClip, float> played;
        public AudioClip clip;
        public float volume = 1, pitch = 1, panStereo;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayed;

        /// <summary>A source that is not active and enabled plays nothing.</summary>
        void Started(AudioClip c, float v)
        {
            if (!isActiveAndEnabled) return;
            lastPlayed = c;
            if (c != null && played != null) played(this, c, v);
        }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looping. In Unity it turns
        /// false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = isActiveAndEnabled; Started(clip, volume); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Started(c, volumeScale); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Keeps its parameters; the last trigger set stays readable.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public string trigger;
        public void SetInteger(string name, int v) { ints[name] = v; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { trigger = name; }
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Component { public float alpha = 1; }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class GUIStyle { }

    /// <summary>
    /// Immediate-mode controls: the one the host has clicked, by its text and its count among the
    /// controls drawn with that text, answers as clicked once; every other control answers its
    /// value unchanged.
    /// </summary>
    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;
        static readonly List<string> clicks = new List<string>();
        static readonly List<string> shown = new List<string>();
        /// <summary>The texts of the controls drawn last frame, in the order drawn.</summary>
        public static string[] controls { get { return shown.ToArray(); } }

        public static void Click(string text, int nth = 1) { clicks.Add(text + "\n" + nth); }
        internal static void BeginFrame() { shown.Clear(); }
        internal static bool Clicked(string text)
        {
            shown.Add(text);
            return clicks.Count > 0 && clicks.Remove(text + "\n" + shown.Count(s => s == text));
        }
        public static void DrawTexture(Rect r, Texture t) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return GUI.Clicked(text); }
        public static bool Toggle(bool value, string text) { return GUI.Clicked(text) ? !value : value; }
        public static void Label(string text) { }
        public static float HorizontalSlider(float value, float min, float max) { return value; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    /// <summary>The console's on-screen keyboard; the host types into it, confirms or cancels.</summary>
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard current;
        public string text;
        public bool done, wasCanceled;
        public static TouchScreenKeyboard Open(string text) { return current = new TouchScreenKeyboard { text = text }; }
    }
}
