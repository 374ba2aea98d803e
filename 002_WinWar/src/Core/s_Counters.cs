/*
 * Gives named access to a 240-byte block of counters kept by WarStream. The scalar properties read
 * and write fixed byte offsets directly. The constructor lays WarArray tables and s_CounterPoint
 * entries over the later offsets. The per-player tables sit back to back from offset 26, each five
 * entries long, and are followed by three runs of four-byte points.
 */
using System;

namespace WinWar.Core
{
    /// <summary>
    /// The running level's counters, saved with every game: the random seed, the level ids, the
    /// computer players' state and the per-player tallies (5 players). Total size: 240 bytes.
    /// </summary>
    public class s_Counters : WarStream
    {
        /// <summary>
        /// A map position stored in the counters.
        /// </summary>
        public class s_CounterPoint : WarStream
        {
            /// <summary>
            /// The parent stream and a byte offset go to WarStream, so X is read from the first two
            /// bytes at that offset and Y from the next two.
            /// </summary>
            public s_CounterPoint(WarStream body, int offset) : base(body, offset) {}

            public short X { get { return ReadInt16(0); } set { WriteInt16(0, value); } }
            public short Y { get { return ReadInt16(2); } set { WriteInt16(2, value); } }
        }

        /// <summary>
        /// The default size of 240 covers every offset mapped below.
        /// </summary>
        public s_Counters() : this(240) {}

        /// <summary>
        /// WarStream allocates _body from size before any view below is built over it; the offsets
        /// used here assume size is at least 228, the end of SavedPlaces.
        /// </summary>
        public s_Counters(int size) : base(size)
        {
            // Each short or ushort table takes 5 × 2 = 10 bytes, so the offsets step by 10 from 26
            // through 126.
            PeasantsRepairing = new WarArray<short>(_body, 26, 5);
            PeasantsMining = new WarArray<short>(_body, 36, 5);
            FreeAttackPositions = new WarArray<short>(_body, 46, 5);
            anonymous_29 = new WarArray<short>(_body, 56, 5);
            StructsBuildingCnt = new WarArray<short>(_body, 66, 5);
            StructuresDestroyedCnt = new WarArray<ushort>(_body, 76, 5);
            UnitsDestroyedCnt = new WarArray<ushort>(_body, 86, 5);
            V_BUILDING_OBJECTS = new WarArray<short>(_body, 96, 5);
            V_STRUCTS_DESTROYED = new WarArray<ushort>(_body, 106, 5);
            V_UNITS_KILLED = new WarArray<ushort>(_body, 116, 5);
            V_PLAYER_SCORES = new WarArray<ushort>(_body, 126, 5);
            // Each uint table takes 5 × 4 = 20 bytes: gold mined sits at 136–155 and lumber
            // cropped at 156–175.
            V_TOTAL_GOLD_MINED = new WarArray<uint>(_body, 136, 5);
            V_TOTAL_LUMBER_CROPPED = new WarArray<uint>(_body, 156, 5);
            // The point runs follow at 176–195, 196–215 and 216–227.
            ChopAreaLeftTop = Points(176, 5);
            TownHallPos = Points(196, 5);
            SavedPlaces = Points(216, 3);
        }

        /// <summary>
        /// Builds count points four bytes apart, starting at offset; for example, Points(196, 5)
        /// gives points at 196, 200, 204, 208 and 212.
        /// </summary>
        private s_CounterPoint[] Points(int offset, int count)
        {
            var points = new s_CounterPoint[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = new s_CounterPoint(this, offset + i * 4);
            }
            return points;
        }

        /// <summary>
        /// The scalar fields lie in bytes 0 to 25; nothing here maps bytes 6 and 7 after the
        /// two-byte GameCycles.
        /// </summary>
        public uint V_RND_SEED { get { return ReadUInt32(0); } set { WriteUInt32(0, value); } }
        public ushort GameCycles { get { return ReadUInt16(4); } set { WriteUInt16(4, value); } }
        public short IsCustomMap { get { return ReadInt16(8); } set { WriteInt16(8, value); } }
        public short V_CUR_LEVEL_ID { get { return ReadInt16(10); } set { WriteInt16(10, value); } }
        public short V_CUSTOM_MAP_TYPE { get { return ReadInt16(12); } set { WriteInt16(12, value); } }
        public short V_CUSTOM_MAP_ID { get { return ReadInt16(14); } set { WriteInt16(14, value); } }
        /// <summary>
        /// AttackWaitTime is four bytes wide, so GlobalTargetTimer starts at 20.
        /// </summary>
        public uint AttackWaitTime { get { return ReadUInt32(16); } set { WriteUInt32(16, value); } }
        public short GlobalTargetTimer { get { return ReadInt16(20); } set { WriteInt16(20, value); } }
        public short GlobalTargetX { get { return ReadInt16(22); } set { WriteInt16(22, value); } }
        public short GlobalTargetY { get { return ReadInt16(24); } set { WriteInt16(24, value); } }

        public WarArray<short> PeasantsRepairing;
        public WarArray<short> PeasantsMining;
        public WarArray<short> FreeAttackPositions;
        public WarArray<short> anonymous_29;
        public WarArray<short> StructsBuildingCnt;
        public WarArray<ushort> StructuresDestroyedCnt;
        public WarArray<ushort> UnitsDestroyedCnt;
        public WarArray<short> V_BUILDING_OBJECTS;
        public WarArray<ushort> V_STRUCTS_DESTROYED;
        public WarArray<ushort> V_UNITS_KILLED;
        public WarArray<ushort> V_PLAYER_SCORES;
        public WarArray<uint> V_TOTAL_GOLD_MINED;
        public WarArray<uint> V_TOTAL_LUMBER_CROPPED;
        public s_CounterPoint[] ChopAreaLeftTop;
        public s_CounterPoint[] TownHallPos;
        public s_CounterPoint[] SavedPlaces;
    }
}
