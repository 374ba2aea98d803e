// Stands in for Android's android.view.View: Android itself doesn't run here. The host lays the
// view out, sends it touches and draws it onto a bitmap of its own.
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public void Layout(int left, int top, int right, int bottom)
        {
            Width = right - left;
            Height = bottom - top;
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public bool DispatchTouchEvent(MotionEvent e)
        {
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Asks for a redraw after the delay; here the host draws the view whenever it shows it.
        /// </summary>
        public void PostInvalidateDelayed(long delayMilliseconds)
        {
        }
    }
}
