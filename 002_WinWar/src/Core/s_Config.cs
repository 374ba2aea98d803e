namespace WinWar.Core
{
    /// <summary>
    /// The sound and music card setup read from the config file. Total size: 32 bytes; a value of
    /// -1 (all bytes 255) means not set.
    /// </summary>
    public class s_Config : WarStream
    {
        public s_Config() : base(32) {}

        public short SoundType { get { return ReadInt16(0); } set { WriteInt16(0, value); } }
        public short anonymous_1 { get { return ReadInt16(2); } set { WriteInt16(2, value); } }
        public short anonymous_2 { get { return ReadInt16(4); } set { WriteInt16(4, value); } }
        public short anonymous_3 { get { return ReadInt16(6); } set { WriteInt16(6, value); } }
        public short anonymous_4 { get { return ReadInt16(8); } set { WriteInt16(8, value); } }
        public short MusicType { get { return ReadInt16(10); } set { WriteInt16(10, value); } }
        public short anonymous_6 { get { return ReadInt16(12); } set { WriteInt16(12, value); } }
        public short anonymous_7 { get { return ReadInt16(14); } set { WriteInt16(14, value); } }
        public short anonymous_8 { get { return ReadInt16(16); } set { WriteInt16(16, value); } }
        public short anonymous_9 { get { return ReadInt16(18); } set { WriteInt16(18, value); } }
    }
}
