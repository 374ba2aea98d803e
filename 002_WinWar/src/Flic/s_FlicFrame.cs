/*
 * A 16-byte buffer over one frame header. FlicFile checks Type against 0xF1FA and plays Chunks
 * chunks after it.
 */
using WinWar.Core;

namespace WinWar.Flic
{
    internal class s_FlicFrame : WarStream
    {
        public s_FlicFrame() : base(16) { }

        public int Size { get => ReadInt32(0); set => WriteInt32(0, value); }
        public ushort Type { get => ReadUInt16(4); set => WriteUInt16(4, value); }
        public short Chunks { get => ReadInt16(6); set => WriteInt16(6, value); }
    }
}
