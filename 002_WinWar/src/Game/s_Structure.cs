/*
 * Exposes one structure's record in the shared WarStream as typed properties. Each property reads
 * and writes a fixed byte offset through the base object's helpers. w_StartWork sets several of
 * them together to begin a job: it restarts the counter and progress, sets the step count and
 * timer, updates the building flags and passes the action to w_SetActionToDo.
 */
namespace WinWar.Game {
    using Core;
    
    /// <summary>
    /// Total size: 196 bytes
    /// </summary>
    internal class s_Structure : s_Object {
        public s_Bullet StructureEffect;

        public s_Structure(WarStream body, int offset) : base(body, offset) {}

        #region Most checked variables

        public byte BuildProgress {
            get {
                return this.ReadByte(26);
            }
            set {
                this.WriteByte(26, value);
            }
        }
        public byte TrainingTimeCur {
            get {
                return this.ReadByte(64);
            }
            set {
                this.WriteByte(64, value);
            }
        }
        public byte TrainingTimeMax {
            get {
                return this.ReadByte(65);
            }
            set {
                this.WriteByte(65, value);
            }
        }
        // DO NOT USE
        // It's 4 bytes long, but some scripts treat it as 1 byte at the time
        // less-significant seems to be the first one a script treats it like
        public int BuildingGoal {
            get {
                return this.ReadInt32(70);
            }
            set {
                this.WriteInt32(70, value);
            }
        }
        public byte BuildingTimer {
            get {
                return this.ReadByte(63);
            }

            set {
                this.WriteByte(63, value);
            }
        }
        public byte CreationTimer {
            get {
                return this.ReadByte(76);
            }
            set {
                this.WriteByte(76, value);
            }
        }
        public byte field_4E {
            get {
                return this.ReadByte(78);
            }
            set {
                this.WriteByte(78, value);
            }
        }
        /// <summary>
        /// These are two-byte values at 80 and 82. The single-byte fields sit below them at 26 and
        /// from 63 to 78, and GoldAmount takes bytes 84 to 87.
        /// </summary>
        public short BuildingTimeMax {
            get {
                return this.ReadInt16(80);
            }
            set {
                this.WriteInt16(80, value);
            }
        }
        public short BuildingTimeCur {
            get {
                return this.ReadInt16(82);
            }
            set {
                this.WriteInt16(82, value);
            }
        }
        public int GoldAmount {
            get {
                return this.ReadInt32(84);
            }
            set {
                this.WriteInt32(84, value);
            }
        }
        #endregion

        /// <summary>
        /// Starts training, researching or building what id names, in steps of two game cycles
        /// each, under the action given.
        /// </summary>
        internal void w_StartWork(int id, byte steps, e_Action action) {
            // The cast keeps only the low byte, so an id of 300 would be stored as 44.
            TrainingId = (byte)id;
            TrainingTimeCur = 0;
            // TrainingTimeCur restarts at 0 and TrainingTimeMax takes steps, which is 20 when a
            // worker starts a building site.
            TrainingTimeMax = steps;
            BuildingTimer = 2;
            BuildProgress = 0;
            // Every other flag bit is kept; Cancel is cleared and IsBuilding, Building and
            // Energized are set together.
            BuildingFlags = (BuildingFlags & ~BuildingFlags.Cancel) | BuildingFlags.IsBuilding | BuildingFlags.Building | BuildingFlags.Energized;
            w_SetActionToDo(action);
            // Flags the left bar for redraw, since the structure's work state has changed.
            LeftBarProc.V_REFRESH_LEFTBAR = true;
        }

    }
}
