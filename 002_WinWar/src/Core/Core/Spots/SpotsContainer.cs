using WinWar.Game;
using WinWar.Network;

namespace WinWar.Core.Core.Spots
{
    /// <summary>
    /// The spots of a level by their offset in the level data, and the armies of a custom map:
    /// for each side a group of seven spot lists, one for each entry of the army page.
    /// </summary>
    public class SpotsContainer : SpotDataBase
    {
        private readonly SpotsGroup[] _armies = { new SpotsGroup(), new SpotsGroup() };

        public SpotDataSimple GetSpotData(short offset, s_LevelData levelData)
        {
            return new SpotDataSimple(offset);
        }

        /// <summary>
        /// Reads the two sides' tables, whose offsets stand at tables (0 for a side with no army):
        /// seven spot list offsets each.
        /// </summary>
        public void w_ReadArmies(s_LevelData levelData, int tables)
        {
            for (int side = 0; side < _armies.Length; side++)
            {
                short table = levelData.ReadInt16(tables + side * 2);
                for (int entry = 0; table > 0 && entry < 7; entry++)
                {
                    _armies[side].Spots.Add(GetSpotData(levelData.ReadInt16(table + entry * 2), levelData));
                }
            }
        }

        /// <summary>
        /// Places each side's army: an entry's count c (GameProc.dword_51660, the first side's
        /// seven first) places the first c - 1 spots of its list, in the race order of the map's
        /// first spot list, so that both linked sides build the same level.
        /// </summary>
        public override void sub_1E798_2(s_LevelData levelData)
        {
            byte[] order = NetProc.Session.V_SESSION_IS_SERVER ? V_DIRECT_RACES : V_CHANGED_RACES;
            for (int side = 0; side < _armies.Length; side++)
            {
                for (int entry = 0; entry < _armies[side].Spots.Count; entry++)
                {
                    ((SpotDataSimple)_armies[side].Spots[entry]).sub_1E798_2(levelData, order, GameProc.dword_51660[side * 7 + entry] - 1);
                }
            }
        }
    }
}
