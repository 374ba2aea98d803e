/*
 * Static sound helpers. Only sub_3A2C0 changes state, writing a value into field_38; the others
 * return a new empty struct, null, or do nothing.
 */
using WinWar.Core.Core.Sound;

namespace WinWar.Core.Core
{
    internal class SoundDriver
    {
        internal static void sub_3A170(s_SoundStruct2 sound)
        {
        }

        internal static s_SoundStruct2 sub_3A983(WarStream firstStream, WarStream secondStream, int value)
        {
            return new s_SoundStruct2();
        }

        private static WarStream sub_3A100(WarStream stream)
        {
            return null;
        }

        private static void sub_3A5C0()
        {
        }

        /// <summary>
        /// Returns early for a null sound or an unchanged value.
        /// </summary>
        internal static void sub_3A2C0(s_SoundStruct2 sound, int value)
        {
            if (sound == null)
            {
                return;
            }

            if (sound.field_38 == value)
            {
                return;
            }

            sound.field_38 = value;
        }
    }
}
