/*
 * Re-encodes a bitmap into a chosen pixel format. ConvertBitmap reads every row as 32 bpp ARGB and
 * maps each pixel through a function chosen for that format. The 1, 4 and 8 bpp indexed formats
 * map each colour to the nearest entry of a palette loaded by LoadAllXMLPaletters, and cache the
 * colours already matched during that call. The grey 8 bpp variant uses the fixed 256-level ramp
 * built in the constructor instead. LoadAllXMLPaletters must run before any other indexed
 * conversion, otherwise the dictionary lookup for the palette throws.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
#endregion

namespace USBtoI2C
{
    #region class BitmapConverter
    // Converts the chart bitmap to the colour depths of the export dialog: indexed depths take their
    // palettes from the palettes XML (Properties.Resources.paletters), colours mapped to the nearest entry.
    public class BitmapConverter
    {
        /// <summary>
        /// Palettes are keyed by bits per pixel, and each array holds at most 2^bpp colours.
        /// </summary>
        private Dictionary<int, Color[]> m_paletters = new Dictionary<int, Color[]>();
        private Color[] m_grayScale = new Color[256];
        // libgdiplus cannot lock a 16 bpp bitmap, so under Mono 15/16 bpp colours are kept in a 24 bpp bitmap
        private static readonly bool m_fMono = Type.GetType("Mono.Runtime") != null;

        public BitmapConverter()
        {
            // Entry i is grey level i, so a luminance value can be written directly as the palette
            // index.
            for (int i = 0; i < 256; i++)
                m_grayScale[i] = Color.FromArgb(i, i, i);
        }

        #region Palettes
        // <paletters><palette bpp="1|4|8">RRGGBB RRGGBB ...</palette></paletters>
        public void LoadAllXMLPaletters(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Reloading replaces every palette, so a bpp missing from the new XML is no longer
            // available.
            m_paletters.Clear();
            foreach (XmlElement node in doc.SelectNodes("/paletters/palette"))
            {
                int bpp = int.Parse(node.GetAttribute("bpp"), CultureInfo.InvariantCulture);
                string[] items = node.InnerText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Rejects a palette too large for bpp-bit indices, such as 17 colours at 4 bpp,
                // where the limit is 16. Shorter palettes are allowed, and ConvertBitmap fills the
                // remaining entries with black.
                if (items.Length > (1 << bpp))
                    throw new FormatException("Palette for " + bpp + " bpp holds " + items.Length + " colours");
                Color[] colors = new Color[items.Length];
                for (int i = 0; i < items.Length; i++)
                    colors[i] = Color.FromArgb(int.Parse(items[i], NumberStyles.HexNumber) | unchecked((int)0xFF000000));
                m_paletters[bpp] = colors;
            }
        }

        private static int NearestIndex(Color[] palette, int argb)
        {
            int r = (argb >> 16) & 0xFF, g = (argb >> 8) & 0xFF, b = argb & 0xFF;
            int best = 0, bestDist = int.MaxValue;
            // Uses squared RGB distance and ignores alpha. The loop stops early on an exact match,
            // and ties keep the lower index. Example: pure red scores 65025 against black and
            // 130050 against white, so black wins.
            for (int i = 0; i < palette.Length && bestDist != 0; i++)
            {
                int dr = palette[i].R - r, dg = palette[i].G - g, db = palette[i].B - b;
                int dist = dr * dr + dg * dg + db * db;
                if (dist < bestDist)
                {
                    bestDist = dist;
                    best = i;
                }
            }
            return best;
        }

        private Bitmap GetIndexedBitmap(Bitmap src, int bpp, PixelFormat format)
        {
            Color[] palette = m_paletters[bpp];
            // The cache lives for one conversion, so each distinct source colour is searched only
            // once.
            Dictionary<int, int> cache = new Dictionary<int, int>();
            return ConvertBitmap(src, format, bpp, palette, delegate(int argb)
            {
                int index;
                if (!cache.TryGetValue(argb, out index))
                {
                    index = NearestIndex(palette, argb);
                    cache[argb] = index;
                }
                return index;
            });
        }
        #endregion

        #region Conversions
        public Bitmap Get1BppBitmap(Bitmap src)
        {
            return GetIndexedBitmap(src, 1, PixelFormat.Format1bppIndexed);
        }

        public Bitmap Get4BppBitmap(Bitmap src)
        {
            return GetIndexedBitmap(src, 4, PixelFormat.Format4bppIndexed);
        }

        public Bitmap Get8BppBitmap(Bitmap src)
        {
            return GetIndexedBitmap(src, 8, PixelFormat.Format8bppIndexed);
        }

        public Bitmap Get8BppBitmapGS(Bitmap src)
        {
            return ConvertBitmap(src, PixelFormat.Format8bppIndexed, 8, m_grayScale, delegate(int argb)
            {
                // Rounded luma with weights 0.299, 0.587 and 0.114, expressed in thousandths.
                // Example: pure green 255 gives (255*587+500)/1000 = 150.
                return (((argb >> 16) & 0xFF) * 299 + ((argb >> 8) & 0xFF) * 587 + (argb & 0xFF) * 114 + 500) / 1000;
            });
        }

        public Bitmap Get15BppBitmap(Bitmap src)
        {
            return Get16BitBitmap(src, PixelFormat.Format16bppRgb555, 5);
        }

        public Bitmap Get16BppBitmap(Bitmap src)
        {
            return Get16BitBitmap(src, PixelFormat.Format16bppRgb565, 6);
        }

        public Bitmap Get24BppBitmap(Bitmap src)
        {
            // Alpha is dropped. ConvertBitmap writes the low three bytes low byte first, which
            // gives the B, G, R byte order of a 24 bpp row.
            return ConvertBitmap(src, PixelFormat.Format24bppRgb, 24, null, delegate(int argb) { return argb & 0xFFFFFF; });
        }

        public Bitmap Get32BppBitmap(Bitmap src)
        {
            // The ARGB value passes through unchanged and is written as B, G, R, A bytes.
            return ConvertBitmap(src, PixelFormat.Format32bppArgb, 32, null, delegate(int argb) { return argb; });
        }

        // 5 bits red and blue, greenBits (5 or 6) green
        private Bitmap Get16BitBitmap(Bitmap src, PixelFormat format, int greenBits)
        {
            // Under Mono the target is 24 bpp and the reduced channels are widened back to 8 bits,
            // so the output shows the same loss of colour depth.
            return ConvertBitmap(src, m_fMono ? PixelFormat.Format24bppRgb : format, m_fMono ? 24 : 16, null, delegate(int argb)
            {
                // Keeps the top bits of each channel: red from bits 19 to 23, green from the top
                // greenBits of bits 8 to 15, blue from bits 3 to 7. For 565, white gives r=31,
                // g=63, b=31, which packs to 0xFFFF.
                int r = (argb >> 19) & 0x1F, g = (argb >> (16 - greenBits)) & ((1 << greenBits) - 1), b = (argb >> 3) & 0x1F;
                if (m_fMono)
                    return (Expand(r, 5) << 16) | (Expand(g, greenBits) << 8) | Expand(b, 5);
                return (r << (5 + greenBits)) | (g << 5) | b;
            });
        }

        private static int Expand(int value, int bits)
        {
            // Copies the top bits into the vacated low bits so that full scale maps to 255:
            // Expand(31, 5) = 248 | 7 = 255, and Expand(63, 6) = 252 | 3 = 255.
            return (value << (8 - bits)) | (value >> (2 * bits - 8));
        }

        // Reads src as 32 bpp ARGB, maps each pixel to a value of bpp bits and writes them into a new bitmap
        private static Bitmap ConvertBitmap(Bitmap src, PixelFormat format, int bpp, Color[] palette, Converter<int, int> map)
        {
            int width = src.Width, height = src.Height;
            Rectangle rect = new Rectangle(0, 0, width, height);
            int[] pixels = new int[width];
            // The packed row is rounded up to whole bytes, so 10 pixels at 4 bpp need (40+7)/8 = 5
            // bytes. Only these bytes are copied per row, not the full stride.
            byte[] row = new byte[(width * bpp + 7) / 8];
            Bitmap dst = new Bitmap(width, height, format);
            // Entries beyond the supplied colours become black. The edited palette is then
            // assigned back to the bitmap.
            if (palette != null)
            {
                ColorPalette pal = dst.Palette;
                for (int i = 0; i < pal.Entries.Length; i++)
                    pal.Entries[i] = (i < palette.Length) ? palette[i] : Color.Black;
                dst.Palette = pal;
            }
            // Locking the source as 32 bpp ARGB gives every map function one int per pixel,
            // whatever the source format is.
            BitmapData srcData = src.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dstData = dst.LockBits(rect, ImageLockMode.WriteOnly, format);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    // Rows are addressed by Stride, which can exceed the pixel bytes. The long
                    // arithmetic keeps large offsets out of int range.
                    Marshal.Copy(new IntPtr(srcData.Scan0.ToInt64() + (long)y * srcData.Stride), pixels, 0, width);
                    // Sub-byte formats OR bits into the row, so the buffer has to be cleared
                    // before each row.
                    Array.Clear(row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                    {
                        int value = map(pixels[x]);
                        if (bpp < 8)
                        {
                            int bit = x * bpp;
                            // Pixels fill each byte from the most significant bit down. At 1 bpp,
                            // x = 9 lands in byte 1 with a shift of 8-1-1 = 6.
                            row[bit >> 3] |= (byte)(value << (8 - bpp - (bit & 7)));
                        }
                        else
                        {
                            for (int i = 0; i < bpp / 8; i++)
                                row[x * (bpp / 8) + i] = (byte)(value >> (8 * i));
                        }
                    }
                    Marshal.Copy(row, 0, new IntPtr(dstData.Scan0.ToInt64() + (long)y * dstData.Stride), row.Length);
                }
            }
            finally
            {
                // Both bitmaps are unlocked even if a map function throws.
                src.UnlockBits(srcData);
                dst.UnlockBits(dstData);
            }
            return dst;
        }
        #endregion
    }
    #endregion
}
