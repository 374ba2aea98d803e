/*
 * A 6-byte buffer over one FLIC chunk header. FlicFile reads field_0 as the chunk size including
 * these 6 bytes and field_4 as the chunk type.
 */
using WinWar.Core;

namespace WinWar.Flic
{
    internal class s_FlicChunk : WarStream
    {
        public s_FlicChunk() : base(6) { }

        public ushort field_0 { get => this.ReadUInt16(0); set => this.WriteUInt16(0, value); }
        public short field_2 { get => this.ReadInt16(2); set => this.WriteInt16(2, value); }
        public short field_4 { get => this.ReadInt16(4); set => this.WriteInt16(4, value); }
    }
}
