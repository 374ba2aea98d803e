using Android.App;
using WinWar.Core.New;
using WinWar.Core.Platforms;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// The game on Android: its display, sound, music and settings come from the activity, and
    /// the activity finishes when the game exits.
    /// </summary>
    public class AndroidApplication : ApplicationBase
    {
        private readonly Activity _activity;
        private readonly AndroidDisplay _display;

        public AndroidApplication(Activity activity, AndroidDisplay display)
        {
            _activity = activity;
            _display = display;
        }

        public override DisplayBase GetDisplay()
        {
            return _display;
        }

        public override ISoundDriver GetSoundDriver()
        {
            return new AndroidSoundDriver(_activity);
        }

        public override IMusicPlayer GetMusicPlayer()
        {
            return new AndroidMusicPlayer(_activity);
        }

        public override INewSettingsProvider GetNewSettingsProvider()
        {
            return new AndroidSettingsProvider(_activity);
        }

        public override void Exit(int arg)
        {
            base.Exit(arg);
            _activity.Finish();
        }
    }
}
