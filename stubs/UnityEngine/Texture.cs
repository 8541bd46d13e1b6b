// Stand-in for the Unity engine: textures. Not Unity's code.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Numbers follow Unity's documented enum values.
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    /// <summary>A render target. Nothing is ever drawn here, so it reads as transparent black and
    /// holds no pixel array unless someone gives it one in <see cref="pixels"/>.</summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        internal Color[] pixels; // null: blank (all zero); else width*height, bottom row first

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width; m_Height = height; this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            // Always a new texture, and ReleaseTemporary frees nothing; Unity reuses pooled
            // textures of the same size and format.
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Colours are kept as the floats that were set, so GetPixel gives back exactly what
        /// SetPixel wrote; Unity rounds them to the format's bits, 8 per channel for RGB24 or 5 and
        /// 6 for RGB565.
        /// </summary>
        Color[] px; // null until first written: all (0,0,0,0). Row-major, bottom row first.
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative");
            m_Width = width; m_Height = height; m_Format = format;
        }

        bool NoAlpha { get { return m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565; } }

        Color[] Pixels()
        {
            if (px == null) px = new Color[m_Width * m_Height];
            return px;
        }

        Color Out(Color c)
        {
            if (NoAlpha) c.a = 1f;
            return c;
        }

        static int Clamp(int v, int n) { return v < 0 ? 0 : (v >= n ? n - 1 : v); }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0 || px == null) return Out(new Color(0f, 0f, 0f, 0f));
            return Out(px[Clamp(y, m_Height) * m_Width + Clamp(x, m_Width)]);
        }

        /// <summary>Out-of-range coordinates are clamped to the edge, as with clamp wrap mode.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (m_Width == 0 || m_Height == 0) return;
            Pixels()[Clamp(y, m_Height) * m_Width + Clamp(x, m_Width)] = color;
        }

        public Color[] GetPixels()
        {
            var r = new Color[m_Width * m_Height];
            if (px != null) Array.Copy(px, r, r.Length);
            if (NoAlpha) for (int i = 0; i < r.Length; i++) r[i].a = 1f;
            return r;
        }

        public Color32[] GetPixels32()
        {
            int n = m_Width * m_Height;
            var r = new Color32[n];
            bool noAlpha = NoAlpha;
            for (int i = 0; i < n; i++)
            {
                if (px == null) { r[i] = new Color32(0, 0, 0, (byte)(noAlpha ? 255 : 0)); continue; }
                Color c = px[i];
                r[i] = new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), noAlpha ? (byte)255 : ToByte(c.a));
            }
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Width * m_Height)
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            Array.Copy(colors, Pixels(), m_Width * m_Height);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("SetPixels: the block is out of the texture's bounds");
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            var p = Pixels();
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, p, (y + row) * m_Width + x, blockWidth);
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        /// <summary>Copies a rectangle of <see cref="RenderTexture.active"/> to (destX, destY), clipped to
        /// both textures. A blank render texture gives transparent black; with no active one nothing is copied.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture rt = RenderTexture.active;
            // Unity reads from the screen when no render texture is active; here nothing is
            // copied.
            if (rt == null) return;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            // clip against the source
            if (sx < 0) { w += sx; destX -= sx; sx = 0; }
            if (sy < 0) { h += sy; destY -= sy; sy = 0; }
            w = Math.Min(w, rt.width - sx); h = Math.Min(h, rt.height - sy);
            // clip against the destination
            if (destX < 0) { w += destX; sx -= destX; destX = 0; }
            if (destY < 0) { h += destY; sy -= destY; destY = 0; }
            w = Math.Min(w, m_Width - destX); h = Math.Min(h, m_Height - destY);
            if (w <= 0 || h <= 0) return;
            Color[] src = rt.pixels;
            if (src == null && px == null) return; // zero onto zero
            var p = Pixels();
            for (int row = 0; row < h; row++)
            {
                int d = (destY + row) * m_Width + destX;
                if (src == null) Array.Clear(p, d, w);
                else Array.Copy(src, (sy + row) * rt.width + sx, p, d, w);
            }
        }

        /// <summary>Decodes PNG data, replacing size and pixels; the format becomes ARGB32.
        /// Returns false (texture unchanged) if the data is not a PNG this decoder can read.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h; Color[] img;
            // Only PNG is read; Unity's LoadImage also reads JPG, and it replaces the texture with
            // a small red question-mark image when it cannot read the data.
            if (!Png.Decode(data, out w, out h, out img)) return false;
            m_Width = w; m_Height = h; px = img; m_Format = TextureFormat.ARGB32;
            return true;
        }

        /// <summary>8-bit PNG: RGB for RGB24 (and RGB565) textures, RGBA otherwise.</summary>
        public byte[] EncodeToPNG()
        {
            return Png.Encode(px, m_Width, m_Height, !NoAlpha);
        }

        protected internal override Object CloneObject()
        {
            var t = (Texture2D)base.CloneObject();
            if (px != null) t.px = (Color[])px.Clone();
            return t;
        }

        internal static byte ToByte(float v)
        {
            if (!(v > 0f)) return 0;
            if (v >= 1f) return 255;
            return (byte)(v * 255f + 0.5f);
        }
    }

    /// <summary>Minimal PNG codec used by Texture2D: 8-bit RGB and RGBA, not interlaced.</summary>
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        static uint Crc(uint crc, byte[] b, int off, int len)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = 0; i < len; i++) crc = crcTable[(crc ^ b[off + i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static int ReadBE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void WriteChunk(Stream s, string type, byte[] data, int len)
        {
            var head = new byte[] { (byte)type[0], (byte)type[1], (byte)type[2], (byte)type[3] };
            WriteBE(s, (uint)len);
            s.Write(head, 0, 4);
            s.Write(data, 0, len);
            WriteBE(s, Crc(Crc(0xFFFFFFFFu, head, 0, 4), data, 0, len) ^ 0xFFFFFFFFu);
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return (pa <= pb && pa <= pc) ? a : (pb <= pc ? b : c);
        }

        // Rows top to bottom, each with filter type 0 (none), in one IDAT chunk.
        public static byte[] Encode(Color[] px, int w, int h, bool alpha)
        {
            int ch = alpha ? 4 : 3;
            var row = new byte[w * ch + 1];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true))
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0, o = 1; x < w && px != null; x++)
                    {
                        Color c = px[y * w + x];
                        row[o++] = Texture2D.ToByte(c.r); row[o++] = Texture2D.ToByte(c.g); row[o++] = Texture2D.ToByte(c.b);
                        if (alpha) row[o++] = Texture2D.ToByte(c.a);
                    }
                    zs.Write(row, 0, row.Length);
                }
            var outp = new MemoryStream();
            outp.Write(Signature, 0, 8);
            var ihdr = new byte[13];
            ihdr[0] = (byte)(w >> 24); ihdr[1] = (byte)(w >> 16); ihdr[2] = (byte)(w >> 8); ihdr[3] = (byte)w;
            ihdr[4] = (byte)(h >> 24); ihdr[5] = (byte)(h >> 16); ihdr[6] = (byte)(h >> 8); ihdr[7] = (byte)h;
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2); // bit depth 8; colour type RGBA or RGB
            WriteChunk(outp, "IHDR", ihdr, 13);
            WriteChunk(outp, "IDAT", z.GetBuffer(), (int)z.Length);
            WriteChunk(outp, "IEND", new byte[0], 0);
            return outp.ToArray();
        }

        // Reads 8-bit RGB or RGBA PNGs (all five row filters); anything else gives false.
        public static bool Decode(byte[] data, out int w, out int h, out Color[] img)
        {
            w = h = 0; img = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int ch = 0;
            var idat = new MemoryStream();
            for (int pos = 8; pos + 12 <= data.Length; )
            {
                int len = ReadBE(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR")
                {
                    w = ReadBE(data, pos + 8); h = ReadBE(data, pos + 12);
                    if (data[pos + 16] == 8 && data[pos + 20] == 0) ch = data[pos + 17] == 6 ? 4 : data[pos + 17] == 2 ? 3 : 0;
                }
                else if (type == "IDAT") idat.Write(data, pos + 8, len);
                else if (type == "IEND") break;
                pos += 12 + len;
            }
            if (ch == 0 || w <= 0 || h <= 0) return false;
            int rowBytes = w * ch;
            var raw = new byte[(rowBytes + 1) * h];
            idat.Position = 0;
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
                for (int got = 0, n; got < raw.Length; got += n)
                    if ((n = zs.Read(raw, got, raw.Length - got)) <= 0) return false;
            img = new Color[w * h];
            for (int r = 0; r < h; r++)
            {
                int f = raw[r * (rowBytes + 1)], o = r * (rowBytes + 1) + 1, po = o - (rowBytes + 1);
                for (int i = 0; i < rowBytes; i++)
                {
                    int a = i >= ch ? raw[o + i - ch] : 0, b = r > 0 ? raw[po + i] : 0, c = i >= ch && r > 0 ? raw[po + i - ch] : 0;
                    raw[o + i] += (byte)(f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) >> 1 : f == 4 ? Paeth(a, b, c) : 0);
                }
                int ty = h - 1 - r; // texture rows go bottom to top
                for (int x = 0; x < w; x++)
                {
                    int s = o + x * ch;
                    img[ty * w + x] = new Color(raw[s] / 255f, raw[s + 1] / 255f, raw[s + 2] / 255f, ch == 4 ? raw[s + 3] / 255f : 1f);
                }
            }
            return true;
        }
    }
}
