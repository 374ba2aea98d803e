using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WinWar.Utils
{
    /// <summary>
    /// Turns the game's sound resources into WAV and its music resources into standard MIDI. A
    /// sound is a Creative Voice (VOC) file: a 26-byte header, then blocks of a type byte and a
    /// 24-bit length; block 1 holds the sample rate code (rate = 1000000 / (256 - code)), the
    /// packing (0 = 8-bit unsigned PCM) and samples, block 2 more samples, block 0 ends. Music
    /// is extended MIDI (XMI): IFF chunks, of which EVNT holds the events at 120 ticks a second,
    /// delays as runs of bytes below 0x80, and each note-on followed by its length.
    /// </summary>
    public class SoundConverter
    {
        public static Stream GetWav(Stream sound)
        {
            var reader = new BinaryReader(sound);
            reader.ReadBytes(20);
            int headerSize = reader.ReadUInt16();
            sound.Position = headerSize;
            int rate = 11025;
            var samples = new MemoryStream();
            while (sound.Position < sound.Length)
            {
                int type = reader.ReadByte();
                if (type == 0 || sound.Position + 3 > sound.Length)
                {
                    break;
                }
                int length = reader.ReadByte() | reader.ReadByte() << 8 | reader.ReadByte() << 16;
                byte[] block = reader.ReadBytes(length);
                if (type == 1 && block.Length >= 2)
                {
                    rate = 1000000 / (256 - block[0]);
                    samples.Write(block, 2, block.Length - 2);
                }
                else if (type == 2)
                {
                    samples.Write(block, 0, block.Length);
                }
            }
            var wav = new MemoryStream();
            var writer = new BinaryWriter(wav);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write((int)(36 + samples.Length));
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(rate);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write((int)samples.Length);
            samples.WriteTo(wav);
            wav.Position = 0;
            return wav;
        }

        public static byte[] GetMidi(byte[] music)
        {
            int events = w_FindChunk(music, "EVNT", out int end);
            // Absolute time, order of reading, and the MIDI bytes of each event.
            var track = new List<(int Time, int Order, byte[] Bytes)>();
            int time = 0;
            int position = events;
            while (position < end)
            {
                byte status = music[position];
                if (status < 0x80)
                {
                    time += status;
                    position++;
                    continue;
                }
                position++;
                if (status == 0xFF)
                {
                    byte meta = music[position++];
                    int length = w_ReadVariable(music, ref position);
                    if (meta == 0x2F)
                    {
                        break;
                    }
                    track.Add((time, track.Count, new[] { status, meta }.Concat(w_Variable(length)).Concat(music.Skip(position).Take(length)).ToArray()));
                    position += length;
                    continue;
                }
                int kind = status & 0xF0;
                int size = kind == 0xC0 || kind == 0xD0 ? 1 : 2;
                byte[] data = music.Skip(position).Take(size).ToArray();
                position += size;
                track.Add((time, track.Count, new[] { status }.Concat(data).ToArray()));
                if (kind == 0x90)
                {
                    int duration = w_ReadVariable(music, ref position);
                    track.Add((time + duration, track.Count, new byte[] { (byte)(0x80 | (status & 0x0F)), data[0], 0 }));
                }
            }
            var body = new MemoryStream();
            // 500000 microseconds a quarter note at 60 ticks a quarter gives XMI's 120 ticks a
            // second.
            body.Write(new byte[] { 0, 0xFF, 0x51, 3, 0x07, 0xA1, 0x20 });
            int last = 0;
            foreach (var item in track.OrderBy(e => e.Time).ThenBy(e => e.Order))
            {
                body.Write(w_Variable(item.Time - last).ToArray());
                body.Write(item.Bytes);
                last = item.Time;
            }
            body.Write(new byte[] { 0, 0xFF, 0x2F, 0 });
            var midi = new MemoryStream();
            midi.Write(Encoding.ASCII.GetBytes("MThd"));
            midi.Write(new byte[] { 0, 0, 0, 6, 0, 0, 0, 1, 0, 60 });
            midi.Write(Encoding.ASCII.GetBytes("MTrk"));
            midi.Write(BitConverter.GetBytes((int)body.Length).Reverse().ToArray());
            body.WriteTo(midi);
            return midi.ToArray();
        }

        /// <summary>
        /// The start of the data of the first chunk with the id, looking into FORM and CAT
        /// chunks; end is where its data ends.
        /// </summary>
        private static int w_FindChunk(byte[] data, string id, out int end)
        {
            int position = 0;
            while (position + 8 <= data.Length)
            {
                string chunk = Encoding.ASCII.GetString(data, position, 4);
                int length = data[position + 4] << 24 | data[position + 5] << 16 | data[position + 6] << 8 | data[position + 7];
                if (chunk == id)
                {
                    end = position + 8 + length;
                    return position + 8;
                }
                // A FORM or CAT chunk holds a 4-byte type, then its own chunks.
                position += chunk == "FORM" || chunk == "CAT " ? 12 : 8 + length + (length & 1);
            }
            end = 0;
            return 0;
        }

        private static int w_ReadVariable(byte[] data, ref int position)
        {
            int value = 0;
            byte b;
            do
            {
                b = data[position++];
                value = value << 7 | (b & 0x7F);
            }
            while ((b & 0x80) != 0);
            return value;
        }

        private static IEnumerable<byte> w_Variable(int value)
        {
            var bytes = new List<byte> { (byte)(value & 0x7F) };
            while ((value >>= 7) != 0)
            {
                bytes.Insert(0, (byte)(0x80 | (value & 0x7F)));
            }
            return bytes;
        }
    }
}
