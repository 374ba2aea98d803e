/*
 * Names the fields of a 136-byte WarStream: a 32-bit id at 0, a 16-bit type and a 16-bit length at
 * 4 and 6, and WarData wrapping the rest of the buffer from byte 8.
 */
using System;
using System.ComponentModel.Design;
using WinWar.Core;

namespace WinWar.Network.Packets
{
    class WarcraftPacket : WarStream
    {
        #region " Read/Write "
        public UInt32 WarId
        {
            get { return this.ReadUInt32(0); }
            set { this.WriteUInt32(0, value); }
        }

        public UInt16 WarType
        {
            get { return this.ReadUInt16(4); }
            set { this.WriteUInt16(4, value); }
        }

        public UInt16 WarLength
        {
            get { return this.ReadUInt16(6); }
            set { this.WriteUInt16(6, value); }
        }
        #endregion

        WarArray<Byte> _data;

        public WarArray<Byte> WarData {
            get { return this._data; }
        }


        public WarcraftPacket() : base(136)
        {
            // Runs after base(136) has allocated _body, so WarData starts 8 bytes in, after the
            // three header fields.
            this._data = new WarArray<byte>(this._body, 8);
        }
    }
}
