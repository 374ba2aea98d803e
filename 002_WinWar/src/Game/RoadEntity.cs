namespace WinWar.Game
{
    /// <summary>
    /// The road bit of each player, and the road's map tile.
    /// </summary>
    internal class RoadEntity
    {
        internal static LogicTypes[] word_51DCA = { LogicTypes.YourRoad, LogicTypes.EnemyRoad };

        /// <summary>
        /// The map tile of a road piece, the last before the wall's (MapResources.word_5A442).
        /// </summary>
        internal const ushort V_ROAD_TILE = 9;
    }
}
