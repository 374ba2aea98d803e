namespace WinWar.Game
{
    /// <summary>
    /// Sound effect numbers played through SoundProc.w_DoObjectSound.
    /// </summary>
    public enum e_Phrases
    {
        e_Phrases_Silent,

        e_Phrases_Hello,

        e_Phrases_MagicStars,

        e_Phrases_BlackSmith,

        e_Phrases_Church,

        e_Phrases_Stables
    }
}
