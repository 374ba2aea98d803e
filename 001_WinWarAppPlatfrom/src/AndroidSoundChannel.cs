/*
 * Plays each sound by copying it into this channel's own file, then handing that file to a media
 * player at the driver's current volume.
 */
using System.IO;
using Android.Media;
using WinWar.Core.Core.Sound;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// A sound channel: the WAV it is handed goes to a file that a media player plays.
    /// </summary>
    public class AndroidSoundChannel : s_SoundChannel
    {
        private readonly AndroidSoundDriver _driver;
        private readonly string _path;
        private readonly MediaPlayer _player = new MediaPlayer();

        public AndroidSoundChannel(AndroidSoundDriver driver, string path)
        {
            _driver = driver;
            _path = path;
        }

        public override bool IsPlaying
        {
            get { return _player.IsPlaying; }
        }

        protected override void PlaySound(Stream sound)
        {
            using (var file = File.Create(_path))
            {
                // Rewinding first means the whole sound is copied even if the stream was left at
                // its end.
                sound.Position = 0;
                sound.CopyTo(file);
            }
            // Reset puts the player back to idle, so a new data source can be set after an earlier
            // sound.
            _player.Reset();
            _player.SetDataSource(_path);
            _player.Prepare();
            // The volume is read at play time, so a driver volume change affects only sounds
            // started after it.
            _player.SetVolume(_driver.Volume, _driver.Volume);
            _player.Start();
        }

        protected override void Stop()
        {
            _player.Stop();
        }
    }
}
