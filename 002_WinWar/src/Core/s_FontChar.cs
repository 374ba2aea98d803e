/*
 * Holds one font glyph: its offset, width and raw bytes.
 */
namespace WinWar.Core
{
    public class s_FontChar
    {
        public ushort Offset;
        public byte Width;
        public byte[] Body;
    }
}
