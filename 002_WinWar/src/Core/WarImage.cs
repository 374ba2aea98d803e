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

        /// <summary>
        /// Draws the image at x, y into the image that ParamsContainer.V_IMAGE_PTR names.
        /// </summary>
        internal void w_DrawImage(int x, int y)
        {
            VideoSystem.VideoProc.w_DrawImageOverImage(x, this, y);
        }

        /// <summary>
        /// Gives dest the same size and a copy of the pixels.
        /// </summary>
        internal void w_CloneImage(WarImage dest)
        {
            dest.SizeX = SizeX;
            dest.SizeY = SizeY;
            dest.BodyPtr = MemoryProc.w_AllocMemoryBuf(SizeX * SizeY);
            SystemProc.ArrayCopy(BodyPtr, dest.BodyPtr, SizeX * SizeY);
        }

        internal void w_FreeImage()
        {
            MemoryProc.w_FreeMemory(BodyPtr);
            BodyPtr = null;
        }
    }
}
