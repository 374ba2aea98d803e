using System;
using WinWar.Core.Core.Sound;
using WinWar.Core.Platforms;
using WinWar.Game;

namespace WinWar.Core
{
    /// <summary>
    /// Sound effects: the loaded set of sound resources and the platform driver's channels.
    /// </summary>
    internal class SoundProc
    {
        internal static ISoundDriver Driver;
        internal static bool V_IS_SOUND_INITED;
        internal static s_SoundDriver[] V_SOUND_DRIVERS = new s_SoundDriver[0];
        internal static int V_SOUND_RES_INDEX;
        internal static int V_SOUND_VOLUME;
        internal static int V_TEMP_SOUND_LEVEL;
        internal static s_SoundChannel dword_5A240;

        internal static void Init(ISoundDriver driver)
        {
            Driver = driver;
        }

        internal static bool w_InitSoundCard(string name, int arg1, int arg2, int arg3, int arg4)
        {
            throw new NotImplementedException();
        }

        internal static void w_LoadSoundResources(int[] resources)
        {
            throw new NotImplementedException();
        }

        internal static void w_PlaySound(int index)
        {
            throw new NotImplementedException();
        }

        internal static void w_StopSound()
        {
            throw new NotImplementedException();
        }

        internal static int w_IsSoundPlaying(s_SoundChannel channel)
        {
            throw new NotImplementedException();
        }

        internal static void w_DoObjectSound(e_Phrases phrase, s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal static void w_SetSoundVolumeImpl(int volume)
        {
            throw new NotImplementedException();
        }

        internal static void w_SwitchSound()
        {
            throw new NotImplementedException();
        }
    }
}
