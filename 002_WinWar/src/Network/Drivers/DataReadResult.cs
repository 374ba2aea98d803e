/*
 * The outcome of a read: Empty is 0, Success is 1, and Fail is explicitly -1.
 */
namespace WinWar.Network.Drivers
{
    public enum DataReadResult
    {
        Empty,

        Success,

        Fail = -1
    }
}
