// Stands in for Android's android.view.MotionEvent: Android itself doesn't run here.
namespace Android.Views
{
    public enum MotionEventActions
    {
        Down,
        Up,
        Move
    }

    /// <summary>
    /// It carries one pointer and no event time, unlike Android's MotionEvent.
    /// </summary>
    public class MotionEvent
    {
        private readonly float _x;
        private readonly float _y;

        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            _x = x;
            _y = y;
        }

        public MotionEventActions Action { get; }

        public float GetX()
        {
            return _x;
        }

        public float GetY()
        {
            return _y;
        }
    }
}
