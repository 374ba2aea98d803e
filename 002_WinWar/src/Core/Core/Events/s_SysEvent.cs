namespace WinWar.Core.Core.Events
{
    /// <summary>
    /// One input event. SenderId is the event's bit (1 move, 2 to 32 the mouse buttons, 128 a key,
    /// 0x400 the timer) and field_2 the listener slot that handles it.
    /// </summary>
    public class s_SysEvent
    {
        public int SenderId;
        public int field_2;
        public ushort MouseX;
        public ushort MouseY;
        public byte KeyboardState;
        public byte KeyboardStateEx;
        public byte Char;
        public byte field_B;
        public byte[] Body = new byte[128];

        internal s_SysEvent Clone()
        {
            var copy = (s_SysEvent)MemberwiseClone();
            copy.Body = (byte[])Body.Clone();
            return copy;
        }
    }
}
