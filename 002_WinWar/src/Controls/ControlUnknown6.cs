/*
 * A button whose click calls the MenuDelegate stored in its panel slot, with the text controls
 * erased before the call and reprinted after it.
 */
using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    internal class ControlUnknown6 : ControlButton
    {
        public ControlUnknown6(WarStream stream, int offset, MenuPanel resources) : base(stream, offset, resources)
        {
        }

        internal override void w_ProcessMenuButtonClick()
        {
            this.w_Control_ClearText();
            ((MenuDelegate)this.Parent.field_6[this.BtnId]).Invoke(this.Parent);
            this.w_Control_DrawText();
            this.Parent.w_DrawListControl();
        }
    }
}
