namespace WinWar.Controls
{
    /// <summary>
    /// Says whether a typed character may go into an edit control.
    /// </summary>
    public delegate bool CharValidationDelegate(byte ch);
}
