namespace WinWar.Game
{
    public class s_PaletteAnimation
    {
        public ushort ColorAnimation;

        public byte TimerMax;

        /// <summary>
        /// for water
        /// </summary>
        public byte TimerCnt;

        /// <summary>
        /// for water
        /// </summary>
        public byte StartColor;

        public byte anonymous_4;

        public byte EndColor;

        /// <summary>
        /// Expected length is 0x10.
        /// </summary>
        public byte[] field_7; // [0x10]

        public byte anonymous_7;
    }
}
