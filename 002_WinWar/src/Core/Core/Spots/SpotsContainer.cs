namespace WinWar.Core.Core.Spots
{
    /// <summary>
    /// The spots of a level by their offset in the level data.
    /// </summary>
    public class SpotsContainer
    {
        public SpotDataSimple GetSpotData(short offset, s_LevelData levelData)
        {
            return new SpotDataSimple(offset);
        }
    }
}
