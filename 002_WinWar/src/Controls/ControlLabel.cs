/*
 * A static text control (Type 8) that prints its record text at its position with no image and
 * ignores clicks. As a Type 8 control it is erased and reprinted by the shared text helpers.
 */
using WinWar.Core;

namespace WinWar.Controls
{
    public class ControlLabel : ControlBase
    {
        public ControlLabel(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
            Type = 8;
        }

        public ControlLabel(MenuPanel parent)
            : base(parent)
        {
            Type = 8;
        }

        internal override void w_ProcessMenuButtonClick()
        {
            return;
        }

        internal override void Draw()
        {
            TextProc.w_PrintString(PosX, PosY, Text.Text);
        }
    }
}
