// Stands in for Android's android.media.MediaPlayer: Android itself doesn't run here, nor does a
// sound device. It keeps what it is given to play (the last WAV and the last MIDI apart, with
// their volumes), and a WAV sound plays for as long as its samples last; anything else plays
// until it is stopped.
using System;
using System.Diagnostics;

namespace Android.Media
{
    public class MediaPlayer
    {
        private string _path;
        private Stopwatch _started;
        private TimeSpan _duration;

        public float Volume { get; private set; } = 1;

        /// <summary>
        /// The last WAV and the last MIDI started, with their volumes.
        /// </summary>
        public static byte[] LastSound { get; private set; }
        public static int SoundsStarted { get; private set; }
        public static float LastSoundVolume { get; private set; }
        public static byte[] LastMusic { get; private set; }
        public static float LastMusicVolume { get; private set; }
        public static bool IsMusicPlaying { get; private set; }
        private static MediaPlayer _musicPlayer;

        public bool IsPlaying
        {
            get { return _started != null && _started.Elapsed < _duration; }
        }

        public void SetDataSource(string path)
        {
            _path = path;
        }

        public void Prepare()
        {
        }

        public void Start()
        {
            byte[] data = System.IO.File.ReadAllBytes(_path);
            _duration = WavDuration(data);
            _started = Stopwatch.StartNew();
            if (_duration == TimeSpan.MaxValue)
            {
                LastMusic = data;
                LastMusicVolume = Volume;
                IsMusicPlaying = true;
                _musicPlayer = this;
            }
            else
            {
                LastSound = data;
                LastSoundVolume = Volume;
                SoundsStarted++;
            }
        }

        public void Stop()
        {
            _started = null;
            if (_musicPlayer == this)
            {
                IsMusicPlaying = false;
            }
        }

        public void Reset()
        {
            _started = null;
            _path = null;
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
            Volume = leftVolume;
            if (_musicPlayer == this)
            {
                LastMusicVolume = leftVolume;
            }
        }

        /// <summary>
        /// The data chunk's size over the format's bytes a second; no end for what is not WAV.
        /// </summary>
        private static TimeSpan WavDuration(byte[] data)
        {
            if (data.Length < 44 || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
            {
                return TimeSpan.MaxValue;
            }
            int byteRate = BitConverter.ToInt32(data, 28);
            int dataSize = BitConverter.ToInt32(data, 40);
            return TimeSpan.FromSeconds((double)dataSize / byteRate);
        }
    }
}
