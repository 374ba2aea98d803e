/*
 * Base for level spots, with two race orders: direct, and one swapping races 0 and 1.
 */
namespace WinWar.Core.Core.Spots
{
    public abstract class SpotDataBase
    {
        protected static byte[] V_DIRECT_RACES = new byte[] { 0, 1, 2, 3, 4 };
        protected static byte[] V_CHANGED_RACES = new byte[] { 1, 0, 2, 3, 4 };

        public abstract void sub_1E798_2(s_LevelData levelData);
    }
}
