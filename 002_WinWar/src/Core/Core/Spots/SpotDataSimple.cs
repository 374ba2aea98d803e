using System;

namespace WinWar.Core.Core.Spots
{
    /// <summary>
    /// One spot of level data: its objects, placed for the race order given.
    /// </summary>
    public class SpotDataSimple : SpotDataBase
    {
        public override void sub_1E798_2(s_LevelData levelData)
        {
            sub_1E798_2(levelData, V_DIRECT_RACES);
        }

        public void sub_1E798_2(s_LevelData levelData, byte[] order)
        {
            throw new NotImplementedException();
        }
    }
}
