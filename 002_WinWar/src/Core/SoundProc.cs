using System;
using System.Collections.Generic;
using WinWar.Core.Core.Sound;
using WinWar.Core.Platforms;
using WinWar.Game;

namespace WinWar.Core
{
    /// <summary>
    /// Sound effects: the loaded set of sound resources, played on a channel of the platform's
    /// driver. Nothing plays until the sound card of the config is set up.
    /// </summary>
    internal class SoundProc
    {
        internal static ISoundDriver Driver;
        internal static bool V_IS_SOUND_INITED;
        internal static s_SoundDriver[] V_SOUND_DRIVERS = { new s_SoundDriver() };
        internal static int V_SOUND_RES_INDEX;
        internal static int V_SOUND_VOLUME;
        internal static int V_TEMP_SOUND_LEVEL;
        internal static s_SoundChannel dword_5A240;

        private static List<WarStream> V_SOUNDS = new List<WarStream>();

        internal static void Init(ISoundDriver driver)
        {
            Driver = driver;
        }

        /// <summary>
        /// Sets up the platform's driver as the sound card; true when that fails.
        /// </summary>
        internal static bool w_InitSoundCard(string name, int arg1, int arg2, int arg3, int arg4)
        {
            V_IS_SOUND_INITED = Driver != null;
            if (V_IS_SOUND_INITED)
            {
                dword_5A240 = Driver.CreateChannel();
            }
            return !V_IS_SOUND_INITED;
        }

        /// <summary>
        /// Loads the sounds of the resource list, which ends with 0; null unloads them.
        /// </summary>
        internal static void w_LoadSoundResources(int[] resources)
        {
            V_SOUNDS.Clear();
            if (resources == null || !V_IS_SOUND_INITED)
            {
                return;
            }
            for (int i = 0; resources[i] != 0; i++)
            {
                // The lists mark some ids with the top bit (33283 is 515 | 0x8000); the resource
                // is the id without it.
                V_SOUNDS.Add(ResourceProc.ExtractResource(resources[i] & 0x7FFF));
            }
        }

        /// <summary>
        /// Plays the loaded sound at index on the channel; with the effects' volume at 0 nothing
        /// is played.
        /// </summary>
        internal static void w_PlaySound(int index)
        {
            if (!V_IS_SOUND_INITED || index >= V_SOUNDS.Count || V_SOUND_VOLUME == 0)
            {
                return;
            }
            dword_5A240.anonymous_0 = null;
            dword_5A240.anonymous_1 = V_SOUNDS[index];
            dword_5A240.anonymous_0 = new s_SoundStruct2();
        }

        internal static void w_StopSound()
        {
            if (V_IS_SOUND_INITED)
            {
                dword_5A240.anonymous_0 = null;
            }
        }

        internal static int w_IsSoundPlaying(s_SoundChannel channel)
        {
            return channel != null && channel.IsPlaying ? 1 : 0;
        }

        /// <summary>
        /// Plays the phrase's sound from the loaded set; silent plays nothing.
        /// </summary>
        internal static void w_DoObjectSound(e_Phrases phrase, s_Object obj)
        {
            if (phrase != e_Phrases.e_Phrases_Silent)
            {
                w_PlaySound((int)phrase);
            }
        }

        /// <summary>
        /// Sets the volume of the effects, 0 to 127, on the driver.
        /// </summary>
        internal static void w_SetSoundVolumeImpl(int volume)
        {
            V_SOUND_VOLUME = Math.Clamp(volume, 0, 127);
            if (V_IS_SOUND_INITED)
            {
                Driver.SetVolume(V_SOUND_VOLUME);
            }
        }

        /// <summary>
        /// Turns the effects off, keeping their level, or back on at it, as MusicProc.w_SwitchMusic
        /// does for the music.
        /// </summary>
        internal static void w_SwitchSound()
        {
            if (MainProc.V_PREFERENCES.SoundLevel != 0)
            {
                V_TEMP_SOUND_LEVEL = MainProc.V_PREFERENCES.SoundLevel;
                MainProc.V_PREFERENCES.SoundLevel = 0;
            }
            else
            {
                MainProc.V_PREFERENCES.SoundLevel = V_TEMP_SOUND_LEVEL;
            }
            w_SetSoundVolumeImpl(MainProc.V_PREFERENCES.SoundLevel * 127 / 100);
        }
    }
}
