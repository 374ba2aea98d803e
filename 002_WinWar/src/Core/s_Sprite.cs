namespace WinWar.Core
{
    /// <summary>
    /// One 8-byte entry of a sprite table: width and height bytes, two spare bytes and the offset
    /// of the pixels from the start of the table resource.
    /// </summary>
    public class s_Sprite : WarStream
    {
        public s_Sprite(byte[] body, int offset) : base(new WarStream(body), offset) {}

        public short SizeX { get { return ReadByte(0); } set { WriteByte(0, (byte)value); } }

        public short SizeY { get { return ReadByte(1); } set { WriteByte(1, (byte)value); } }

        public int BodyOffset { get { return ReadInt32(4); } set { WriteInt32(4, value); } }
    }
}
