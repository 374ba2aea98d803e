/*
 * Plays music from a Stream, stops it, and sets its volume.
 */
using System.IO;

namespace WinWar.Core.Platforms
{
    public interface IMusicPlayer
    {
        void Play(Stream stream);

        void Stop();

        void SetVolume(int volume);
    }
}
