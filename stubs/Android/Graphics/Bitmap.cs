// Stands in for Android's android.graphics.Bitmap: Android itself doesn't run here.
using System;

namespace Android.Graphics
{
    public class Bitmap
    {
        public class Config
        {
            public static readonly Config Argb8888 = new Config();
        }

        private readonly int[] _pixels;

        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            _pixels = new int[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// Nothing checks bounds: an x past the width reads from the next row, where Android throws
        /// for a pixel outside the bitmap.
        /// </summary>
        public int GetPixel(int x, int y)
        {
            return _pixels[y * Width + x];
        }

        public void SetPixel(int x, int y, int color)
        {
            _pixels[y * Width + x] = color;
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                Array.Copy(_pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
            }
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                Array.Copy(pixels, offset + row * stride, _pixels, (y + row) * Width + x, width);
            }
        }
    }
}
