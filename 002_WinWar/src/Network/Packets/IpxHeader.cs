/*
 * Lays out a 30-byte IPX header over a WarStream buffer: checksum, length, transport control,
 * packet type, then destination and source network, node and socket. The private helpers reverse
 * the bytes BitConverter produces. On a little-endian machine this stores the multi-byte fields
 * most significant byte first, as IPX requires. Single bytes go through ReadByte and WriteByte
 * unchanged.
 */
namespace WinWar.Network.Packets
{
    using System;
    using WinWar.Core;

    internal class IpxHeader : WarStream
    {
        private WarArray<byte> _dest;
        private WarArray<byte> _src;

        public IpxHeader():base(30)
        {
            // The six-byte node fields have no scalar accessors; they are WarArray wrappers on
            // _body starting at offsets 10 and 22.
            _dest = new WarArray<byte>(_body, 0xA);
            _src = new WarArray<byte>(_body, 0x16); // 22
        }

        private short _ReadInt16(int address)
        {
            // Copies the two bytes out before reversing them, so _body itself is never reordered;
            // the other readers follow the same pattern.
            Byte[] result = new Byte[sizeof(Int16)];
            Array.Copy(_body, address, result, 0, result.Length);
            Array.Reverse(result);
            return BitConverter.ToInt16(result, 0);
        }

        private void _WriteInt16(int address, Int16 val)
        {
            Byte[] result = BitConverter.GetBytes(val);
            Array.Reverse(result);
            Array.Copy(result, 0, _body, address, result.Length);
        }

        private UInt16 _ReadUInt16(int address)
        {
            Byte[] result = new Byte[sizeof(UInt16)];
            Array.Copy(_body, address, result, 0, result.Length);
            Array.Reverse(result);
            return BitConverter.ToUInt16(result, 0);
        }

        private void _WriteUInt16(int address, UInt16 val)
        {
            Byte[] result = BitConverter.GetBytes(val);
            Array.Reverse(result);
            Array.Copy(result, 0, _body, address, result.Length);
        }

        private Int32 _ReadInt32(int address)
        {
            Byte[] result = new Byte[sizeof(Int32)];
            Array.Copy(_body, address, result, 0, result.Length);
            Array.Reverse(result);
            return BitConverter.ToInt32(result, 0);
        }

        private void _WriteInt32(int address, Int32 val)
        {
            Byte[] result = BitConverter.GetBytes(val);
            Array.Reverse(result);
            Array.Copy(result, 0, _body, address, result.Length);
        }

        /// <summary>
        /// Offsets follow the IPX field order: 0 checksum, 2 length, 4 control, 5 type, 6
        /// destination network, 10 node, 16 socket, 18 source network, 22 node and 28 socket,
        /// ending at 30.
        /// </summary>
        public Int16 CheckSum { get { return _ReadInt16(0x0); } set { _WriteInt16(0x0, value); } }
        public UInt16 PacketSize { get { return _ReadUInt16(0x2); } set { _WriteUInt16(0x2, value); } }
        public Byte Control { get { return ReadByte(0x4); } set { WriteByte(0x4, value); } }
        public Byte Type { get { return ReadByte(0x5); } set { WriteByte(0x5, value); } }
        public Int32 DestNetwork { get { return _ReadInt32(0x6); } set { _WriteInt32(0x6, value); } }
        public WarArray<byte> DestNode { get { return _dest; } }
        public UInt16 DestSocket { get { return _ReadUInt16(0x10); } set { _WriteUInt16(0x10, value); } }
        public Int32 SrcNetwork { get { return _ReadInt32(0x12); } set { _WriteInt32(0x12, value); } }
        public WarArray<byte> SrcNode { get { return _src; } }
        public UInt16 SrcSocket { get { return _ReadUInt16(0x1C); } set { _WriteUInt16(0x1C, value); } }
    }
}
