using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// The tables of each object type (52 types: units 0 to 31, structures from 32 on).
    /// </summary>
    internal class ObjectStats
    {
        internal static Point[] V_SIZE = new Point[52];
        internal static Point[] V_PIXEL_SIZE = new Point[52];
        internal static int[] V_HEALTH_MAX = new int[52];
        internal static byte[] V_RANGE = new byte[52];
        internal static byte[] V_IS_UNIT = new byte[52];
        internal static byte[] V_ATTACK2 = new byte[52];
    }
}
