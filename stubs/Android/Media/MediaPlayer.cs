// Stands in for Android's android.media.MediaPlayer: Android itself doesn't run here, nor does a
// sound device. It keeps what it is given to play, and a WAV sound plays for as long as its
// samples last; anything else plays until it is stopped.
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
        /// What was last started, and the bytes it held then.
        /// </summary>
        public static string LastPlayed { get; private set; }

        public static byte[] LastPlayedData { get; private set; }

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
            LastPlayed = _path;
            LastPlayedData = System.IO.File.ReadAllBytes(_path);
            _duration = WavDuration(LastPlayedData);
            _started = Stopwatch.StartNew();
        }

        public void Stop()
        {
            _started = null;
        }

        public void Reset()
        {
            _started = null;
            _path = null;
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
            Volume = leftVolume;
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
