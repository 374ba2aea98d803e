/*
 * Provides the driver calls MusicProc uses. sub_37330 returns driver id 1, sub_37480 returns a new
 * s_MusicStruct, and w_PlayMidiTrackImpl makes two sub_38AFA calls, decrements field_0.field_14
 * and reports success.
 */
using System;
using System.Linq;
using System.Text;
using WinWar.Core.Core.Sound;

namespace WinWar.Core
{
    internal class MusicDriver
    {
        internal static bool w_PlayMidiTrackImpl(s_MusicStruct music, WarStream file, int trackNumber)
        {
            sub_38AFA(music.field_0, 0x502, null, null);
            sub_38AFA(music.field_0, 0x503, null, null);
            
            music.field_0.field_14--;
            return true;
        }

        internal static s_MusicStruct sub_37480(int esi)
        {
            return new s_MusicStruct();
        }

        internal static int sub_37330()
        {
            return 1;
        }

        /// <summary>
        /// Reverses the four bytes of a value, so 0x11223344 becomes 0x44332211.
        /// </summary>
        private static uint Reverse(uint number)
        {
            byte[] arr = BitConverter.GetBytes(number);
            Array.Reverse(arr);
            return BitConverter.ToUInt32(arr, 0);
        }
        private static WarStream w_Music_FindSample(WarStream musicFile, int sampleNo)
        {
            return null;
        }

        
        private static void sub_37400()
        {
        }

        private static void sub_351B8()
        {
        }

        private static void sub_38AFA(s_MusicStruct3 arg_0, int var_1E, object arg_8, object arg_C)
        {
        }
    }
}
