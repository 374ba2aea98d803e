/*
 * s_PacketData3 is a packet body: a length byte, a flags byte and a 16-bit id, then payload from
 * byte 4. s_PacketDataExt prefixes it with a 16-bit CRC and a 16-bit wire length. It places an
 * s_PacketData3 on its own buffer at offset 4, so the body starts at byte 4 and its payload at
 * byte 8.
 */
namespace WinWar.Network.Packets
{
    using System;
    using WinWar.Core;

    internal class s_PacketData3 : WarStream
    {
        private WarArray<byte> _data;

        /// <summary>
        /// Passes offset to the base and also adds it to the payload start, so the payload sits 4
        /// bytes past the body's own start.
        /// </summary>
        public s_PacketData3(WarStream body, int offset) : base(body, offset)
        {
            _data = new WarArray<byte> (this._body, 0x4 + offset);
        }

        public s_PacketData3(): base(132)
        {
            _data = new WarArray<byte>(this._body, 0x4);
        }

        public byte PacketSize { get { return ReadByte(0x0); } set { WriteByte(0x0, value); } }

        public PacketFlagsEnum PacketFlags { get { return (PacketFlagsEnum)ReadByte(0x1); } set { WriteByte(0x1, (byte) value); } }

        public UInt16 PacketId { get { return ReadUInt16(0x2); } set { WriteUInt16(0x2, value); } }

        public WarArray<byte> PacketData { get { return _data; } }
    }

	internal class s_PacketDataExt: WarStream
	{
		private s_PacketData3 _data;

		public s_PacketDataExt() : base(136)
		{
			_data = new s_PacketData3(this, 4);
		}

		public UInt16 CRC
		{
			get { return ReadUInt16(0x0); }
			set
			{
				WriteUInt16(0x0, value);
			}
		}

		public UInt16 PacketSize
		{
			get { return ReadUInt16(0x2); }
			set
			{
				WriteUInt16(0x2, value);
			}
		}

		public s_PacketData3 PacketData
		{
			get { return this._data; }
		}
	}
}
