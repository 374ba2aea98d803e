namespace WinWar.Game {
    using System;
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

        internal byte w_DirectionToTarget() {
            throw new NotImplementedException();
        }

        internal bool w_IsTargetInRange2() {
            throw new NotImplementedException();
        }

        internal bool w_Obj_GetNextAction(bool arg) {
            throw new NotImplementedException();
        }

        internal byte w_CalculateDamage() {
            throw new NotImplementedException();
        }

        internal void w_AskForHelp() {
            throw new NotImplementedException();
        }

        internal void w_FindRetreatPoint(s_Object attacker, Point point) {
            throw new NotImplementedException();
        }

        internal void sub_1CD50() {
            throw new NotImplementedException();
        }

        internal void sub_2207C() {
            throw new NotImplementedException();
        }
    }
}
