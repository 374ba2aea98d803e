/*
 * Each frame turns the display's palette screen into its bitmap and stretches it over the whole
 * view; each touch is scaled down to screen coordinates and passed, by its action, to the touch
 * interface.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// Shows the game's screen scaled to the view, redrawn every frame, and hands touches to the
    /// touch interface in the game's 320x200 coordinates.
    /// </summary>
    public class GameView : View
    {
        private readonly AndroidDisplay _display;
        private readonly TouchInterface _touch = new TouchInterface();

        public GameView(Context context, AndroidDisplay display) : base(context)
        {
            _display = display;
        }

        protected override void OnDraw(Canvas canvas)
        {
            _display.Redraw();
            canvas.DrawBitmap(_display.Bitmap, new Rect(0, 0, 320, 200), new Rect(0, 0, Width, Height), null);
            // Asks for the next OnDraw in 33 ms, so the view keeps redrawing itself about 30 times
            // a second.
            PostInvalidateDelayed(33);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Example: on a 1280-pixel-wide view, a touch at x 640 gives 640 * 320 / 1280 = 160.
            int x = (int)(e.GetX() * 320 / Width);
            int y = (int)(e.GetY() * 200 / Height);
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    return _touch.ActionDown(x, y);
                case MotionEventActions.Move:
                    return _touch.ActionMove(x, y);
                case MotionEventActions.Up:
                    return _touch.ActionUp(x, y);
            }
            // Any other action, such as Cancel, is reported as not handled.
            return false;
        }
    }
}
