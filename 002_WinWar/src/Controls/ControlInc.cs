/*
 * An increment control for an integer slot in Parent.field_6. The valid range is 0 to MaxVal - 1,
 * and it wraps to 0 only when flag bit 0 is set. After each change it lets the panel's click proc
 * react before the text controls are reprinted.
 */
using WinWar.Core;
using WinWar.Core.VideoSystem;

namespace WinWar.Controls
{
    public class ControlInc : ControlBase
    {
        /// <summary>
        /// The number of allowed values. It stays 0 when the parent-only constructor is used.
        /// </summary>
        public int MaxVal;

        public ControlInc(MenuPanel parent) : base(parent)
        {
            this.Type = 2;
        }

        public ControlInc(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
            // This is the same word the base constructor passed to GetText as a text index.
            this.MaxVal = stream.ReadInt16(offset + 18);

            this.Type = 2;
        }

        internal override void w_ProcessMenuButtonClick()
        {
            // Erasing comes first so the old text's width is cleared. The click proc runs before
            // reprinting, so any slot it changes, such as a ControlUnknown11 string, shows at
            // once.
            this.w_Control_ClearText();
            this.w_IncreaseNumValue();
            this.sub_174AC();
            this.w_Control_DrawText();
            VideoProc.w_ProcessScreenImages();

            return;
        }

        internal override void Draw()
        {
            this.ImageOffset1.field_4.w_DrawImage(this.PosX, this.PosY);
        }

        private void w_IncreaseNumValue()
        {
            var maxIndex = this.MaxVal - 1;
            var current = (int)this.Parent.field_6[this.BtnId];
            // With MaxVal 4, values 0 to 2 are incremented. At 3 the value goes to 0 if bit 0 is
            // set and otherwise stays at 3.
            if (maxIndex > current)
            {
                this.Parent.field_6[this.BtnId] = current + 1;
                return;
            }
            else if ((this.Flags & 1) != 0)
            {
                this.Parent.field_6[this.BtnId] = 0;
                return;
            }
            return;
        }

        /// <summary>
        /// The click proc gets the whole field_6 collection, so it can read or rewrite any
        /// control's slot. Nothing is called when it is null.
        /// </summary>
        protected void sub_174AC()
        {
            var menuBack = Parent.MenuBack;
            if (menuBack.ClickProc != null)
                menuBack.ClickProc.Invoke(this.Parent.field_6);
        }
    }
}
