using Android.Content;
using WinWar.Core.Core.Sound;
using WinWar.Core.Platforms;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// Sound effects through Android's media players, one a channel, at the volume the game sets
    /// (0 to 127).
    /// </summary>
    public class AndroidSoundDriver : ISoundDriver
    {
        private readonly Context _context;
        private int _channels;

        public AndroidSoundDriver(Context context)
        {
            _context = context;
        }

        public float Volume { get; private set; } = 1;

        public void SetVolume(int volume)
        {
            Volume = volume / 127f;
        }

        public s_SoundChannel CreateChannel()
        {
            return new AndroidSoundChannel(this, System.IO.Path.Combine(_context.FilesDir.AbsolutePath, "sound" + _channels++ + ".wav"));
        }
    }
}
