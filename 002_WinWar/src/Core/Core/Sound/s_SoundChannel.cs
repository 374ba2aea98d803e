/*
 * Base for a platform sound channel. Setting anonymous_1 converts a resource body into a WAV
 * stream. Setting anonymous_0 to a non-null value plays that stream, and setting it to null stops
 * a playing sound.
 */
using System.IO;
using WinWar.Utils;

namespace WinWar.Core.Core.Sound
{
    public abstract class s_SoundChannel
    {
        private Stream _sound;
        private s_SoundStruct2 _struct;
        private WarStream _stream;

        public abstract bool IsPlaying { get; }
        protected abstract void PlaySound(System.IO.Stream sound);
        protected abstract void Stop();

        internal s_SoundStruct2 anonymous_0
        {
            get
            {
                return _struct;
            }
            set
            {
                _struct = value;
                // Plays only if anonymous_1 was set earlier; assigning it afterwards does not
                // start playback.
                if (value != null && _sound != null)
                {
                    PlaySound(_sound);
                }
                else if(value == null && IsPlaying)
                {
                    Stop();
                }
            }
        }

        internal WarStream anonymous_1
        {
            get
            {
                return _stream;
            }
            set
            {
                _stream = value;
                _sound = SoundConverter.GetWav(new MemoryStream(value.Body));
            }
        }
    }
}
