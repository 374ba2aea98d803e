using Android.App;
using Android.OS;
using Android.Views;
using WinWar.Core;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// The activity Android starts: it puts up the game's view over the app's files folder and
    /// starts the game; keys go to the game's keyboard as scan codes.
    /// </summary>
    [Activity(Label = "WinWar", MainLauncher = true)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ParamsContainer.V_CUR_DIRECTORY = FilesDir.AbsolutePath;
            var display = new AndroidDisplay();
            SetContentView(new GameView(this, display));
            new AndroidApplication(this, display).Start();
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            KeyboardProc.w_KeyboardSubroutine(e.ScanCode);
            return true;
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            KeyboardProc.w_KeyboardSubroutine(e.ScanCode | 0x80);
            return true;
        }
    }
}
