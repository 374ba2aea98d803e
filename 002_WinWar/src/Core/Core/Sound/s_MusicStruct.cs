/*
 * Tracks MIDI playback state around one static IMusicPlayer shared by all instances. w_MidiPlay
 * converts the body of V_MUSIC_RES_PTR2 to MIDI bytes and plays them. w_MidiStop calls the player
 * only when the state is not already Stopped.
 */
using System.IO;
using WinWar.Core.Platforms;
using WinWar.Utils;

namespace WinWar.Core.Core.Sound
{
    internal class s_MusicStruct
    {
        /// <summary>
        /// Set by ApplicationBase.Start; it must be assigned before any play, stop or volume call.
        /// </summary>
        internal static IMusicPlayer mp;

        internal WarStream V_MUSIC_RES_PTR2;

        public s_MusicStruct()
        {

        }

        public s_MusicStruct3 field_0 = new s_MusicStruct3();
        public MidiState field_4;
        public int Timb;
        public int Rbrn;
        public int Evnt;

        internal MidiState w_GetMidiState()
        {
            return this.field_4;
        }

        internal void w_MidiStop()
        {
            if (this.field_4 != MidiState.Stopped)
            {
                this.field_4 = MidiState.Stopped;
                mp.Stop();
            }
        }

        internal void w_MidiPlay()
        {
            // A state of 0 blocks playback, so field_4 must be set nonzero before calling;
            // V_MUSIC_RES_PTR2 must also be set.
            if (this.field_4 == 0)
            {
                return;
            }

            var bytes = SoundConverter.GetMidi(V_MUSIC_RES_PTR2.Body);
            mp.Play(new MemoryStream(bytes));
            this.field_4 = MidiState.Playing;
        }

        internal void w_MidiSetVolume(int volume, int ebx)
        {
        }
    }
}
