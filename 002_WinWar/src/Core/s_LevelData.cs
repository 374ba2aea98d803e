/*
 * Gives typed access to a fixed-layout level record kept in the base stream's Body buffer, which
 * is 3000 bytes by default. The constructor builds WarArray views at fixed byte offsets. Scalar
 * properties read or write Int16, UInt16 or UInt32 values straight at their own offsets through
 * the base class. The fixed fields fill bytes 0 to 219, and a LevelDataHeap is built lazily over
 * the bytes from HeapOffset 220 on.
 */
using System;
using WinWar.Core.Core;
using WinWar.Core.WIP.Core;
using WinWar.New;

namespace WinWar.Core
{
    public class s_LevelData : LocalizationStream
    {
        /// <summary>
        /// The last fixed field, EnabledAnimations, takes two bytes at 218, so the heap starts at
        /// 220, right after it.
        /// </summary>
        public const int HeapOffset = 220;

        private WarArray<uint> _gold;
        private WarArray<uint> _lumber;
        
        private WarArray<UInt16> _struct_smth;

        private WarArray<Byte> _shields;
        private WarArray<Byte> _swords;
        private WarArray<Byte> _speed;
        private WarArray<Byte> _arrows;
        private WarArray<Byte> _aiTypes;
        private WarArray<Byte> _unitAllowed;

        private WarArray<Byte> _magic11;
        private WarArray<Byte> _magic12;
        private WarArray<Byte> _magic13;
        private WarArray<Byte> _magic21;
        private WarArray<Byte> _magic22;
        private WarArray<Byte> _magic23;

        private WarArray<UInt16> _maxWorkers;

        private LevelDataHeap _heap;

        /// <summary>
        /// The 3000-byte default leaves 2780 bytes past HeapOffset for the heap.
        /// </summary>
        public s_LevelData() : this(3000) { }

        public s_LevelData(Int32 size) : base(size)
        {
            // This view is given only an offset, so it starts at byte 0, the same bytes that
            // Technologies reads as a UInt32.
            _unitAllowed = new WarArray<byte>(Body, 0);            
            // The five-entry byte arrays from here to V_SHIELD_LEVEL sit back to back in steps of
            // 5 (4, 9, 14 and so on up to 49) and end at byte 53.
            _arrows = new WarArray<byte>(Body, 4, 5);
            _swords = new WarArray<byte>(Body, 9, 5);
            _speed = new WarArray<byte>(Body, 14, 5);

            _gold = new WarArray<UInt32>(Body, 112, 5);
            _lumber = new WarArray<UInt32>(Body, 92, 5);
            _shields = new WarArray<byte>(Body, 49, 5);
            _aiTypes = new WarArray<byte>(Body, 136, 5);

            _magic11 = new WarArray<byte>(Body, 34, 5);
            _magic12 = new WarArray<byte>(Body, 39, 5);
            _magic13 = new WarArray<byte>(Body, 44, 5);
            _magic21 = new WarArray<byte>(Body, 19, 5);
            _magic22 = new WarArray<byte>(Body, 24, 5);
            _magic23 = new WarArray<byte>(Body, 29, 5);

            // Nineteen UInt16 entries from 54 take 38 bytes and end at 91, just before V_LUMBER.
            // V_LUMBER's five UInt32 entries take 92 to 111, and V_GOLD follows at 112 to 131.
            _struct_smth = new WarArray<UInt16>(Body, 54, 19);
            // Five UInt16 entries take bytes 150 to 159, before AiUnitsForAttack at 162.
            _maxWorkers = new WarArray<UInt16>(Body, 150, 5);
        }

        public e_Technologies Technologies
        {
            // Casts the raw UInt32 at offset 0 to the enum, so bits with no named value pass
            // through unchanged on both read and write.
            get { return (e_Technologies)ReadUInt32(0); }
            set { WriteUInt32(0, (UInt32)value); }
        }

        public WarArray<byte> UnitAllowed_old
        {
            get { return _unitAllowed; }
        }

        public WarArray<byte> V_ARROW_LEVEL
        {
            get { return _arrows; }
        }

        public WarArray<byte> V_SWORD_LEVEL
        {
            get { return _swords; }
        }

        public WarArray<byte> V_SPEED_LEVEL
        {
            get { return _speed; }
        }

        public WarArray<byte> V_MAGIC_21
        {
            get { return _magic21; }
        }
        public WarArray<byte> V_MAGIC_22
        {
            get { return _magic22; }
        }
        public WarArray<byte> V_MAGIC_23
        {
            get { return _magic23; }
        }

        public WarArray<byte> V_MAGIC_11
        {
            get { return _magic11; }
        }
        public WarArray<byte> V_MAGIC_12
        {
            get { return _magic12; }
        }
        public WarArray<byte> V_MAGIC_13
        {
            get { return _magic13; }
        }

        public WarArray<byte> V_SHIELD_LEVEL
        {
            get { return _shields; }
        }

        /// <summary>
        /// Exposes the 19-entry UInt16 array that starts at byte 54.
        /// </summary>
        public WarArray<UInt16> AiTimings
        {
            get { return _struct_smth; }
        }

        public WarArray<UInt32> V_LUMBER
        {
            get { return _lumber; }
        }

        public WarArray<UInt32> V_GOLD
        {
            get { return _gold; }
        }

        public Int16 V_PLAYER_RACE
        {
            get { return ReadInt16(132); }
            set { WriteInt16(132, value); }
        }

        public Int16 V_OPPONENT_RACE
        {
            get { return ReadInt16(134); }
            set { WriteInt16(134, value); }
        }

        public WarArray<Byte> V_AI_TYPE
        {
            get { return _aiTypes; }
        }

        public WinWar.Core.Core.LevelFlagsEnum LevelFlags
        {
            // Read as a UInt16 at 142 and then cast. Byte 141, between V_AI_TYPE's last entry at
            // 140 and this field, has no property.
            get { return (LevelFlagsEnum)ReadUInt16(142); }
            set { WriteUInt16(142, (UInt16)value); }
        }

        public UInt16 HeroesToResuce
        {
            get { return ReadUInt16(146); }
            set { WriteUInt16(146, value); }
        }

        public UInt16 BriefingPtr
        {
            get { return ReadUInt16(148); }
            set { WriteUInt16(148, value); }
        }
       
        public WarArray<UInt16> V_MAX_WORKERS_AI
        {
            get { return _maxWorkers; }
        }

        /// <summary>
        /// These four UInt16 fields sit 10 bytes apart, at 162, 172, 182 and 192. Only the first
        /// two bytes of each slot are read or written through these properties.
        /// </summary>
        public UInt16 AiUnitsForAttack
        {
            get { return ReadUInt16(162); }
            set { WriteUInt16(162, value); }
        }

        public UInt16 AiIncreaseAttackTimerLimit
        {
            get { return ReadUInt16(172); }
            set { WriteUInt16(172, value); }
        }

        public UInt16 AiIncreaseAttackTimer
        {
            get { return ReadUInt16(182); }
            set { WriteUInt16(182, value); }
        }

        public UInt16 MaxAiUnitsForAttack
        {
            get { return ReadUInt16(192); }
            set { WriteUInt16(192, value); }
        }

        public UInt16 MusicId
        {
            get { return ReadUInt16(200); }
            set { WriteUInt16(200, value); }
        }

        public Int16 NexLevelId
        {
            get { return ReadInt16(202); }
            set { WriteInt16(202, value); }
        }

        public Int16 V_MAP_SCROLL_X
        {
            get { return ReadInt16(204); }
            set { WriteInt16(204, value); }
        }

        public Int16 V_MAP_SCROLL_Y
        {
            get { return ReadInt16(206); }
            set { WriteInt16(206, value); }
        }

        public Int16 TilesResource
        {
            get { return ReadInt16(208); }
            set { WriteInt16(208, value); }
        }

        public Int16 LogicMapResource
        {
            get { return ReadInt16(210); }
            set { WriteInt16(210, value); }
        }

        public Int16 TileCellsResource
        {
            get { return ReadInt16(212); }
            set { WriteInt16(212, value); }
        }

        public Int16 TilesetResource
        {
            get { return ReadInt16(214); }
            set { WriteInt16(214, value); }
        }

        public Int16 Palette
        {
            get { return ReadInt16(216); }
            set { WriteInt16(216, value); }
        }

        public Int16 EnabledAnimations
        {
            get { return ReadInt16(218); }
            set { WriteInt16(218, value); }
        }

        public LevelDataHeap Heap
        {
            get
            {
                if (_heap == null)
                {
                    // Built on first access from this record and HeapOffset, then cached in _heap,
                    // so every later call returns the same instance.
                    _heap = new LevelDataHeap(this, s_LevelData.HeapOffset);
                }

                return _heap;
            }
        }
    }
}
