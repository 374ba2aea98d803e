using System;

namespace WinWar.Core
{
    /// <summary>
    /// A sprite table resource: a 4-byte prefix, then 8 bytes a sprite (s_Sprite).
    /// </summary>
    public class s_SpritesContainer : WarStream
    {
        public s_SpritesContainer(int size) : base(size) {}

        internal void sub_3ABB0(WarImage image, ref int offsetX, int index, ref int offsetY, ref int sizeX, ref int sizeY)
        {
            throw new NotImplementedException();
        }

        internal s_SpritesContainer w_CloneSprites(int eax)
        {
            throw new NotImplementedException();
        }
    }
}
