// Stands in for Android's android.graphics.Canvas: Android itself doesn't run here. It draws
// onto its bitmap, scaling to the nearest pixel.
namespace Android.Graphics
{
    public class Canvas
    {
        private readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
            int width = dst.Right - dst.Left;
            int height = dst.Bottom - dst.Top;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int srcX = src.Left + x * (src.Right - src.Left) / width;
                    int srcY = src.Top + y * (src.Bottom - src.Top) / height;
                    _bitmap.SetPixel(dst.Left + x, dst.Top + y, bitmap.GetPixel(srcX, srcY));
                }
            }
        }
    }
}
