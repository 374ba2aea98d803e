/*
 * Gives typed views over one 132-byte command buffer: a command byte at 0, a 16-bit SyncInfo at 1,
 * and per-command fields from byte 3. Each subclass has a default constructor that allocates its
 * own buffer. Each also has one taking an s_CommandPacket, which adopts that packet's Body as
 * _body so a received command can be read through another layout. Members built on the buffer,
 * such as the Units and Msg arrays, are created after _body is set.
 */
namespace WinWar.Network
{
    using System;
    using WinWar.Core;
    using WinWar.Core.Network.Packets;

    internal class s_CommandPacket : WarStream {
        /// <summary>
        /// An ordinary property, not stored in the byte buffer.
        /// </summary>
        public object NetProc { get; internal set; }
        public byte Command {
            get { return this.ReadByte(0); }
            set { this.WriteByte(0, value); }
        }

        public ushort SyncInfo {
            get { return this.ReadUInt16(1); }
            set { this.WriteUInt16(1, value); }
        }

        /// <summary>
        /// Every subclass inherits this size. The adopting constructors run it first, so they
        /// allocate 132 bytes and then replace them with data.Body.
        /// </summary>
        public s_CommandPacket() : base(132) {
        }
    }

    internal class s_CommandPacket3 : s_CommandPacket
    {
        private WarArray<short> _data;

        public WarArray<short> Units {
            get { return this._data; }
        }

        /// <summary>
        /// UnitsCount sits at byte 3, just before the 16-bit unit entries that start at byte 5.
        /// </summary>
        public ushort UnitsCount
        {
            get { return this.ReadUInt16(3); }
            set { this.WriteUInt16(3, value); }
        }

        public s_CommandPacket3()
        {
            _data = new WarArray<short>(this.Body, 5);
        }

        /// <summary>
        /// _data is created after the buffer swap, so it wraps data's buffer rather than the one
        /// the base constructor allocated.
        /// </summary>
        public s_CommandPacket3(s_CommandPacket data)
        {
            this._body = data.Body;
            _data = new WarArray<short>(this.Body, 5);
        }
    }

    internal class s_CommandPacket4 : s_CommandPacket
    {
        public byte Type
        {
            get { return this.ReadByte(3); }
            set { this.WriteByte(3, value); }
        }

        public s_CommandPacket4()
        {
        }

        public s_CommandPacket4(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket6 : s_CommandPacket
    {
        /// <summary>
        /// Two 16-bit coordinates at bytes 3 and 5; s_CommandPacket9 repeats this layout and adds
        /// two more fields.
        /// </summary>
        public ushort X
        {
            get { return this.ReadUInt16(3); }
            set { this.WriteUInt16(3, value); }
        }

        public ushort Y
        {
            get { return this.ReadUInt16(5); }
            set { this.WriteUInt16(5, value); }
        }

        public s_CommandPacket6()
        {
        }

        public s_CommandPacket6(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    /// <summary>
    /// Four consecutive 16-bit fields: X at 3, Y at 5, UnitId at 7 and Action at 9, ending at byte
    /// 11.
    /// </summary>
    internal class s_CommandPacket9 : s_CommandPacket
    {
        public ushort X
        {
            get { return this.ReadUInt16(3); }
            set { this.WriteUInt16(3, value); }
        }

        public ushort Y
        {
            get { return this.ReadUInt16(5); }
            set { this.WriteUInt16(5, value); }
        }

        public short UnitId
        {
            get { return this.ReadInt16(7); }
            set { this.WriteInt16(7, value); }
        }

        public short Action
        {
            get { return this.ReadInt16(9); }
            set { this.WriteInt16(9, value); }
        }

        public s_CommandPacket9()
        {
        }

        public s_CommandPacket9(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket10 : s_CommandPacket
    {
        public short Obj
        {
            get { return this.ReadInt16(3); }
            set { this.WriteInt16(3, value); }
        }

        public s_CommandPacket10()
        {
        }

        public s_CommandPacket10(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket12 : s_CommandPacket
    {
        public byte Type
        {
            get { return this.ReadByte(3); }
            set { this.WriteByte(3, value); }
        }

        public s_CommandPacket12()
        {
        }

        public s_CommandPacket12(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket14 : s_CommandPacket
    {
        public ushort Hotkey
        {
            get { return this.ReadUInt16(3); }
            set { this.WriteUInt16(3, value); }
        }

        public s_CommandPacket14()
        {
        }

        public s_CommandPacket14(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket16 : s_CommandPacket
    {
        public e_CheatCodes Cheats
        {
            // The cheat value is a 32-bit field at bytes 3 to 6, cast to and from e_CheatCodes.
            get { return (e_CheatCodes) this.ReadUInt32(3); }
            set { this.WriteUInt32(3, (uint)value); }
        }

        public s_CommandPacket16()
        {
        }

        public s_CommandPacket16(s_CommandPacket data)
        {
            this._body = data.Body;
        }
    }

    internal class s_CommandPacket17 : s_CommandPacket
    {
        public s_GameNetInfo2 GameInfo {
            get { return this._data; }
        }

        private s_GameNetInfo2 _data;

        public s_CommandPacket17()
        {
            // Places the game info block on this packet at offset 3, right after the command
            // header.
            _data = new s_GameNetInfo2(this, 3);
        }

        public s_CommandPacket17(s_CommandPacket data)
        {
            this._body = data.Body;
            _data = new s_GameNetInfo2(this, 3);
        }
    }

    internal class s_CommandChat : s_CommandPacket
    {
        public WarArray<byte> Msg {
            get { return this._data; }
        }

        private WarArray<byte> _data;

        public s_CommandChat()
        {
            // Msg wraps the buffer from byte 3 onward, right after the command header.
            this._data = new WarArray<byte>(Body, 3);
        }

        public s_CommandChat(s_CommandPacket data)
        {
            this._body = data.Body;
            this._data = new WarArray<byte>(Body, 3);
        }
    }
}
