/*
 * Declares a class holding one integer, field_38, which SoundDriver.sub_3A2C0 updates.
 */
namespace WinWar.Core.Core.Sound
{
    internal class s_SoundStruct2
    {
        public int field_38;
    }
}
