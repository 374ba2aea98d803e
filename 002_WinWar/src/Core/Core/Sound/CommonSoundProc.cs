/*
 * Sets sound and music levels from the config and preferences, pushes them to the drivers, then
 * starts the sound and music cards. A device type of -1 means that device is off, and its level is
 * forced to 0. Preference levels are on a 0–100 scale and are converted to 0–127 for the drivers.
 */
using System;
using WinWar.Utils;

namespace WinWar.Core.Core.Sound
{
    internal class CommonSoundProc
    {
        /// <summary>
        /// Last value set on each channel, 16 slots, so a channel number must be below 16.
        /// </summary>
        private static Int32[] V_SND_DRIVER_DATA = new Int32[0x10];

        internal static void sub_26E3C(int value)
        {
        }

        internal static void w_InitSound()
        {
            if (MainProc.V_CONFIG.SoundType != -1)
            {
                SoundProc.V_TEMP_SOUND_LEVEL = 78;
                if (MainProc.V_PREFERENCES.SoundLevel == -1)
                {
                    MainProc.V_PREFERENCES.SoundLevel = 78;
                }
            }
            else
            {
                SoundProc.V_TEMP_SOUND_LEVEL = 0;
                MainProc.V_PREFERENCES.SoundLevel = 0;
            }

            if (MainProc.V_CONFIG.MusicType != -1)
            {
                // A MusicLevel of 0 still recomputes the default, but only -1 is overwritten, so a
                // saved 0 stays muted.
                if (MainProc.V_PREFERENCES.MusicLevel == -1 || MainProc.V_PREFERENCES.MusicLevel == 0)
                {
                    if (MainProc.V_CONFIG.MusicType == 9)
                    {
                        MusicProc.V_TEMP_MUSIC_LEVEL = 25;
                    }
                    else
                    {
                        // Defaults are rescaled to 0–100: 100*100/127 = 78 and 127*100/127 = 100.
                        // Card type 9 takes 25 directly.
                        if (MusicProc.V_MUSIC_OFFSET_BY_CARD[MainProc.V_CONFIG.MusicType] == 2)
                        {
                            MusicProc.V_TEMP_MUSIC_LEVEL = 100;
                        }
                        else
                        {
                            MusicProc.V_TEMP_MUSIC_LEVEL = 127;
                        }
                        MusicProc.V_TEMP_MUSIC_LEVEL = MusicProc.V_TEMP_MUSIC_LEVEL * 100 / 127;
                    }

                    if (MainProc.V_PREFERENCES.MusicLevel == -1)
                    {
                        MainProc.V_PREFERENCES.MusicLevel = MusicProc.V_TEMP_MUSIC_LEVEL;
                    }
                }
            }
            else
            {
                MusicProc.V_TEMP_MUSIC_LEVEL = 0;
                MainProc.V_PREFERENCES.MusicLevel = 0;
            }

            // Integer scaling to 0–127: a level of 78 gives 78*127/100 = 99.
            w_InitGameSound(MainProc.V_PREFERENCES.SoundLevel * 127 / 100, MainProc.V_PREFERENCES.MusicLevel * 127 / 100);
            SoundProc.V_SOUND_RES_INDEX = 0;
            MusicProc.V_PREV_MUSIC = 0;

            if (MainProc.V_CONFIG.SoundType != -1)
            {
                // An out-of-range driver index only prints a console message; initialization still
                // continues.
                if (MainProc.V_CONFIG.SoundType >= SoundProc.V_SOUND_DRIVERS.Length)
                {
                    ErrorProc.w_PrintConsole("SND:1");
                }

                SoundProc.w_InitSoundCard(String.Empty, MainProc.V_CONFIG.anonymous_1, MainProc.V_CONFIG.anonymous_2, MainProc.V_CONFIG.anonymous_3, MainProc.V_CONFIG.anonymous_4);
            }

            if (MainProc.V_CONFIG.MusicType != -1)
            {
                if (MainProc.V_CONFIG.MusicType >= 10)
                {
                    ErrorProc.w_PrintConsole("SND:1");
                }
                // The 30000-byte music buffer is allocated before the card is initialized.
                MusicProc.V_MUSIC_RES_PTR = MemoryProc.w_AllocMemoryBuf(30000);
                MusicProc.w_InitMusicCard(String.Empty, MainProc.V_CONFIG.anonymous_6, MainProc.V_CONFIG.anonymous_7, MainProc.V_CONFIG.anonymous_8, MainProc.V_CONFIG.anonymous_9);
            }
        }

        private static void w_InitGameSound(int soundVolume, int musicVolume)
        {
            sub_34E5B(5, soundVolume);
            sub_34E5B(12, musicVolume);
            MusicProc.V_MIDI_VOLUME = musicVolume;
            SoundProc.V_SOUND_VOLUME = soundVolume;
        }

        /// <summary>
        /// Channel 5 goes to the sound driver and channel 12 to the music player; other channels
        /// are only recorded. Returns the value previously stored for the channel.
        /// </summary>
        internal static int sub_34E5B(int channel, int value)
        {
            switch (channel)
            {
                case 5:
                    SoundProc.Driver.SetVolume(value);
                    break;
                case 12:
                    s_MusicStruct.mp.SetVolume(value);
                    break;
            }

            var temp = V_SND_DRIVER_DATA[channel];
            V_SND_DRIVER_DATA[channel] = value;

            return temp;
        }
    }
}
