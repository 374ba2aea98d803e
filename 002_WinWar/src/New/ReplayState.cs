/*
 * Replay states; Idle is 0, so an unset field reads as Idle.
 */
namespace WinWar.New
{
    public enum ReplayState
    {
        Idle,
        Recording,
        Preparing,
        Playing,
        Paused
    }
}
