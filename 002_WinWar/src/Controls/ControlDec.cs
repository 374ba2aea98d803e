/*
 * A decrement control that reuses ControlInc's MaxVal, drawing and click-proc call. It steps the
 * panel value at BtnId down, wrapping only when flag bit 0 is set.
 */
using WinWar.Core;
using WinWar.Core.VideoSystem;

namespace WinWar.Controls
{
    public class ControlDec : ControlInc
    {
        public ControlDec(MenuPanel parent) : base(parent)
        {
            Type = 1;
        }

        public ControlDec(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
            Type = 1;
        }

        /// <summary>
        /// The steps run in order: erase the old strings, change the value, notify the panel's
        /// click proc, reprint, then push screen images.
        /// </summary>
        internal override void w_ProcessMenuButtonClick()
        {
            this.w_Control_ClearText();
            this.w_DecreaseNumValue();
            this.sub_174AC();
            this.w_Control_DrawText();
            VideoProc.w_ProcessScreenImages();
            
            return;
        }

        private void w_DecreaseNumValue()
        {
            // The name btnId holds the current slot value, not an id. A value of 0 or below is
            // treated as the minimum.
            int btnId = (int)this.Parent.field_6[this.BtnId];
            if (btnId > 0)
            {
                this.Parent.field_6[this.BtnId] = btnId - 1;
            }
            else if ((this.Flags & 1) != 0)
            {
                // With wrapping and MaxVal 4, a value of 0 becomes 3. Without wrapping it stays at
                // 0.
                this.Parent.field_6[this.BtnId] = this.MaxVal - 1;
            }
        }
    }
}
