using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    internal class ControlUnknown11 : ControlLabel
    {
        public ControlUnknown11(WarStream stream, int offset, MenuPanel resources) : base(stream, offset, resources)
        {
        }
    }
}
