// Stands in for Android's android.view.KeyEvent: Android itself doesn't run here.
namespace Android.Views
{
    public enum KeyEventActions
    {
        Down,
        Up
    }

    /// <summary>
    /// Android's key codes; the game reads the scan code instead.
    /// </summary>
    public enum Keycode
    {
        Unknown
    }

    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, int scanCode)
        {
            Action = action;
            ScanCode = scanCode;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode
        {
            get { return Keycode.Unknown; }
        }

        /// <summary>
        /// The key's hardware scan code.
        /// </summary>
        public int ScanCode { get; }
    }
}
