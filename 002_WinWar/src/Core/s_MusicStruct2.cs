/*
 * Pairs an s_MusicStruct reference with one integer, both internal fields.
 */
using WinWar.Core.Core.Sound;

namespace WinWar.Core
{
    internal class s_MusicStruct2
    {
        internal s_MusicStruct field_0;
        internal int field_4;
    }
}
