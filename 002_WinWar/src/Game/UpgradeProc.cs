using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// Upgrades: their cost, and starting one. Each upgrade is a byte of the player's in the level
    /// data: its level in the low seven bits, 0x80 while it is being researched.
    /// </summary>
    internal class UpgradeProc
    {
        /// <summary>
        /// Where each upgrade type's bytes start in the level data: weapons, arrows, speed, the
        /// six spells, armor (the order of the upgrade messages of the left bar).
        /// </summary>
        private static readonly int[] V_UPGRADE_OFFSETS = { 9, 4, 14, 34, 39, 44, 19, 24, 29, 49 };

        /// <summary>
        /// The steps of a research; each step takes two game cycles.
        /// </summary>
        private const byte UPGRADE_STEPS = 20;

        /// <summary>
        /// The gold the next level of the upgrade costs the player (500 a level, a plain value);
        /// address is set to the player's byte of it in the level data.
        /// </summary>
        internal static int w_MakeUpgrade(int playerId, int type, ref int address)
        {
            address = V_UPGRADE_OFFSETS[type] + playerId;
            return ((LevelProc.V_LEVEL_DATA.ReadByte(address) & 0x7f) + 1) * 500;
        }

        /// <summary>
        /// The structure starts researching the upgrade, once it is paid for.
        /// </summary>
        internal static void w_StartUpgrading(s_Object obj, int type)
        {
            if (obj == null || !obj.IsStructure() || obj.CurrentAction == e_Action.e_Action_Upgrade || obj.CurrentAction == e_Action.e_Action_Train)
            {
                return;
            }
            int address = 0;
            int cost = w_MakeUpgrade(obj.PlayerId, type, ref address);
            byte level = LevelProc.V_LEVEL_DATA.ReadByte(address);
            if ((level & 0x80) != 0)
            {
                return;
            }
            if (LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] < cost)
            {
                if (obj.PlayerId == 0)
                {
                    MapFrameProc.w_PrepareMessage("Not enough gold", 36);
                }
                return;
            }
            LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] -= (uint)cost;
            LevelProc.V_LEVEL_DATA.WriteByte(address, (byte)(level | 0x80));
            var structure = (s_Structure)obj;
            structure.BuildingGoal = address;
            structure.w_StartWork(type, UPGRADE_STEPS, e_Action.e_Action_Upgrade);
        }
    }
}
