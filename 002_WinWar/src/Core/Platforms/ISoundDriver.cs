/*
 * Sets the sound volume and hands out s_SoundChannel objects from CreateChannel.
 */
using WinWar.Core;
using WinWar.Core.Core;
using WinWar.Core.Core.Sound;

namespace WinWar.Core.Platforms
{
    public interface ISoundDriver
    {
        void SetVolume(int volume);

        s_SoundChannel CreateChannel();
    }
}
