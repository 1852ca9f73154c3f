// Stand-in for the Unity engine: rendering, textures, audio, particles, gizmos (they keep state and draw nothing).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
        public void Render() { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Nothing is copied, unlike Unity, which reads the pixels from the active render target
        /// into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() => Png.Encode(width, height);
    }

    // a real PNG of the given size, blank (transparent black) as the stand-in's cameras draw nothing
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
        public static byte[] Encode(int w, int h)
        {
            w = Math.Max(1, w); h = Math.Max(1, h);
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var hdr = new MemoryStream();
            Int(hdr, w); Int(hdr, h); hdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", hdr.ToArray());
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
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
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
    }

    public sealed class Sprite : Object { }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        Material[] _materials = { new Material() };
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        /// <summary>
        /// The getter copies the array only, so every call shares the same Material objects, unlike
        /// Unity, whose materials getter gives this renderer its own material instances.
        /// </summary>
        public Material[] materials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        Mesh _mesh = new Mesh();
        /// <summary>
        /// The same mesh is returned every time, unlike Unity, which duplicates a shared mesh on
        /// first access and returns that copy.
        /// </summary>
        public Mesh mesh { get => _mesh; set => _mesh = value; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Play and Stop have empty bodies here, unlike Unity's, which start and stop the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How long a non-looping system plays (Unity's default duration).</summary>
        const float Duration = 5f;
        bool _playing, _loop = true;
        float _playedAt;
        // a non-looping system stops by itself once its duration has passed
        public bool isPlaying => _playing && (_loop || Time.time - _playedAt < Duration);
        public bool isStopped => !isPlaying;
        public MainModule main => new MainModule(this);
        // as Unity's, with the systems below it
        public void Play() { foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) { p._playing = true; p._playedAt = Time.time; } }
        public void Stop() { foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) p._playing = false; }

        // Unity's modules are structs that write through to the system
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
        }
    }
}
