using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// The level's 64x64 logic cells, one 16-bit LogicTypes a cell: what stands on the cell and
    /// the marks the route search leaves on it.
    /// </summary>
    public class LogicMap : WarStream
    {
        /// <summary>
        /// The object bit of each player's structures: the player's own, the others' enemy ones.
        /// </summary>
        public LogicTypes[] V_PLAYER_OBJECT_BITS = { LogicTypes.PlayerObject, LogicTypes.EnemyObject, LogicTypes.EnemyObject, LogicTypes.EnemyObject, LogicTypes.EnemyObject };

        public LogicMap(int size) : base(size)
        {
        }

        public LogicTypes this[int x, int y]
        {
            get { return (LogicTypes)ReadUInt16((y * 64 + x) * 2); }
            set { WriteUInt16((y * 64 + x) * 2, (ushort)value); }
        }

        public bool w_CheckMapPoint(int x, int y, LogicTypes criteria)
        {
            return (this[x, y] & criteria) != 0;
        }

        public bool CheckMapPoint2(int x, int y, LogicTypes criteria)
        {
            return w_CheckMapPoint(x, y, criteria);
        }

        public bool IsActiveObject(int x, int y)
        {
            return w_CheckMapPoint(x, y, LogicTypes.Unit);
        }

        public bool IsStartOfRoute(int x, int y)
        {
            return w_CheckMapPoint(x, y, LogicTypes.StartOfRoute);
        }

        public bool IsUnreachableDirectRoute(int x, int y)
        {
            return w_CheckMapPoint(x, y, LogicTypes.UnreachableDirectRoute);
        }

        public void SetTypes(int x, int y, LogicTypes types)
        {
            this[x, y] |= types;
        }

        /// <summary>
        /// Keeps only the bits of mask: callers pass the complement of what they clear.
        /// </summary>
        public void ResetCell(int x, int y, LogicTypes mask)
        {
            this[x, y] &= mask;
        }

        public void SetActive(int x, int y)
        {
            SetTypes(x, y, LogicTypes.Unit);
        }

        public void ResetActive(int x, int y)
        {
            ResetCell(x, y, ~LogicTypes.Unit);
        }

        public void SetStartOfRoute(int x, int y)
        {
            SetTypes(x, y, LogicTypes.StartOfRoute);
        }

        public void SetDirectRoute(int x, int y)
        {
            SetTypes(x, y, LogicTypes.UnreachableDirectRoute);
        }

        public void SetPlayerStructure(int x, int y, int playerId)
        {
            SetTypes(x, y, V_PLAYER_OBJECT_BITS[playerId] | LogicTypes.Structure);
        }
    }
}
