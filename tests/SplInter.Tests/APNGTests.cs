/*
 * Checks the program's APNG loader against PNG files built byte by byte in the test. Encode writes
 * the signature, IHDR, an optional acTL, an fcTL per frame, frame 0 as IDAT and later frames as
 * fdAT, then IEND; Zlib packs each frame's pixels and Chunk adds each chunk's length and CRC.
 * LoadBytes hands the bytes to APNG.Load through a temporary file. The tests check the frame count
 * of a plain PNG, how frames are placed, blended and disposed on a 4x4 canvas, and that input that
 * is not a PNG throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace SplInter.Tests
{
    public class APNGTests
    {
        private static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
        private static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);
        private static readonly Color Green = Color.FromArgb(255, 0, 255, 0);
        /// <summary>
        /// Alpha is zero, so a frame blended OVER leaves whatever lies beneath such a pixel.
        /// </summary>
        private static readonly Color Clear = Color.FromArgb(0, 0, 0, 0);

        /// <summary>
        /// One frame: its rectangle on the 4x4 canvas, ops, and pixels row by row.
        /// </summary>
        private class TestFrame
        {
            public int X, Y, W, H;
            /// <summary>
            /// These are the raw fcTL dispose_op and blend_op bytes: in the APNG format, dispose 0
            /// is none and 1 is background, and blend 0 is source and 1 is over.
            /// </summary>
            public byte Dispose, Blend;
            public Color[] Pixels;
        }

        [Fact]
        public void PlainPngHasNoEmbeddedFrames()
        {
            var only = new TestFrame { W = 4, H = 4, Pixels = Fill(16, Red) };
            APNG apng = LoadBytes(Encode(false, only));
            // Without acTL and fcTL chunks the file is a single image, so the loader counts no
            // embedded frames.
            Assert.Equal(0, apng.NumEmbeddedPNG);
        }

        [Fact]
        public void ApngFramesAreComposedOnTheFullCanvas()
        {
            // Frame 0: all red. Frame 1: 2x2 at (2,1), blue then transparent on each row, blended
            // OVER frame 0, then disposed to background. Frame 2: one green pixel at (0,0).
            var f0 = new TestFrame { W = 4, H = 4, Pixels = Fill(16, Red) };
            // Pixels run row by row, so (2,1) is blue, (3,1) clear, (2,2) blue and (3,2) clear.
            var f1 = new TestFrame { X = 2, Y = 1, W = 2, H = 2, Dispose = 1, Blend = 1, Pixels = new[] { Blue, Clear, Blue, Clear } };
            var f2 = new TestFrame { W = 1, H = 1, Pixels = new[] { Green } };
            APNG apng = LoadBytes(Encode(true, f0, f1, f2));

            Assert.Equal(3, apng.NumEmbeddedPNG);
            using (Bitmap b0 = apng.ToBitmap(0))
            using (Bitmap b1 = apng.ToBitmap(1))
            using (Bitmap b2 = apng.ToBitmap(2))
            {
                Assert.Equal(PixelFormat.Format32bppArgb, b1.PixelFormat);
                Assert.Equal(new Size(4, 4), b1.Size);
                Assert.Equal(Red.ToArgb(), b0.GetPixel(3, 3).ToArgb());
                // Offset placement, and OVER keeps frame 0 under the transparent pixels.
                Assert.Equal(Blue.ToArgb(), b1.GetPixel(2, 1).ToArgb());
                Assert.Equal(Blue.ToArgb(), b1.GetPixel(2, 2).ToArgb());
                // (3,1) is a clear pixel of frame 1, and (1,1) lies outside its rectangle of
                // columns 2-3 and rows 1-2.
                Assert.Equal(Red.ToArgb(), b1.GetPixel(3, 1).ToArgb());
                Assert.Equal(Red.ToArgb(), b1.GetPixel(1, 1).ToArgb());
                // Dispose BACKGROUND clears frame 1's region before frame 2 is drawn.
                Assert.Equal(Green.ToArgb(), b2.GetPixel(0, 0).ToArgb());
                // Both the blue at (2,1) and the red that showed through at (3,2) are gone,
                // because the whole 2x2 rectangle is cleared, not just the pixels frame 1 drew.
                Assert.Equal(0, b2.GetPixel(2, 1).A);
                Assert.Equal(0, b2.GetPixel(3, 2).A);
                // Frame 0 has dispose 0, so its red outside frame 1's rectangle carries into frame
                // 2, whose one-pixel source blend changes only (0,0).
                Assert.Equal(Red.ToArgb(), b2.GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void NonPngFileThrows()
        {
            var e = Assert.Throws<InvalidDataException>(() => LoadBytes(Encoding.ASCII.GetBytes("not an image at all")));
            Assert.Contains("PNG", e.Message);
        }

        private static APNG LoadBytes(byte[] bytes)
        {
            // GetTempFileName creates the empty file, and the finally deletes it whether Load
            // returns or throws, so the throwing test also leaves nothing behind.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, bytes);
                var apng = new APNG();
                apng.Load(path);
                return apng;
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static Color[] Fill(int count, Color color)
        {
            var pixels = new Color[count];
            for (int i = 0; i < count; ++i)
            {
                pixels[i] = color;
            }
            return pixels;
        }

        /// <summary>
        /// Encodes a 4x4 RGBA PNG; when animated, every frame gets an fcTL and frame 0 is the IDAT.
        /// </summary>
        private static byte[] Encode(bool animated, params TestFrame[] frames)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            // IHDR holds width 4, height 4, bit depth 8 and colour type 6 (RGBA), then
            // compression, filter and interlace 0; the canvas stays 4x4 whatever the frames hold.
            Chunk(png, "IHDR", Concat(Int(4), Int(4), new byte[] { 8, 6, 0, 0, 0 }));
            if (animated)
            {
                // acTL holds the frame count, then 0 plays, which the format reads as looping
                // forever.
                Chunk(png, "acTL", Concat(Int(frames.Length), Int(0)));
            }
            // fcTL and fdAT chunks share one counter and IDAT takes none, so three frames give
            // fcTL 0, IDAT, fcTL 1, fdAT 2, fcTL 3, fdAT 4.
            int sequence = 0;
            for (int i = 0; i < frames.Length; ++i)
            {
                TestFrame f = frames[i];
                if (animated)
                {
                    // After the sequence number, size and offset comes the delay as two 16-bit
                    // numbers, 1 over 10, which is a tenth of a second, then the dispose and blend
                    // bytes.
                    Chunk(png, "fcTL", Concat(Int(sequence++), Int(f.W), Int(f.H), Int(f.X), Int(f.Y),
                        new byte[] { 0, 1, 0, 10, f.Dispose, f.Blend }));
                }
                byte[] data = Zlib(f);
                // Each fdAT carries its sequence number ahead of the zlib data, while IDAT holds
                // the data alone.
                Chunk(png, i == 0 ? "IDAT" : "fdAT", i == 0 ? data : Concat(Int(sequence++), data));
            }
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] Zlib(TestFrame f)
        {
            var raw = new List<byte>();
            for (int i = 0; i < f.Pixels.Length; ++i)
            {
                // Each scanline starts with filter type 0 (none), so a 2x2 frame gives 0 and two
                // RGBA pixels, twice, which is 18 bytes.
                if (i % f.W == 0)
                {
                    raw.Add(0);
                }
                Color c = f.Pixels[i];
                raw.AddRange(new[] { c.R, c.G, c.B, c.A });
            }
            var deflated = new MemoryStream();
            // DeflateStream writes bare deflate data, with the zlib wrapper added by hand below;
            // leaveOpen keeps deflated readable after the dispose that flushes the last block.
            using (var deflate = new DeflateStream(deflated, CompressionMode.Compress, true))
            {
                deflate.Write(raw.ToArray(), 0, raw.Count);
            }
            // This is the Adler-32 of the uncompressed bytes: a starts at 1 and b at 0, both taken
            // modulo 65521.
            uint a = 1, b = 0;
            foreach (byte x in raw)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            // 0x78 0x01 is a zlib header for deflate with a 32K window, and its 16-bit value,
            // 30721, is a multiple of 31 as zlib requires; the checksum follows, big-endian, as b
            // then a.
            return Concat(new byte[] { 0x78, 0x01 }, deflated.ToArray(), Int((int)((b << 16) | a)));
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = Concat(Encoding.ASCII.GetBytes(type), data);
            // This is CRC-32 with the reflected polynomial, starting at all ones and complemented
            // at the end; it covers the type and data but not the length.
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; ++k)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] all = Concat(Int(data.Length), body, Int((int)~crc));
            s.Write(all, 0, all.Length);
        }

        private static byte[] Int(int v)
        {
            // PNG stores integers big-endian, so 18 gives 0, 0, 0, 18.
            return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        private static byte[] Concat(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] p in parts)
            {
                all.AddRange(p);
            }
            return all.ToArray();
        }
    }
}
