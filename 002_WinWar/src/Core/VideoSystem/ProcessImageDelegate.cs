namespace WinWar.Core.VideoSystem
{
    /// <summary>
    /// Draws a video layer's image into rect at x, y.
    /// </summary>
    public delegate void ProcessImageDelegate(int x, WarImage image, s_ImageRectangle rect, int y);
}
