// Writes a placeholder for the game's data file, which can't be had here: the same archive format
// (see WarFile), with blank art and plain data for each resource the game reads.
using System;
using System.Collections.Generic;
using System.IO;

namespace DataMaker
{
    internal class Program
    {
        private static readonly SortedDictionary<int, byte[]> Entries = new SortedDictionary<int, byte[]>();

        private static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine("stubs", "DATA", "DATA.WAR");

            Entries[262] = Palette();
            Entries[215] = Font(7);
            Entries[216] = Font(10);
            for (int id = 265; id <= 280; id++)
            {
                Entries[id] = Cursor();
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, Archive());
            Console.WriteLine("wrote " + path);
        }

        /// <summary>
        /// The archive id, the entry count, then an offset an entry and the entries, each plain
        /// after its 4-byte size.
        /// </summary>
        private static byte[] Archive()
        {
            int count = 0;
            foreach (int id in Entries.Keys)
            {
                count = id + 1;
            }
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(24);
            writer.Write((ushort)count);
            writer.Write((ushort)0);
            int offset = 8 + count * 4;
            for (int id = 0; id < count; id++)
            {
                writer.Write(offset);
                offset += 4 + Entry(id).Length;
            }
            for (int id = 0; id < count; id++)
            {
                writer.Write(Entry(id).Length);
                writer.Write(Entry(id));
            }
            return stream.ToArray();
        }

        private static byte[] Entry(int id)
        {
            return Entries.TryGetValue(id, out var body) ? body : new byte[0];
        }

        /// <summary>
        /// 256 greys, as 6-bit VGA values.
        /// </summary>
        private static byte[] Palette()
        {
            var palette = new byte[768];
            for (int i = 0; i < 768; i++)
            {
                palette[i] = (byte)(i / 3 / 4);
            }
            return palette;
        }

        /// <summary>
        /// Characters 32 to 255, each a filled box 5 pixels wide with a 1-pixel gap after it; the
        /// space is blank.
        /// </summary>
        private static byte[] Font(int height)
        {
            const int first = 32;
            const int width = 6;
            const int bytesX = 2;
            var body = new List<byte> { first, bytesX, (byte)height, 0 };
            int glyphOffset = (256 - first) * 3;
            for (int ch = first; ch < 256; ch++)
            {
                body.Add((byte)(glyphOffset & 0xFF));
                body.Add((byte)(glyphOffset >> 8));
                body.Add(width);
                glyphOffset += height * bytesX;
            }
            for (int ch = first; ch < 256; ch++)
            {
                for (int row = 0; row < height; row++)
                {
                    bool blank = ch == ' ' || row == height - 1;
                    // Four 2-bit pixels a byte, the first in the low bits: colour 1 for pixels 0
                    // to 4, pixel 5 left clear.
                    body.Add(blank ? (byte)0 : (byte)0x55);
                    body.Add(blank ? (byte)0 : (byte)0x01);
                }
            }
            return body.ToArray();
        }

        /// <summary>
        /// The hot spot, then an 8x8 image with a one-pixel frame.
        /// </summary>
        private static byte[] Cursor()
        {
            var body = new List<byte> { 0, 0, 0, 0 };
            body.AddRange(Image(8, 8, (x, y) => x == 0 || y == 0 || x == 7 || y == 7 ? (byte)255 : (byte)0));
            return body.ToArray();
        }

        /// <summary>
        /// The 4-byte size header and the pixels, row after row.
        /// </summary>
        private static byte[] Image(int width, int height, Func<int, int, byte> pixel)
        {
            var body = new List<byte> { (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8) };
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    body.Add(pixel(x, y));
                }
            }
            return body.ToArray();
        }
    }
}
