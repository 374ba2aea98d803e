namespace WinWar.Core.WIP.Core.InputHandlers
{
    /// <summary>
    /// A screen area of the battle screen that takes the mouse when the cursor is inside it.
    /// </summary>
    public abstract class BaseInput
    {
        protected abstract s_ImageRectangle GetBorders();

        public abstract void MouseMove(InputContext context);

        public virtual bool IsInside()
        {
            s_ImageRectangle rect = GetBorders();
            return MouseProc.V_MOUSE_SCREEN_X >= rect.Left && MouseProc.V_MOUSE_SCREEN_X <= rect.Right
                && MouseProc.V_MOUSE_SCREEN_Y >= rect.Top && MouseProc.V_MOUSE_SCREEN_Y <= rect.Bottom;
        }
    }
}
