namespace WinWar.Core
{
    /// <summary>
    /// An image resource: a 4-byte header with the width and height, and the pixels in BodyPtr,
    /// one palette index a pixel, row after row.
    /// </summary>
    public class WarImage : WarStream
    {
        public WarStream BodyPtr;

        public WarImage() : base(4) {}

        public WarImage(int size) : base(size) {}

        public WarImage(short sizeX, short sizeY, WarStream body) : base(4)
        {
            SizeX = sizeX;
            SizeY = sizeY;
            BodyPtr = body;
        }

        /// <summary>
        /// An image stored inside another resource, its header at offset and its pixels after it.
        /// </summary>
        public WarImage(WarStream stream, int offset) : base(stream, offset)
        {
            BodyPtr = new WarStream(stream, offset + 4);
        }

        public short SizeX { get { return ReadInt16(0); } set { WriteInt16(0, value); } }

        public short SizeY { get { return ReadInt16(2); } set { WriteInt16(2, value); } }

        internal void w_DrawImage(int x, int y)
        {
            throw new System.NotImplementedException();
        }

        internal void w_CloneImage(WarImage dest)
        {
            throw new System.NotImplementedException();
        }

        internal void w_FreeImage()
        {
            throw new System.NotImplementedException();
        }
    }
}
