namespace WinWar.Game {
    using Core;
    using GameObjects;
    using Network;

    /// <summary>
    /// The record of a unit or a structure in the object pool: 92 bytes. The fields leave free
    /// the offsets that s_Unit and s_Structure use (26, 63 to 65, 70 to 87).
    /// </summary>
    public class s_Object : WarStream, IAnimationObject {
        /// <summary>
        /// The wall bits that count as the enemy's, by player.
        /// </summary>
        /// <summary>
        /// The record size in the pool.
        /// </summary>
        public const int SIZE = 92;

        public static LogicTypes[] V_ENEMY_WALL = { LogicTypes.EnemyWall, LogicTypes.YourWall, LogicTypes.YourWall, LogicTypes.YourWall, LogicTypes.YourWall };

        /// <summary>
        /// Plain fields, not stored in the record.
        /// </summary>
        public s_Object ResponseTarget;
        public s_PlannedAction PlannedAction = new s_PlannedAction();

        public s_Object(WarStream body, int offset) : base(body, offset) {}

        public short PosX { get { return this.ReadInt16(0); } set { this.WriteInt16(0, value); } }
        public short PosY { get { return this.ReadInt16(2); } set { this.WriteInt16(2, value); } }
        public short MapX { get { return this.ReadInt16(4); } set { this.WriteInt16(4, value); } }
        public short MapY { get { return this.ReadInt16(6); } set { this.WriteInt16(6, value); } }
        public byte Type { get { return this.ReadByte(8); } set { this.WriteByte(8, value); } }
        public byte PlayerId { get { return this.ReadByte(9); } set { this.WriteByte(9, value); } }
        public byte Direction { get { return this.ReadByte(10); } set { this.WriteByte(10, value); } }
        public e_Action CurrentAction { get { return (e_Action)this.ReadByte(11); } set { this.WriteByte(11, (byte)value); } }
        public e_Action ActionToDo { get { return (e_Action)this.ReadByte(12); } set { this.WriteByte(12, (byte)value); } }
        public e_Action ActionToDo2 { get { return (e_Action)this.ReadByte(13); } set { this.WriteByte(13, (byte)value); } }
        public int Health { get { return this.ReadUInt16(14); } set { this.WriteUInt16(14, (ushort)value); } }
        public byte Mana { get { return this.ReadByte(16); } set { this.WriteByte(16, value); } }
        public byte SoundId { get { return this.ReadByte(17); } set { this.WriteByte(17, value); } }
        public ushort SpriteAnimationPointer { get { return this.ReadUInt16(18); } set { this.WriteUInt16(18, value); } }
        public byte SpeedTimer { get { return this.ReadByte(20); } set { this.WriteByte(20, value); } }
        public byte SpriteId { get { return this.ReadByte(21); } set { this.WriteByte(21, value); } }
        public byte SpriteOffset { get { return this.ReadByte(22); } set { this.WriteByte(22, value); } }
        public byte TargetX { get { return this.ReadByte(24); } set { this.WriteByte(24, value); } }
        public byte TargetY { get { return this.ReadByte(25); } set { this.WriteByte(25, value); } }
        public byte TrainingId { get { return this.ReadByte(27); } set { this.WriteByte(27, value); } }
        public short InvisibleCounter { get { return this.ReadInt16(28); } set { this.WriteInt16(28, value); } }
        public short UnholyArmorCounter { get { return this.ReadInt16(30); } set { this.WriteInt16(30, value); } }
        public ObjectFlags Flags { get { return (ObjectFlags)this.ReadUInt16(32); } set { this.WriteUInt16(32, (ushort)value); } }
        public BuildingFlags BuildingFlags { get { return (BuildingFlags)this.ReadUInt16(34); } set { this.WriteUInt16(34, (ushort)value); } }

        /// <summary>
        /// The same 16 bits as BuildingFlags, as a number.
        /// </summary>
        public int BuildingFlags_old { get { return this.ReadUInt16(34); } set { this.WriteUInt16(34, (ushort)value); } }
        public byte ResourcesFlag_old { get { return this.ReadByte(36); } set { this.WriteByte(36, value); } }
        public byte MenuItem { get { return this.ReadByte(37); } set { this.WriteByte(37, value); } }

        /// <summary>
        /// 20 route directions, bytes 41 to 60; 254 ends the route.
        /// </summary>
        public WarArray<byte> Route { get { return new WarArray<byte>(_body, _offset + 41, 20); } }
        public byte BuildingX { get { return this.ReadByte(61); } set { this.WriteByte(61, value); } }
        public byte BuildingY { get { return this.ReadByte(62); } set { this.WriteByte(62, value); } }
        public ushort AiTimer { get { return this.ReadUInt16(66); } set { this.WriteUInt16(66, value); } }

        /// <summary>
        /// The record's place in the pool, counted in records.
        /// </summary>
        public short GetOffset() {
            return (short)(_offset / SIZE);
        }

        public bool IsStructure() {
            return this is s_Structure;
        }

        /// <summary>
        /// True when the object is out of play (a free slot, or inside a building), so its
        /// action skips this step.
        /// </summary>
        internal bool sub_10D34() {
            return (Flags & (ObjectFlags.Inactive207 | ObjectFlags.IsInside)) != 0;
        }

        /// <summary>
        /// Takes the sprites of the object's type, the player's own or the other side's; a type
        /// that only the other side's sprites have (the monsters) takes those.
        /// </summary>
        internal void w_RefreshObjectType() {
            bool own = PlayerId == NetProc.V_CURRENT_PLAYER && MapResources.V_SPRITES_TABLE[Type * 2 + 1] != null;
            SpriteId = (byte)(Type * 2 + (own ? 1 : 0));
            MenuItem = ActionMenus.ActionMenuProc.w_GetObjectMenu(this);
        }

        internal void w_SetActionToDo(e_Action action) {
            w_SetActionToDo2(action, action);
        }

        /// <summary>
        /// Starts action now, with next to follow it, and its animation.
        /// </summary>
        internal void w_SetActionToDo2(e_Action action, e_Action next) {
            CurrentAction = action;
            ActionToDo = next;
            ActionToDo2 = next;
            SpritesAnimation.w_SetupObjectSpeed(this, action);
        }
    }
}
