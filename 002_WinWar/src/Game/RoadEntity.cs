namespace WinWar.Game
{
    /// <summary>
    /// The road bit of each player.
    /// </summary>
    internal class RoadEntity
    {
        internal static LogicTypes[] word_51DCA = { LogicTypes.YourRoad, LogicTypes.EnemyRoad };
    }
}
