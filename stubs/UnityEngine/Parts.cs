// Stand-in for the Unity engine (UnityEngine): renderers, sound, particles, textures, cameras,
// WWW and Social. They keep their state and draw or play nothing: the renderer is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();

        internal override Component CloneFor(GameObject go)
        {
            var copy = (MeshRenderer)base.CloneFor(go);
            copy.material = new Material { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        internal override Component CloneFor(GameObject go)
        {
            var copy = (Animator)base.CloneFor(go);
            copy.parameters = new Dictionary<string, bool>();
            return copy;
        }

        /// <summary>
        /// A trigger stays true until SetBool changes it, whereas Unity clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name) { return parameters.ContainsKey(name) && parameters[name]; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying never turns false here, since no clip plays. In Unity it goes back to
            // false when the clip ends.
            isPlaying = true;
            Debug.Log("Play " + name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("PlayClipAtPoint " + ((object)clip == null ? "none" : clip.name) + " " + position);
        }
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
        public bool isPlaying = true;

        public void Emit(int count)
        {
            // The count only grows because no particle dies, while Unity's count drops as
            // particles expire.
            particleCount += count;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
    }

    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        internal byte[] bytes;

        /// <summary>
        /// The format and mipmap arguments are ignored, and no pixels are held.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The downloaded bytes are kept undecoded, so width and height stay 0, unlike Unity, where
        /// the WWW texture is decoded from the image.
        /// </summary>
        internal Texture2D(byte[] data) { bytes = data; }

        /// <summary>Nothing is drawn, so the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>An orthographic camera that looks along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects.ToArray())
                {
                    var cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && go.activeInHierarchy && (object)cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (point.x / Screen.width * 2 - 1) * HalfWidth,
                p.y + (point.y / Screen.height * 2 - 1) * orthographicSize, p.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3((d.x / HalfWidth + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height, d.z);
        }

        /// <summary>
        /// Nothing is drawn, so a target texture stays blank, unlike Unity, which renders into it.
        /// </summary>
        public void Render() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Reads file:// URLs at once and http(s) URLs in the background.</summary>
    public class WWW
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<byte[]> fetch;
        private readonly string url;
        private Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                fetch = Task.FromException<byte[]>(new ArgumentException("invalid URL " + url));
            else if (!uri.IsFile)
                fetch = http.GetByteArrayAsync(uri);
            else if (File.Exists(uri.LocalPath))
                fetch = Task.FromResult(File.ReadAllBytes(uri.LocalPath));
            else
                fetch = Task.FromException<byte[]>(new FileNotFoundException("not found: " + url));
        }

        public bool isDone { get { return fetch.IsCompleted; } }

        public string error { get { return fetch.IsFaulted ? fetch.Exception.InnerException.Message : null; } }

        public byte[] bytes { get { return isDone && error == null ? fetch.Result : new byte[0]; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get { return _texture ?? (_texture = new Texture2D(bytes) { name = Path.GetFileNameWithoutExtension(url) }); }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    /// <summary>The leaderboard: keeps the reported scores and logs the board, best first.</summary>
    public static class Social
    {
        public static readonly List<long> reportedScores = new List<long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add(score);
            Debug.Log("ReportScore " + score + " to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard: " + string.Join(", ", reportedScores.OrderByDescending(s => s)));
        }
    }
}
