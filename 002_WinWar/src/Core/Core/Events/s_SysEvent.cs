namespace WinWar.Core.Core.Events
{
    /// <summary>
    /// One input event. SenderId is the event's bit (1 move, 2 to 32 the mouse buttons, 128 a key,
    /// 0x400 the timer) and field_2 the listener slot that handles it. The fields live in Body's
    /// 12 bytes (16-bit sender, slot, mouse x and y, then a byte each), which the network carries.
    /// </summary>
    public class s_SysEvent
    {
        public byte[] Body = new byte[12];

        public int SenderId { get { return w_Read16(0); } set { w_Write16(0, value); } }
        public int field_2 { get { return w_Read16(2); } set { w_Write16(2, value); } }
        public ushort MouseX { get { return (ushort)w_Read16(4); } set { w_Write16(4, value); } }
        public ushort MouseY { get { return (ushort)w_Read16(6); } set { w_Write16(6, value); } }
        public byte KeyboardState { get { return Body[8]; } set { Body[8] = value; } }
        public byte KeyboardStateEx { get { return Body[9]; } set { Body[9] = value; } }
        public byte Char { get { return Body[10]; } set { Body[10] = value; } }
        public byte field_B { get { return Body[11]; } set { Body[11] = value; } }

        internal s_SysEvent Clone()
        {
            var copy = (s_SysEvent)MemberwiseClone();
            copy.Body = (byte[])Body.Clone();
            return copy;
        }

        private int w_Read16(int offset)
        {
            return Body[offset] | Body[offset + 1] << 8;
        }

        private void w_Write16(int offset, int value)
        {
            Body[offset] = (byte)value;
            Body[offset + 1] = (byte)(value >> 8);
        }
    }
}
