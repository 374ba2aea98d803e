using Android.Graphics;
using WinWar.Core;
using WinWar.Core.Platforms;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// The game's 320x200 screen of palette indexes, turned into a bitmap through the colours of
    /// the video palette (6-bit VGA values, scaled to 8 bits).
    /// </summary>
    public class AndroidDisplay : DisplayBase
    {
        private readonly int[] _pixels = new int[320 * 200];

        public AndroidDisplay() : base(320, 200)
        {
        }

        public Bitmap Bitmap { get; } = Bitmap.CreateBitmap(320, 200, Bitmap.Config.Argb8888);

        public override void Redraw()
        {
            for (int i = 0; i < _pixels.Length; i++)
            {
                byte[] color = VideoPalette.Instance.GetColor(_body[i]);
                _pixels[i] = unchecked((int)0xFF000000) | (color[0] * 255 / 63 << 16) | (color[1] * 255 / 63 << 8) | (color[2] * 255 / 63);
            }
            Bitmap.SetPixels(_pixels, 0, Width, 0, 0, Width, Height);
        }
    }
}
