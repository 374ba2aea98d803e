// Stands in for Android's android.view.ViewConfiguration: Android itself doesn't run here.
namespace Android.Views
{
    /// <summary>
    /// The touch timeouts, in milliseconds, at Android's defaults.
    /// </summary>
    public class ViewConfiguration
    {
        public static int LongPressTimeout
        {
            get { return 400; }
        }

        public static int DoubleTapTimeout
        {
            get { return 300; }
        }
    }
}
