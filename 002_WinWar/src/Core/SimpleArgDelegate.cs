namespace WinWar.Core
{
    /// <summary>
    /// A restore callback that gets the exit code.
    /// </summary>
    internal delegate void SimpleArgDelegate(int exitCode);
}
