using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    /// <summary>
    /// A label showing the panel argument at its BtnId, a string, read again each time it is
    /// drawn, so a click proc that changes it shows.
    /// </summary>
    internal class ControlUnknown11 : ControlLabel
    {
        public ControlUnknown11(WarStream stream, int offset, MenuPanel resources) : base(stream, offset, resources)
        {
        }

        internal override void Draw()
        {
            // The argument must be a string or null; any other type throws InvalidCastException.
            TextProc.w_PrintString(PosX, PosY, (string)Parent.field_6[BtnId]);
        }
    }
}
