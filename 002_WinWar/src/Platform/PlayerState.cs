/*
 * Playback state; Stopped is 0, so an unset field reads as Stopped.
 */
namespace WinWar.Platform
{
    public enum PlayerState
    {
        Stopped,
        Playing
    }
}
