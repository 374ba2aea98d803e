namespace WinWar.Game {
    using Core;
    using Core.Game;
    using Enums;

    /// <summary>
    /// The record of a bullet or effect in the bullet pool: 38 bytes. Attacker and Target are kept
    /// as pool codes, so a saved pool points at the same objects when it is read back.
    /// </summary>
    internal class s_Bullet : WarStream, IAnimationObject {
        /// <summary>
        /// Plain field, not stored in the record.
        /// </summary>
        public s_Direction field_10 = new s_Direction();

        /// <summary>
        /// The record size in the pool.
        /// </summary>
        public const int SIZE = 38;

        public s_Bullet(WarStream body, int offset) : base(body, offset) {}

        public short PosX { get { return this.ReadInt16(0); } set { this.WriteInt16(0, value); } }
        public short PosY { get { return this.ReadInt16(2); } set { this.WriteInt16(2, value); } }
        public short TargetX { get { return this.ReadInt16(4); } set { this.WriteInt16(4, value); } }
        public short TargetY { get { return this.ReadInt16(6); } set { this.WriteInt16(6, value); } }
        public e_Bullets Type { get { return (e_Bullets)this.ReadByte(8); } set { this.WriteByte(8, (byte)value); } }
        public BulletFlags Flags { get { return (BulletFlags)this.ReadByte(9); } set { this.WriteByte(9, (byte)value); } }
        public e_BulletAction Action { get { return (e_BulletAction)this.ReadByte(10); } set { this.WriteByte(10, (byte)value); } }
        public byte Direction { get { return this.ReadByte(11); } set { this.WriteByte(11, value); } }
        public byte SpriteOffset { get { return this.ReadByte(12); } set { this.WriteByte(12, value); } }
        public byte SpeedTimer { get { return this.ReadByte(13); } set { this.WriteByte(13, value); } }
        public ushort SpriteAnimationPointer { get { return this.ReadUInt16(14); } set { this.WriteUInt16(14, value); } }
        public ushort field_16 { get { return this.ReadUInt16(22); } set { this.WriteUInt16(22, value); } }
        public byte field_18 { get { return this.ReadByte(24); } set { this.WriteByte(24, value); } }
        public byte Damage { get { return this.ReadByte(25); } set { this.WriteByte(25, value); } }
        public short LifeTime { get { return this.ReadInt16(26); } set { this.WriteInt16(26, value); } }
        public s_Object Attacker { get { return LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(this.ReadInt16(28)); } set { this.WriteInt16(28, LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(value)); } }
        public s_Object Target { get { return LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(this.ReadInt16(30)); } set { this.WriteInt16(30, LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(value)); } }

        /// <summary>
        /// The record's place in the pool, counted in records.
        /// </summary>
        public short GetOffset() {
            return (short)(_offset / SIZE);
        }
    }
}
