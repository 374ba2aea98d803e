namespace WinWar.Core.Core.Sound
{
    /// <summary>
    /// The state of the music; 0, neither, is a music struct with nothing set up to play
    /// (s_MusicStruct.w_MidiPlay returns at once on it).
    /// </summary>
    public enum MidiState
    {
        Stopped = 1,

        Playing = 2
    }
}
