using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// The level's 64x64 tile numbers, two bytes a cell.
    /// </summary>
    public class TilesMap : WarStream
    {
        public TilesMap(int size) : base(size)
        {
        }

        public ushort this[int x, int y]
        {
            get { return ReadUInt16((y * 64 + x) * 2); }
            set { WriteUInt16((y * 64 + x) * 2, value); }
        }
    }
}
