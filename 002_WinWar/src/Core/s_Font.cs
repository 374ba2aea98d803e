namespace WinWar.Core
{
    /// <summary>
    /// A font read by ResourceProviderBase.w_ExtractFont: its header and one entry a character.
    /// </summary>
    public class s_Font
    {
        public byte FirstCharIndex;
        public byte BytesX;
        public byte Height;
        public byte field_3;
        public s_FontChar[] Chars = new s_FontChar[256];
    }
}
