/*
 * Declares an empty internal class, s_SoundDriver, with no members.
 */
namespace WinWar.Core.Core.Sound
{
    internal class s_SoundDriver
    {
    }
}
