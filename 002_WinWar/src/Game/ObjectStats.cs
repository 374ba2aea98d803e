using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// The tables of each object type: units 0 to 31, structures from 32 on (farm, barracks,
    /// church, tower, town hall, mill, stables, blacksmith, the two fortresses and the gold mine,
    /// a human and an orc one each), then a piece of road (52) and of wall (53), which the
    /// building mode places. Where the code shows no value, a plain one.
    /// </summary>
    internal class ObjectStats
    {
        /// <summary>
        /// The size in map cells: a unit takes one cell, a farm or tower two by two, the
        /// fortresses four by four and the other structures three by three.
        /// </summary>
        internal static Point[] V_SIZE = new Point[54];
        internal static Point[] V_PIXEL_SIZE = new Point[54];
        internal static int[] V_HEALTH_MAX = new int[54];
        internal static byte[] V_RANGE = new byte[54];
        internal static byte[] V_IS_UNIT = new byte[54];
        internal static byte[] V_ATTACK2 = new byte[54];

        static ObjectStats()
        {
            for (int type = 0; type < 54; type++)
            {
                short cells = 1;
                if (type >= 32 && type < 52)
                {
                    cells = type <= 33 || type == 38 || type == 39 ? (short)2 : type == 48 || type == 49 ? (short)4 : (short)3;
                }
                V_SIZE[type] = new Point(cells, cells);
                V_PIXEL_SIZE[type] = new Point((short)(cells * 16), (short)(cells * 16));
                V_IS_UNIT[type] = (byte)(type < 32 ? 1 : 0);
                V_HEALTH_MAX[type] = type < 32 ? 60 : 800;
                V_RANGE[type] = 1;
                V_ATTACK2[type] = 10;
            }
            V_HEALTH_MAX[2] = V_HEALTH_MAX[3] = 30;
            V_RANGE[4] = V_RANGE[5] = 8;
            V_RANGE[8] = V_RANGE[9] = 5;
            for (int type = 10; type <= 13; type++)
            {
                V_RANGE[type] = 3;
            }
            V_HEALTH_MAX[32] = V_HEALTH_MAX[33] = 400;
            V_HEALTH_MAX[50] = 25500;
        }
    }
}
