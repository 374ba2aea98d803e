namespace WinWar.Core
{
    /// <summary>
    /// A mouse cursor: its hot spot in a 4-byte header, and its image.
    /// </summary>
    public class s_Cursor : WarStream
    {
        public WarImage BodyPtr = new WarImage();

        public s_Cursor() : base(4) {}

        public s_Cursor(int size) : base(size) {}

        public short PosX { get { return ReadInt16(0); } set { WriteInt16(0, value); } }

        public short PosY { get { return ReadInt16(2); } set { WriteInt16(2, value); } }
    }
}
