using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// The fog of war. Each cell of the 64x64 visibility map keeps five bits a player, player 0
    /// in the lowest: 10 is unexplored, 0 explored.
    /// </summary>
    internal class VisibilityProc
    {
        private const int SIGHT = 4;

        internal static ushort[] V_VISIBILITY_PATTERN = { 0x001F, 0x03E0, 0x7C00, 0, 0 };

        /// <summary>
        /// Makes the whole map unexplored for every player.
        /// </summary>
        internal static void w_ResetVisibility()
        {
            for (int cell = 0; cell < 64 * 64; cell++)
            {
                LevelProc.V_MAP_VISIBILITY.WriteUInt16(cell * 2, 10 | 10 << 5 | 10 << 10);
            }
        }

        /// <summary>
        /// Explores the cells within sight of cell x, y for the player.
        /// </summary>
        internal static void sub_2E9C4(int x, int y, int playerId)
        {
            for (int cellY = y - SIGHT; cellY <= y + SIGHT; cellY++)
            {
                for (int cellX = x - SIGHT; cellX <= x + SIGHT; cellX++)
                {
                    if (cellX >= 0 && cellY >= 0 && cellX < 64 && cellY < 64)
                    {
                        int offset = (cellY * 64 + cellX) * 2;
                        LevelProc.V_MAP_VISIBILITY.WriteUInt16(offset, (ushort)(LevelProc.V_MAP_VISIBILITY.ReadUInt16(offset) & ~V_VISIBILITY_PATTERN[playerId]));
                    }
                }
            }
        }
    }
}
