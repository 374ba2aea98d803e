using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataMaker
{
    /// <summary>
    /// The placeholder sounds and music, in the formats SoundConverter reads: every sound
    /// resource the game loads (474 to 540) a short beep as a Creative Voice file, each a little
    /// higher than the one before; the music of the first card type (resources 17 to 31: the
    /// levels' 2 to 7 and the menu's 16, at offset 17 - 2) four notes as extended MIDI. The
    /// sound setup file CONFIG.WAR picks that card type for both.
    /// </summary>
    internal static partial class Program
    {
        private static void Sounds(string filesFolder)
        {
            for (int id = 474; id <= 540; id++)
            {
                Entries[id] = Voc(400 + (id - 474) * 10, 1100);
            }
            for (int id = 17; id <= 31; id++)
            {
                Entries[id] = Xmi(48 + id);
            }
            // Sound type 0 and music type 0; the other settings of the setup are left at 0.
            File.WriteAllBytes(Path.Combine(filesFolder, "CONFIG.WAR"), new byte[32]);
        }

        /// <summary>
        /// A square wave of the frequency, count 8-bit samples at 11025 a second.
        /// </summary>
        private static byte[] Voc(int frequency, int count)
        {
            var data = new List<byte>(Encoding.ASCII.GetBytes("Creative Voice File\x1A"));
            data.AddRange(new byte[] { 26, 0, 0x0A, 0x01, 0x29, 0x11 });
            int length = count + 2;
            data.AddRange(new byte[] { 1, (byte)length, (byte)(length >> 8), (byte)(length >> 16), (byte)(256 - 1000000 / 11025), 0 });
            int period = 11025 / frequency;
            for (int i = 0; i < count; i++)
            {
                data.Add((byte)(i % period < period / 2 ? 160 : 96));
            }
            data.Add(0);
            return data.ToArray();
        }

        /// <summary>
        /// A melody of four notes from the note up, each half a second (60 ticks of 120 a
        /// second), as an XMI file: the XDIR form, then the XMID form in a CAT with its events.
        /// </summary>
        private static byte[] Xmi(int note)
        {
            var events = new List<byte>();
            foreach (int step in new[] { 0, 4, 7, 12 })
            {
                events.AddRange(new byte[] { 0x90, (byte)(note + step), 100, 60, 60 });
            }
            events.AddRange(new byte[] { 0xFF, 0x2F, 0 });
            byte[] evnt = Chunk("EVNT", events.ToArray());
            byte[] xmid = Chunk("FORM", Concat(Encoding.ASCII.GetBytes("XMID"), evnt));
            byte[] cat = Chunk("CAT ", Concat(Encoding.ASCII.GetBytes("XMID"), xmid));
            byte[] info = Chunk("INFO", new byte[] { 1, 0 });
            byte[] xdir = Chunk("FORM", Concat(Encoding.ASCII.GetBytes("XDIR"), info));
            return Concat(xdir, cat);
        }

        private static byte[] Chunk(string id, byte[] data)
        {
            var length = new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            var padding = new byte[data.Length & 1];
            return Concat(Encoding.ASCII.GetBytes(id), length, data, padding);
        }

        private static byte[] Concat(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }
    }
}
