using System;
using System.IO;

namespace WinWar.Utils
{
    /// <summary>
    /// Turns the game's sound resources into WAV and its music resources into standard MIDI.
    /// </summary>
    public class SoundConverter
    {
        public static Stream GetWav(Stream sound)
        {
            throw new NotImplementedException();
        }

        public static byte[] GetMidi(byte[] music)
        {
            throw new NotImplementedException();
        }
    }
}
