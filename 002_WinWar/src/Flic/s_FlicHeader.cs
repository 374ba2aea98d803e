/*
 * Reads the fixed file header from the current stream position. The fields and the two skipped
 * blocks add up to exactly 128 bytes.
 */
using System.IO;

namespace WinWar.Flic
{
    internal class s_FlicHeader
    {
        /// <summary>
        /// The reads are sequential, so the stream must be at the start of the file. Afterwards it
        /// sits just past the header, where chunk and frame reading can begin.
        /// </summary>
        public s_FlicHeader(BinaryReader file)
        {
            this.Size = file.ReadInt32();
            this.Type = file.ReadUInt16();
            this.Frames = file.ReadUInt16();
            this.Width = file.ReadUInt16();
            this.Height = file.ReadUInt16();
            this.Depth = file.ReadUInt16();
            this.Flags = file.ReadUInt16();
            this.Speed = file.ReadInt32();
            this.Reserved = file.ReadUInt16();

            // Bytes 22 to 79 are skipped, so the two frame offsets are read at byte 80 and byte
            // 84.
            file.BaseStream.Position += 58;

            this.Oframe1 = file.ReadInt32();
            this.Oframe2 = file.ReadInt32();

            // The final 40 bytes bring the consumed total to 128, the minimum length
            // w_FlicFile_Open requires.
            file.BaseStream.Position += 40;
        }

        public int Size;
        public ushort Type;
        public ushort Frames;
        public ushort Width;
        public ushort Height;
        public ushort Depth;
        public ushort Flags;
        public int Speed;
        public ushort Reserved;

        public int Oframe1;
        public int Oframe2;
    };
}
