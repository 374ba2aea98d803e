/*
 * Network sync states: finished is 0, waiting is 1, and needing a response is 2.
 */
namespace WinWar.Network
{
    public enum SyncState
    {
        SyncFinished,

        Wait,

        NeedResponse
    }
}
