namespace WinWar.Core.WIP.Core.InputHandlers
{
    /// <summary>
    /// The whole screen, for whatever the other areas miss: the context keeps its defaults.
    /// </summary>
    public class EmptyInput : BaseInput
    {
        protected override s_ImageRectangle GetBorders()
        {
            return WinWar.Core.Core.GraphicStats.V_FULL_SCREEN_RECT;
        }

        public override void MouseMove(InputContext context)
        {
        }
    }
}
