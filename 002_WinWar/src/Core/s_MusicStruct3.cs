/*
 * Holds six internal integer fields, which stay zero until assigned; no methods act on them.
 */
namespace WinWar.Core
{
    internal class s_MusicStruct3
    {
        internal int field_0;
        internal int field_4;
        internal int field_8;
        internal int field_C;
        internal int field_10;
        internal int field_14;
    }
}
