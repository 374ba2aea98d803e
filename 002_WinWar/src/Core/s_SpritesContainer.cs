namespace WinWar.Core
{
    /// <summary>
    /// A sprite table resource: the sprite count (16 bits), the width and height of the box every
    /// sprite is drawn in (a byte each), then an 8-byte s_Sprite an entry and the pixels.
    /// </summary>
    public class s_SpritesContainer : WarStream
    {
        public s_SpritesContainer(int size) : base(size) {}

        /// <summary>
        /// Points image at sprite index and gives its offset in the box and the box size.
        /// </summary>
        internal void sub_3ABB0(WarImage image, ref int offsetX, int index, ref int offsetY, ref int boxSizeX, ref int boxSizeY)
        {
            ResourceProc.w_FillImageWithSprite(this, image, index);
            s_Sprite sprite = new s_Sprite(_body, index * 8 + 4);
            offsetX = sprite.OffsetX;
            offsetY = sprite.OffsetY;
            boxSizeX = ReadByte(2);
            boxSizeY = ReadByte(3);
        }

        /// <summary>
        /// A separate copy of the first size bytes of the table.
        /// </summary>
        internal s_SpritesContainer w_CloneSprites(int size)
        {
            var copy = new s_SpritesContainer(size);
            SystemProc.ArrayCopy(this, copy, size);
            return copy;
        }
    }
}
