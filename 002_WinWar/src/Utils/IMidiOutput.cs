using System;

namespace WinWar.Utils {
    public interface IMidiOutput : IDisposable {
        /// <summary>
        /// Passes the length bytes of mevent, starting at offset, to the MIDI output.
        /// </summary>
        void Send(byte[] mevent, int offset, int length);
        void SetVolume(int volume);
    }
}
