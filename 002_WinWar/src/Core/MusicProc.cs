/*
 * Controls music through one player object, stru_5A24C.field_0, which holds the playback state and
 * the current stream. w_InitMusicCard must set V_IS_MUSIC_INITED first; until then, setting a
 * file, playing and volume changes have no effect. w_LoadMusicResource reads a card-specific
 * resource, passes it to w_Music_SetFile and starts track 0, while volume changes that cross zero
 * start or stop playback.
 */
using WinWar.Core.Core.Sound;

namespace WinWar.Core
{
    internal class MusicProc
    {
        internal static s_MusicStruct2 stru_5A24C = new s_MusicStruct2();
        internal static WarStream V_MUSIC_RES_PTR;
        internal static int V_TEMP_MUSIC_LEVEL;
        /// <summary>
        /// Id of the last loaded music. Because 0 is also its reset value, a request for id 0 after
        /// a reset skips the resource read.
        /// </summary>
        internal static int V_PREV_MUSIC;
        internal static int V_MIDI_VOLUME;
        private static bool V_IS_MUSIC_INITED = false;
        /// <summary>
        /// Indexed by MusicType, 0 to 9. The entry minus 2 is added to the music id, so with
        /// MusicType 1, id 5 becomes resource 35.
        /// </summary>
        internal static int[] V_MUSIC_OFFSET_BY_CARD = new int[] { 17, 32, 17, 17, 32, 2, 17, 32, 2, 2 };
        private static int dword_5A248;
        internal static void w_UnloadMusic()
        {
            sub_26D60();
            w_Music_SetFile(null);
            V_PREV_MUSIC = 0;
        }

        internal static void w_LoadMusicResource(int musicId)
        {
            if (MainProc.V_CONFIG.MusicType != -1)
            {
                // A repeated id reuses V_MUSIC_RES_PTR, but track 0 is still restarted below.
                if(V_PREV_MUSIC != musicId)
                {
                    V_PREV_MUSIC = musicId;
                    int offset = V_MUSIC_OFFSET_BY_CARD[MainProc.V_CONFIG.MusicType];
                    musicId += offset - 2;
                    ResourceProc.w_ReadResourceHeader(musicId, 0);
                    V_MUSIC_RES_PTR = ResourceProc.w_ExtractResource(V_MUSIC_RES_PTR, 0);
                }

                w_Music_SetFile(V_MUSIC_RES_PTR);
                w_PlayMidiTrack(0);
            }
        }

        /// <summary>
        /// Returns true only when w_PlayMidiTrackImpl fails. With V_MIDI_VOLUME at 0, the track is
        /// set up but not played until the volume rises.
        /// </summary>
        private static bool w_PlayMidiTrack(int trackNumber)
        {
            if (!V_IS_MUSIC_INITED || stru_5A24C.field_0.V_MUSIC_RES_PTR2 == null)
            {
                return false;
            }
            if (stru_5A24C.field_0.w_GetMidiState() != MidiState.Stopped)
            {
                stru_5A24C.field_0.w_MidiStop();
            }

            if (!MusicDriver.w_PlayMidiTrackImpl(stru_5A24C.field_0, stru_5A24C.field_0.V_MUSIC_RES_PTR2, trackNumber))
            {
                return true;
            }

            if (V_MIDI_VOLUME != 0)
            {
                stru_5A24C.field_0.w_MidiPlay();
            }

            return false;
        }

        internal static void w_SwitchMusic()
        {
            // Toggles music off and back on. MusicLevel 80 is saved and set to 0, giving volume 0;
            // the next call restores 80 and sets 80*127/100 = 101.
            if (MainProc.V_PREFERENCES.MusicLevel != 0)
            {
                V_TEMP_MUSIC_LEVEL = MainProc.V_PREFERENCES.MusicLevel;
                MainProc.V_PREFERENCES.MusicLevel = 0;
            }
            else
            {
                MainProc.V_PREFERENCES.MusicLevel = V_TEMP_MUSIC_LEVEL;
            }

            if (MainProc.V_PREFERENCES.MusicLevel != 0)
            {
                w_SetMusicVolumeImpl(V_TEMP_MUSIC_LEVEL * 127 / 100);
            }
            else
            {
                w_SetMusicVolumeImpl(0);
            }
        }

        internal static void w_SetMusicVolumeImpl(int newVolume)
        {
            int oldVolume = V_MIDI_VOLUME;
            if (!V_IS_MUSIC_INITED)
            {
                return;
            }

            // Clamps to 0 to 127, so -5 becomes 0 and 200 becomes 127.
            if(newVolume < 0)
            {
                newVolume = 0;
            }

            if(newVolume > 127)
            {
                newVolume = 127;
            }

            V_MIDI_VOLUME = newVolume;

            WinWar.Core.Core.Sound.CommonSoundProc.sub_34E5B(12, newVolume);

            if (stru_5A24C.field_0.V_MUSIC_RES_PTR2 == null)
            {
                return;
            }

            stru_5A24C.field_0.w_MidiSetVolume(newVolume, 0);

            // Rising from 0 restarts track 0 from its start. Falling to 0 stops playback but keeps
            // the stream for a later restart.
            if (oldVolume == 0 && newVolume != 0)
            {
                w_PlayMidiTrack(0);
            }
            else
            {
                if(oldVolume != 0 && newVolume == 0)
                {
                    sub_26D60();
                }
            }
        }

        /// <summary>
        /// Returns true when no driver id or music state is obtained, and false once music is
        /// marked initialised.
        /// </summary>
        internal static bool w_InitMusicCard(string var_18, int var_10, int var_C, int var_14, int arg_0)
        {
            dword_5A248 = MusicDriver.sub_37330();
            if (dword_5A248 == 0)
            {
                return true;
            }

            stru_5A24C.field_0 = MusicDriver.sub_37480(dword_5A248);
            if (stru_5A24C.field_0 == null)
            {
                return true;
            }

            V_IS_MUSIC_INITED = true;
            return false;
        }

        /// <summary>
        /// A null stream makes w_PlayMidiTrack return early. The return value is 0 on every path.
        /// </summary>
        private static int w_Music_SetFile(WarStream music)
        {
            if (V_IS_MUSIC_INITED)
            {
                if (stru_5A24C.field_0.w_GetMidiState() != MidiState.Stopped)
                {
                    stru_5A24C.field_0.w_MidiStop();
                }

                stru_5A24C.field_4 = -1;
                stru_5A24C.field_0.V_MUSIC_RES_PTR2 = music;
            }

            return 0;
        }

        private static void sub_26D60()
        {
            if (!V_IS_MUSIC_INITED)
            {
                return;
            }

            if (stru_5A24C.field_0.V_MUSIC_RES_PTR2 != null)
            {
                stru_5A24C.field_0.w_MidiStop();
            }
        }
        static byte[] byte_62B48 = new byte[512];
    }
}
