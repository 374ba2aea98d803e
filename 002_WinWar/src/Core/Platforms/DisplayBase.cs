/*
 * Base for platform displays: a WarStream of width times height that subclasses show on screen
 * through Redraw.
 */
namespace WinWar.Core.Platforms
{
    using System;

    public abstract class DisplayBase: WarStream
    {
        protected Int32 Width;
        protected Int32 Height;

        public abstract void Redraw();

        public DisplayBase(Int32 width, Int32 height)
            : base(width * height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
