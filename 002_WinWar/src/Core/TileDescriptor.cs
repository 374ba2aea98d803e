/*
 * Splits a tile word into Type (bits 0 to 4) and Data (bits 5 to 15); 0x0123 gives Type 3 and Data
 * 0x120.
 */
namespace WinWar.Core
{
    internal class TileDescriptor
    {
        public int Type;

        public int Data;

        public TileDescriptor(int data)
        {
            Type = data & 0x1F;
            Data = data & 0xFFE0;
        }
    }
}
