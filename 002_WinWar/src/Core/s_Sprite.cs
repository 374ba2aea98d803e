namespace WinWar.Core
{
    /// <summary>
    /// One 8-byte entry of a sprite table: the frame's offset in the sprite's box, its width and
    /// height (a byte each), and the offset of its pixels from the start of the table resource.
    /// </summary>
    public class s_Sprite : WarStream
    {
        public s_Sprite(byte[] body, int offset) : base(new WarStream(body), offset) {}

        public byte OffsetX { get { return ReadByte(0); } set { WriteByte(0, value); } }

        public byte OffsetY { get { return ReadByte(1); } set { WriteByte(1, value); } }

        public short SizeX { get { return ReadByte(2); } set { WriteByte(2, (byte)value); } }

        public short SizeY { get { return ReadByte(3); } set { WriteByte(3, (byte)value); } }

        public int BodyOffset { get { return ReadInt32(4); } set { WriteInt32(4, value); } }
    }
}
