/*
 * Names the fields of a 12-byte game info block. Speed and time are 32-bit values at offsets 0 and
 * 4, followed by single bytes for the server flag, CD presence, version and field_B at offsets 8
 * to 11.
 */
namespace WinWar.Network.Packets
{
    using WinWar.Core;

    internal class s_GameNetInfo : WarStream
    {
        public s_GameNetInfo() : base(12)
        {
        }

        public s_GameNetInfo(int size) : base(size)
        {
        }

        public int GameSpeed { get { return ReadInt32(0x0); } set { WriteInt32(0x0, value); } }
        public uint Time { get { return ReadUInt32(0x4); } set { WriteUInt32(0x4, value); } }
        /// <summary>
        /// Any nonzero byte reads as true; a write stores exactly 1 or 0.
        /// </summary>
        public bool IsServer { get { return ReadByte(0x8) != 0; } set { WriteByte(0x8, value ? (byte)1 : (byte)0); } }
        public byte CdPresent { get { return ReadByte(0x9); } set { WriteByte(0x9, value); } }
        public byte WarVersion { get { return ReadByte(0xA); } set { WriteByte(0xA, value); } }
        public byte field_B { get { return ReadByte(0xB); } set { WriteByte(0xB, value); } }
    }
}
