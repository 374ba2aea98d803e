/*
 * Kinds of connection, with Single as 0 and so the default value.
 */
namespace WinWar.Network
{
    public enum NetTypesEnum
    {
        Single,

        Modem,

        Network,

        Direct
    }
}
