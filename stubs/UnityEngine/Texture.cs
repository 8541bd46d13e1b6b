// Stand-in for the Unity engine: textures. Not Unity's code.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Numbers follow Unity's documented enum values.
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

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
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Texture2D : Texture
    {
        Color[] px; // null until first written: all (0,0,0,0). Row-major, bottom row first.
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative");
            m_Width = width; m_Height = height; m_Format = format;
        }

        public TextureFormat format { get { return m_Format; } }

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

    /// <summary>Minimal PNG codec used by Texture2D.</summary>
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

        static void WriteChunk(Stream s, string type, byte[] data, int off, int len)
        {
            var head = new byte[] { (byte)type[0], (byte)type[1], (byte)type[2], (byte)type[3] };
            WriteBE(s, (uint)len);
            s.Write(head, 0, 4);
            s.Write(data, off, len);
            WriteBE(s, Crc(Crc(0xFFFFFFFFu, head, 0, 4), data, off, len) ^ 0xFFFFFFFFu);
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return (pa <= pb && pa <= pc) ? a : (pb <= pc ? b : c);
        }

        // Writes filter type f and the filtered row to o; returns the sum of |signed byte| of the result.
        static long Filter(int f, byte[] cur, byte[] prev, byte[] o, int bpp)
        {
            int n = cur.Length;
            o[0] = (byte)f;
            switch (f)
            {
                case 0: Buffer.BlockCopy(cur, 0, o, 1, n); break;
                case 1:
                    for (int i = 0; i < n; i++) o[i + 1] = (byte)(cur[i] - (i >= bpp ? cur[i - bpp] : 0));
                    break;
                case 2:
                    for (int i = 0; i < n; i++) o[i + 1] = (byte)(cur[i] - prev[i]);
                    break;
                case 3:
                    for (int i = 0; i < n; i++) o[i + 1] = (byte)(cur[i] - (((i >= bpp ? cur[i - bpp] : 0) + prev[i]) >> 1));
                    break;
                default:
                    for (int i = 0; i < n; i++)
                        o[i + 1] = (byte)(cur[i] - (i >= bpp ? Paeth(cur[i - bpp], prev[i], prev[i - bpp]) : prev[i]));
                    break;
            }
            long sum = 0;
            for (int i = 1; i <= n; i++) { int v = o[i]; sum += v < 128 ? v : 256 - v; }
            return sum;
        }

        public static byte[] Encode(Color[] px, int w, int h, bool alpha)
        {
            int ch = alpha ? 4 : 3, rowBytes = w * ch;
            var prev = new byte[rowBytes];
            var cur = new byte[rowBytes];
            var filtered = new byte[5][];
            for (int f = 0; f < 5; f++) filtered[f] = new byte[rowBytes + 1];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                for (int row = 0; row < h; row++)
                {
                    int src = (h - 1 - row) * w; // PNG rows go top to bottom
                    if (px == null) Array.Clear(cur, 0, rowBytes);
                    else
                        for (int x = 0, o = 0; x < w; x++)
                        {
                            Color c = px[src + x];
                            cur[o++] = Texture2D.ToByte(c.r); cur[o++] = Texture2D.ToByte(c.g); cur[o++] = Texture2D.ToByte(c.b);
                            if (alpha) cur[o++] = Texture2D.ToByte(c.a);
                        }
                    // Try all five filters; keep the one with the smallest sum of absolute signed bytes.
                    int best = 0;
                    if (px != null)
                    {
                        long bestSum = long.MaxValue;
                        for (int f = 0; f < 5; f++)
                        {
                            long sum = Filter(f, cur, prev, filtered[f], ch);
                            if (sum < bestSum) { bestSum = sum; best = f; }
                        }
                    }
                    else Filter(0, cur, prev, filtered[0], ch);
                    zs.Write(filtered[best], 0, rowBytes + 1);
                    var t = prev; prev = cur; cur = t;
                }
            }
            byte[] zdata = z.GetBuffer();
            int zlen = (int)z.Length;
            var outp = new MemoryStream(zlen + 128);
            outp.Write(Signature, 0, 8);
            var ihdr = new byte[13];
            ihdr[0] = (byte)(w >> 24); ihdr[1] = (byte)(w >> 16); ihdr[2] = (byte)(w >> 8); ihdr[3] = (byte)w;
            ihdr[4] = (byte)(h >> 24); ihdr[5] = (byte)(h >> 16); ihdr[6] = (byte)(h >> 8); ihdr[7] = (byte)h;
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2); // bit depth 8; colour type RGBA or RGB
            WriteChunk(outp, "IHDR", ihdr, 0, 13);
            const int maxIdat = 1 << 20;
            for (int off = 0; off < zlen || off == 0; off += maxIdat)
                WriteChunk(outp, "IDAT", zdata, off, Math.Min(maxIdat, zlen - off));
            WriteChunk(outp, "IEND", new byte[0], 0, 0);
            return outp.ToArray();
        }

        public static bool Decode(byte[] data, out int w, out int h, out Color[] img)
        {
            w = h = 0; img = null;
            try { return DecodeCore(data, out w, out h, out img); }
            catch (Exception) { w = h = 0; img = null; return false; } // corrupt or truncated data
        }

        static bool DecodeCore(byte[] data, out int w, out int h, out Color[] img)
        {
            w = h = 0; img = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int depth = 0, ctype = -1, interlace = 0;
            byte[] plte = null, trns = null;
            var idat = new MemoryStream();
            int pos = 8;
            bool gotHeader = false;
            while (pos + 8 <= data.Length)
            {
                int len = ReadBE(data, pos);
                if (len < 0 || pos + 12 + len > data.Length) return false;
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int d = pos + 8;
                if (type == "IHDR")
                {
                    w = ReadBE(data, d); h = ReadBE(data, d + 4);
                    depth = data[d + 8]; ctype = data[d + 9]; interlace = data[d + 12];
                    if (data[d + 10] != 0 || data[d + 11] != 0 || interlace > 1) return false;
                    gotHeader = true;
                }
                else if (type == "PLTE") { plte = new byte[len]; Array.Copy(data, d, plte, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Array.Copy(data, d, trns, 0, len); }
                else if (type == "IDAT") idat.Write(data, d, len);
                else if (type == "IEND") break;
                pos += 12 + len;
            }
            if (!gotHeader || w <= 0 || h <= 0 || (long)w * h > 1L << 28) return false;
            int channels;
            switch (ctype)
            {
                case 0: channels = 1; if (depth != 1 && depth != 2 && depth != 4 && depth != 8 && depth != 16) return false; break;
                case 3: channels = 1; if (depth != 1 && depth != 2 && depth != 4 && depth != 8 || plte == null) return false; break;
                case 2: channels = 3; if (depth != 8 && depth != 16) return false; break;
                case 4: channels = 2; if (depth != 8 && depth != 16) return false; break;
                case 6: channels = 4; if (depth != 8 && depth != 16) return false; break;
                default: return false;
            }
            int bitsPP = channels * depth, bpp = Math.Max(1, bitsPP / 8);

            // Passes: (x0, y0, dx, dy); one full-image pass unless Adam7-interlaced.
            int[][] passes = interlace == 0
                ? new[] { new[] { 0, 0, 1, 1 } }
                : new[] { new[] { 0, 0, 8, 8 }, new[] { 4, 0, 8, 8 }, new[] { 0, 4, 4, 8 }, new[] { 2, 0, 4, 4 },
                          new[] { 0, 2, 2, 4 }, new[] { 1, 0, 2, 2 }, new[] { 0, 1, 1, 2 } };
            long total = 0;
            foreach (var p in passes)
            {
                long pw = (w - p[0] + p[2] - 1) / p[2], ph = (h - p[1] + p[3] - 1) / p[3];
                if (pw > 0 && ph > 0) total += ph * (1 + (pw * bitsPP + 7) / 8);
            }
            if (total > int.MaxValue) return false;
            var raw = new byte[total];
            idat.Position = 0;
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int got = 0;
                while (got < raw.Length) { int n = zs.Read(raw, got, raw.Length - got); if (n <= 0) return false; got += n; }
            }

            img = new Color[(long)w * h];
            int maxv = (1 << depth) - 1;
            float inv = 1f / maxv;
            int pos2 = 0;
            foreach (var p in passes)
            {
                int pw = (w - p[0] + p[2] - 1) / p[2], ph = (h - p[1] + p[3] - 1) / p[3];
                if (pw <= 0 || ph <= 0) continue;
                int rowBytes = (pw * bitsPP + 7) / 8;
                for (int r = 0; r < ph; r++)
                {
                    int f = raw[pos2], o = pos2 + 1, po = o - (rowBytes + 1); // po: previous row of this pass
                    bool first = r == 0;
                    for (int i = 0; i < rowBytes; i++)
                    {
                        int a = i >= bpp ? raw[o + i - bpp] : 0, b = first ? 0 : raw[po + i], c = (i >= bpp && !first) ? raw[po + i - bpp] : 0;
                        switch (f)
                        {
                            case 0: break;
                            case 1: raw[o + i] += (byte)a; break;
                            case 2: raw[o + i] += (byte)b; break;
                            case 3: raw[o + i] += (byte)((a + b) >> 1); break;
                            case 4: raw[o + i] += (byte)Paeth(a, b, c); break;
                            default: return false;
                        }
                    }
                    int ty = h - 1 - (p[1] + r * p[3]); // texture rows go bottom to top
                    for (int x = 0; x < pw; x++)
                    {
                        int s = x * channels;
                        Color col;
                        switch (ctype)
                        {
                            case 0:
                            {
                                int g = Sample(raw, o, s, depth);
                                float gv = g * inv;
                                bool clear = trns != null && trns.Length >= 2 && g == ((trns[0] << 8) | trns[1]);
                                col = new Color(gv, gv, gv, clear ? 0f : 1f);
                                break;
                            }
                            case 2:
                            {
                                int rr = Sample(raw, o, s, depth), gg = Sample(raw, o, s + 1, depth), bb = Sample(raw, o, s + 2, depth);
                                bool clear = trns != null && trns.Length >= 6 && rr == ((trns[0] << 8) | trns[1])
                                             && gg == ((trns[2] << 8) | trns[3]) && bb == ((trns[4] << 8) | trns[5]);
                                col = new Color(rr * inv, gg * inv, bb * inv, clear ? 0f : 1f);
                                break;
                            }
                            case 3:
                            {
                                int idx = Sample(raw, o, s, depth);
                                if (idx * 3 + 2 >= plte.Length) return false;
                                float al = trns != null && idx < trns.Length ? trns[idx] / 255f : 1f;
                                col = new Color(plte[idx * 3] / 255f, plte[idx * 3 + 1] / 255f, plte[idx * 3 + 2] / 255f, al);
                                break;
                            }
                            case 4:
                            {
                                float gv = Sample(raw, o, s, depth) * inv;
                                col = new Color(gv, gv, gv, Sample(raw, o, s + 1, depth) * inv);
                                break;
                            }
                            default:
                                col = new Color(Sample(raw, o, s, depth) * inv, Sample(raw, o, s + 1, depth) * inv,
                                                Sample(raw, o, s + 2, depth) * inv, Sample(raw, o, s + 3, depth) * inv);
                                break;
                        }
                        img[(long)ty * w + p[0] + x * p[2]] = col;
                    }
                    pos2 += rowBytes + 1;
                }
            }
            return true;
        }

        // The n-th sample of a row starting at o, for bit depths 1, 2, 4, 8 and 16.
        static int Sample(byte[] raw, int o, int n, int depth)
        {
            switch (depth)
            {
                case 8: return raw[o + n];
                case 16: return (raw[o + 2 * n] << 8) | raw[o + 2 * n + 1];
                default:
                    int bit = n * depth;
                    return (raw[o + (bit >> 3)] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
            }
        }
    }
}
