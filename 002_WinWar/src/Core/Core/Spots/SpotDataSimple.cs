using WinWar.Game.GameObjects;

namespace WinWar.Core.Core.Spots
{
    /// <summary>
    /// One list of starting objects in the level data, as SpotObject reads them, placed for a
    /// race order: order[p] is the player a spot of player p goes to, and a human type (an even
    /// unit type below 16, or an even structure type from 32 to 47) takes the race of that player.
    /// With a count, only that many of the first spots are placed.
    /// </summary>
    public class SpotDataSimple : SpotDataBase
    {
        private readonly short _offset;

        public SpotDataSimple(short offset)
        {
            _offset = offset;
        }

        public override void sub_1E798_2(s_LevelData levelData)
        {
            sub_1E798_2(levelData, V_DIRECT_RACES);
        }

        public void sub_1E798_2(s_LevelData levelData, byte[] order, int count = int.MaxValue)
        {
            levelData.Position = _offset;
            SpotObject spot;
            while (count-- > 0 && (spot = SpotObject.Create(levelData)) != null)
            {
                int player = spot.playerId < order.Length ? order[spot.playerId] : spot.playerId;
                int type = spot.type;
                if ((type < 16 || (type >= 32 && type < 48)) && player < 2)
                {
                    type = (type & ~1) + (player == 0 ? levelData.V_PLAYER_RACE : levelData.V_OPPONENT_RACE);
                }
                var obj = ObjectsContainer.w_CreateUnit(spot.posX, spot.posY, (byte)type, player);
                if (spot.GoldAmount != 0)
                {
                    ((WinWar.Game.s_Structure)obj).GoldAmount = spot.GoldAmount;
                }
            }
        }
    }
}
