namespace WinWar.Game
{
    /// <summary>
    /// Takes a flag and answers yes or no, as the minimap draw procedures do.
    /// </summary>
    internal delegate bool BoolBoolDelegate(bool arg);
}
