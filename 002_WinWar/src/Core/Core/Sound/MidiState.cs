namespace WinWar.Core.Core.Sound
{
    public enum MidiState
    {
        Stopped,

        Playing
    }
}
