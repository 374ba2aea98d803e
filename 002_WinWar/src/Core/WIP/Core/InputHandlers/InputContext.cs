using WinWar.Core.Core.Events;

namespace WinWar.Core.WIP.Core.InputHandlers
{
    /// <summary>
    /// What the screen area under the cursor sets on a mouse move: the click handlers, the status
    /// text and the cursor.
    /// </summary>
    public class InputContext
    {
        public ListenerDelegate V_LEFT_CLICK_PROC_PTR;
        public ListenerDelegate V_RIGHT_CLICK_PROC_PTR;
        public ListenerDelegate DoubleClick;
        public string MessageText;
        public int MessageMode;
        public MouseTypes MouseType;
    }
}
