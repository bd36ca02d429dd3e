// Stand-in for the Unity engine: cameras, lights, renderers, materials, shaders, meshes, textures.
// Nothing is drawn: these hold their values. Texture2D holds real pixels and reads/writes PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public DepthTextureMode depthTextureMode { get; set; }

        // The first enabled scene camera tagged "MainCamera".
        public static Camera main =>
            Engine.behaviours.OfType<Camera>().FirstOrDefault(c => !c.destroyed && !c.go.isAsset && c.isActiveAndEnabled && c.go.tag == "MainCamera");

        // Perspective projection over the whole screen.
        static float Aspect => (float)Screen.width / Screen.height;
        float HalfHeight(float d) => d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(v.x / (h * Aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2f * h * Aspect, (p.y - 0.5f) * 2f * h, p.z);
        }
        /// <summary>
        /// The ray is always empty and ignores the point; Unity builds it from the camera through
        /// that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray();
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, even an unknown one; Unity returns null when no shader
        /// has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Renderer owner;  // the renderer this copy was made for by renderer.material(s)
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }
        internal override Object CloneObject() => new Material(this);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => props[name] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? (Texture)v : null;
    }

    // renderer.material(s) makes this renderer's own copies on first use, as Unity does.
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++)
                    if (mats[i] != null && mats[i].owner != this)
                        mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
                return (Material[])mats.Clone();
            }
            set => mats = (Material[])(value ?? new Material[0]).Clone();
        }
        public Material material
        {
            get => mats.Length > 0 ? materials[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        // No skinning is computed: the baked mesh stays empty.
        public void BakeMesh(Mesh mesh) { }
    }

    // Meshes hold no geometry.
    public sealed class Mesh : Object { }

    public class Font : Object { }

    public class Texture : Object
    {
        /// <summary>
        /// Gives 0 for any texture that is not a Texture2D in this stub; Unity reports the real
        /// width.
        /// </summary>
        public virtual int width => 0;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        int w, h;
        Color32[] px;
        public TextureFormat format { get; private set; }
        /// <summary>
        /// mipChain is ignored and only one level of pixels is held; Unity builds mip levels when
        /// it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Reinitialize(width, height);
        }
        void Reinitialize(int width, int height) { w = width; h = height; px = new Color32[w * h]; }
        internal override Object CloneObject() { var t = (Texture2D)base.CloneObject(); t.px = (Color32[])px.Clone(); return t; }

        public override int width => w;
        public int height => h;
        Color32 Fix(Color c) { Color32 p = c; if (format == TextureFormat.RGB24) p.a = 255; return p; }

        Color GetPixel(int x, int y) => px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = Fix(c); }
        /// <summary>
        /// miplevel is ignored and the full-size pixels are always returned; Unity returns the
        /// smaller mip level asked for.
        /// </summary>
        public Color[] GetPixels(int miplevel) => px.Select(p => (Color)p).ToArray();
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors.Length < px.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < px.Length; i++) px[i] = Fix(colors[i]);
        }
        /// <summary>
        /// Samples past an edge take the edge pixel, as with Unity's Clamp wrap mode; under Unity's
        /// default Repeat wrap they would blend with the opposite edge.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * w - 0.5f, y = v * h - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(a, b, fy);
        }
        /// <summary>
        /// Empty here because px is the only copy of the pixels; Unity uploads the changed pixels
        /// to the GPU.
        /// </summary>
        public void Apply() { }
        // Nothing is rendered: the screen read is blank (black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int ch = alpha ? 4 : 3;
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 p = px[y * w + x];
                    raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b);
                    if (alpha) raw.WriteByte(p.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            Png.Be(ihdr, 0, w); Png.Be(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            Png.Chunk(o, "IHDR", ihdr);
            Png.Chunk(o, "IDAT", z.ToArray());
            Png.Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        // Reads 8-bit PNG (grey, grey+alpha, RGB, RGBA; not interlaced). The texture takes its size.
        public bool LoadImage(byte[] data)
        {
            try
            {
                // Only PNG is read, so JPG data, which Unity also loads, gives false here.
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
                int iw = 0, ih = 0, type = 0, pos = 8;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = Png.Be(data, pos);
                    string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (kind == "IHDR")
                    {
                        iw = Png.Be(data, pos + 8); ih = Png.Be(data, pos + 12); type = data[pos + 17];
                        if (data[pos + 16] != 8 || data[pos + 20] != 0) return false;
                    }
                    else if (kind == "IDAT") idat.Write(data, pos + 8, len);
                    else if (kind == "IEND") break;
                    pos += 12 + len;
                }
                int ch = type switch { 0 => 1, 2 => 3, 4 => 2, 6 => 4, _ => 0 };
                if (ch == 0 || iw <= 0 || ih <= 0) return false;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] r = raw.ToArray();
                int stride = iw * ch;
                var cur = new byte[stride];
                var prev = new byte[stride];
                Reinitialize(iw, ih);
                // Grey and RGB images become RGB24 and the rest RGBA32 here, whereas Unity loads
                // every PNG into ARGB32.
                format = ch == 3 || ch == 1 ? TextureFormat.RGB24 : TextureFormat.RGBA32;
                for (int y = 0; y < ih; y++)
                {
                    int f = r[y * (stride + 1)];
                    Array.Copy(r, y * (stride + 1) + 1, cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0;
                        int add = f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Png.Paeth(a, b, c), _ => 0 };
                        cur[i] = (byte)(cur[i] + add);
                    }
                    for (int x = 0; x < iw; x++)
                    {
                        int k = x * ch;
                        byte g = cur[k];
                        px[(ih - 1 - y) * iw + x] = ch switch
                        {
                            1 => new Color32(g, g, g, 255),
                            2 => new Color32(g, g, g, cur[k + 1]),
                            3 => new Color32(cur[k], cur[k + 1], cur[k + 2], 255),
                            _ => new Color32(cur[k], cur[k + 1], cur[k + 2], cur[k + 3]),
                        };
                    }
                    (prev, cur) = (cur, prev);
                }
                return true;
            }
            catch (Exception) { return false; }
        }
    }

    static class Png
    {
        static readonly uint[] table = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();
        internal static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        internal static int Be(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        internal static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
        internal static void Chunk(Stream o, string kind, byte[] data)
        {
            byte[] head = new byte[8];
            Be(head, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
            uint crc = 0xFFFFFFFFu;
            foreach (byte x in head.Skip(4).Concat(data)) crc = table[(crc ^ x) & 0xFF] ^ (crc >> 8);
            byte[] tail = new byte[4];
            Be(tail, 0, (int)~crc);
            o.Write(head); o.Write(data); o.Write(tail);
        }
    }
}
