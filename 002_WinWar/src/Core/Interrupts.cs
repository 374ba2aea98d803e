namespace WinWar.Core
{
    /// <summary>
    /// DOS interrupt numbers passed to SystemProc.int386_.
    /// </summary>
    public enum Interrupts
    {
        Mouse
    }
}
