/*
 * A button whose caption is printed 10 pixels from its left edge instead of centered, matching the
 * type 9 layout in w_HighlightButton. Clicks behave as for ControlButton.
 */
using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    internal class ControlOpenFile : ControlButton
    {
        public ControlOpenFile(WarStream stream, int offset, MenuPanel resources) : base(stream, offset, resources)
        {
        }

        public ControlOpenFile(MenuPanel parent) : base(parent)
        {
        }

        internal override void Draw()
        {
            ImageOffset1.field_4.w_DrawImage(this.PosX, this.PosY);
            TextProc.w_PrintString(this.PosX + 10, this.PosY + 3, this.Text.Text);
        }
    }
}
