using System.IO;
using Android.Content;
using Android.Media;
using WinWar.Core.Platforms;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// Music: the MIDI it is handed goes to a file that a media player plays, at the volume the
    /// game sets (0 to 127).
    /// </summary>
    public class AndroidMusicPlayer : IMusicPlayer
    {
        private readonly string _path;
        private readonly MediaPlayer _player = new MediaPlayer();
        private float _volume = 1;

        public AndroidMusicPlayer(Context context)
        {
            _path = Path.Combine(context.FilesDir.AbsolutePath, "music.mid");
        }

        public void Play(Stream stream)
        {
            using (var file = File.Create(_path))
            {
                stream.CopyTo(file);
            }
            _player.Reset();
            _player.SetDataSource(_path);
            _player.Prepare();
            _player.SetVolume(_volume, _volume);
            _player.Start();
        }

        public void Stop()
        {
            _player.Stop();
        }

        public void SetVolume(int volume)
        {
            _volume = volume / 127f;
            _player.SetVolume(_volume, _volume);
        }
    }
}
