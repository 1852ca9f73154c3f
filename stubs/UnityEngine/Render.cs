// Stand-in for the Unity engine: rendering, textures, audio, particles, gizmos (they keep state and draw nothing).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Components<Camera>()) if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public int RenderCount { get; private set; }
        public void Render() { RenderCount++; if (targetTexture != null) targetTexture._color = backgroundColor; }
    }

    public class Texture : Object
    {
        internal Color _color = Color.white;
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { if (RenderTexture.active != null) _color = RenderTexture.active._color; }
        public void Apply() { }
        public byte[] EncodeToPNG() => Png.Encode(width, height, _color);
    }

    // a real PNG of the given size in one colour
    static class Png
    {
        static uint[] _crc;
        static uint Crc(byte[] b, int start, int len)
        {
            if (_crc == null)
            {
                _crc = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; _crc[n] = c; }
            }
            uint r = 0xFFFFFFFF;
            for (int i = start; i < start + len; i++) r = _crc[(r ^ b[i]) & 0xFF] ^ (r >> 8);
            return r ^ 0xFFFFFFFF;
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 4];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            data.CopyTo(buf, 4);
            Int(s, data.Length); s.Write(buf, 0, buf.Length); Int(s, (int)Crc(buf, 0, buf.Length));
        }
        static void Int(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        public static byte[] Encode(int w, int h, Color c)
        {
            w = Math.Max(1, w); h = Math.Max(1, h);
            Color32 p = c;
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var hdr = new MemoryStream();
            Int(hdr, w); Int(hdr, h); hdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", hdr.ToArray());
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int x = 0; x < w; x++) { row[1 + x * 4] = p.r; row[2 + x * 4] = p.g; row[3 + x * 4] = p.b; row[4 + x * 4] = p.a; }
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D(2, 2);
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material[] _materials = { new Material((Shader)null) };
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material material { get => _materials.Length > 0 ? _materials[0] : null; set => _materials = new[] { value }; }
        public Material[] materials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        Mesh _mesh = new Mesh();
        public Mesh mesh { get => _mesh; set => _mesh = value; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        float _playedAt = -1;
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public int PlayCount { get; private set; }
        public bool isPlaying => _playedAt >= 0 && (loop || clip == null || Time.unscaledTime - _playedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch)));
        public void Play() { _playedAt = Time.unscaledTime; PlayCount++; }
        public void Stop() { _playedAt = -1; }
        public void Pause() { _playedAt = -1; }
        public void PlayOneShot(AudioClip c) { PlayCount++; }
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
    }

    public class ParticleSystem : Component
    {
        bool _playing;
        float _playedAt;
        // a non-looping system stops by itself once its duration has passed
        public bool isPlaying => _playing && (_loop || Time.time - _playedAt < _duration);
        public bool isStopped => !isPlaying;
        public float time { get; set; }
        public MainModule main => new MainModule(this);
        public void Play() => Play(true);
        public void Play(bool withChildren) { _playing = true; _playedAt = Time.time; if (withChildren) foreach (var p in Kids()) { p._playing = true; p._playedAt = Time.time; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { _playing = false; if (withChildren) foreach (var p in Kids()) p._playing = false; }
        public void Pause() { _playing = false; }
        public void Clear() { }
        ParticleSystem[] Kids() => gameObject.GetComponentsInChildren<ParticleSystem>(true);

        // Unity's modules are structs that write through to the system
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
            public bool playOnAwake { get => _ps._playOnAwake; set => _ps._playOnAwake = value; }
            public float duration { get => _ps._duration; set => _ps._duration = value; }
        }
        internal bool _loop = true, _playOnAwake = true;
        internal float _duration = 5f;
    }
}
