/*
 * Keys for string settings; ServerAddress is the only one.
 */
namespace WinWar.Core.New
{
    public enum NewSettings
    {
        ServerAddress,
    }
}
