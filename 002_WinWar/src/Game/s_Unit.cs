namespace WinWar.Game {
    using Core;
    
    /// <summary>
    /// Total size: 212 bytes
    /// </summary>
    internal class s_Unit : s_Object {
        /// <summary>
        /// Plain fields, not stored in the record.
        /// </summary>
        public s_Object LastTarget;
        public s_Object TargetPointer;

        public s_Unit(WarStream body, int offset) : base(body, offset) {}

        /// <summary>
        /// One byte at offset 76, the same offset CreationTimer uses in s_Structure.
        /// </summary>
        public byte RoutePointIndex {
            get {
                return this.ReadByte(76);
            }
            set {
                this.WriteByte(76, value);
            }
        }
    }
}
