/*
 * A ControlUnknown7 variant whose click also sets ClosesMenu and copies the record's field_8 word
 * into PressedId.
 */
using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    internal class ControlUnknown10 : ControlUnknown7
    {
        public ControlUnknown10(WarStream stream, int offset, MenuPanel resources) : base(stream, offset, resources)
        {
        }

        public ControlUnknown10(MenuPanel parent) : base(parent)
        {
        }

        internal override void w_ProcessMenuButtonClick()
        {
            // Both values are set before the base click runs.
            this.ClosesMenu = true;
            this.PressedId = this.field_8;
            base.w_ProcessMenuButtonClick();
        }
    }
}
