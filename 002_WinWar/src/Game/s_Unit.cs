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

        /// <summary>
        /// The direction, 0 (north) to 7 clockwise, from the unit's cell toward the nearest cell
        /// of its target, or toward TargetX, TargetY when it has none.
        /// </summary>
        /// <summary>
        /// The rounds a worker still stays inside a mine; offset 77.
        /// </summary>
        public byte MiningTimer {
            get {
                return this.ReadByte(77);
            }
            set {
                this.WriteByte(77, value);
            }
        }

        internal byte w_DirectionToTarget() {
            int x = TargetX;
            int y = TargetY;
            if (TargetPointer != null) {
                Point size = ObjectStats.V_SIZE[TargetPointer.Type];
                x = Math.Clamp(MapX, TargetPointer.MapX, TargetPointer.MapX + size.X - 1);
                y = Math.Clamp(MapY, TargetPointer.MapY, TargetPointer.MapY + size.Y - 1);
            }
            int dx = Math.Sign(x - MapX);
            int dy = Math.Sign(y - MapY);
            for (byte direction = 0; direction < 8; direction++) {
                if (SpritesAnimation.V_DIRECTION_PXL_X[direction] == dx && SpritesAnimation.V_DIRECTION_PXL_Y[direction] == dy) {
                    return direction;
                }
            }
            return Direction;
        }

        /// <summary>
        /// True when the target, or the target cell, is within the unit's range.
        /// </summary>
        internal bool w_IsTargetInRange2() {
            int range = Math.Max(1, (int)ObjectStats.V_RANGE[Type]);
            if (TargetPointer == null) {
                return Math.Max(Math.Abs(MapX - TargetX), Math.Abs(MapY - TargetY)) <= range;
            }
            return AiProc.w_GetDistance(new Point(MapX, MapY), TargetPointer) <= range;
        }

        /// <summary>
        /// Starts the action that was planned to follow the current one; false when there is
        /// none.
        /// </summary>
        internal bool w_Obj_GetNextAction(bool arg) {
            if (ActionToDo2 == CurrentAction || ActionToDo2 == e_Action.e_Action_Empty) {
                return false;
            }
            w_SetActionToDo(ActionToDo2);
            return true;
        }

        /// <summary>
        /// One blow: half the type's damage and up to as much again at random; each level of the
        /// player's weapons (arrows for archers) adds two.
        /// </summary>
        internal byte w_CalculateDamage() {
            int level = Type == 8 || Type == 9 ? LevelProc.V_LEVEL_DATA.V_ARROW_LEVEL[PlayerId] : LevelProc.V_LEVEL_DATA.V_SWORD_LEVEL[PlayerId];
            int damage = ObjectStats.V_ATTACK2[Type] + 2 * (level & 0x7f);
            return (byte)(damage / 2 + GameProc.w_Random(0) % (damage - damage / 2 + 1));
        }

        /// <summary>
        /// The player's idle units within sight of this one join its fight.
        /// </summary>
        internal void w_AskForHelp() {
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++) {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & (ObjectFlags.Inactive207 | ObjectFlags.IsInside)) == 0 && obj.PlayerId == PlayerId && obj.Type < ObjectTypes.Mud
                    && obj.Type != 2 && obj.Type != 3 && obj.CurrentAction == e_Action.e_Action_Stop
                    && Math.Max(Math.Abs(obj.MapX - MapX), Math.Abs(obj.MapY - MapY)) <= 4) {
                    ActionProc.w_PerformActionPlan(obj, TargetPointer.MapY, TargetPointer, TargetPointer.MapX, e_Action.e_Action_Attack1);
                }
            }
        }

        /// <summary>
        /// The cell two steps away from the attacker, kept on the map.
        /// </summary>
        internal void w_FindRetreatPoint(s_Object attacker, Point point) {
            point.X = (short)Math.Clamp(MapX + 2 * Math.Sign(MapX - attacker.MapX), 0, 63);
            point.Y = (short)Math.Clamp(MapY + 2 * Math.Sign(MapY - attacker.MapY), 0, 63);
        }

        /// <summary>
        /// At the building it was sent to: a worker goes into an unbuilt site that nobody builds
        /// yet, and builds it; otherwise it hands over the gold or lumber it carries, counted in
        /// the level's totals, then goes back to its mine while that has gold left, or to the
        /// forest cell it cut, or stops.
        /// </summary>
        internal void sub_1CD50() {
            var site = TargetPointer as s_Structure;
            if (site != null && (site.Flags & ObjectFlags.AlreadyProduced) == 0 && site.field_4E == 0) {
                w_EnterBuilding();
                site.field_4E = 1;
                site.w_StartWork(site.Type, 20, e_Action.e_Action_BuildInside);
                return;
            }
            if ((ResourcesFlag_old & 128) != 0) {
                LevelProc.V_LEVEL_DATA.V_GOLD[PlayerId] += GameActions.ActionHarvest.GOLD_PER_TRIP;
                LevelProc.V_COUNTERS.V_TOTAL_GOLD_MINED[PlayerId] += GameActions.ActionHarvest.GOLD_PER_TRIP;
                LeftBarProc.V_REFRESH_LEFTBAR = true;
            } else if ((ResourcesFlag_old & 32) != 0) {
                LevelProc.V_LEVEL_DATA.V_LUMBER[PlayerId] += GameActions.ActionHarvest.LUMBER_PER_TRIP;
                LevelProc.V_COUNTERS.V_TOTAL_LUMBER_CROPPED[PlayerId] += GameActions.ActionHarvest.LUMBER_PER_TRIP;
                LeftBarProc.V_REFRESH_LEFTBAR = true;
            }
            bool lumber = (ResourcesFlag_old & 160) == 32;
            ResourcesFlag_old = 0;
            if (LastTarget != null && (LastTarget.Flags & ObjectFlags.Inactive207) == 0 && LastTarget.Type == 50) {
                ActionProc.w_PerformActionPlan(this, 0, LastTarget, 0, e_Action.e_Action_Harvest);
            } else if (lumber) {
                ActionProc.w_PerformActionPlan(this, BuildingY, null, BuildingX, e_Action.e_Action_Harvest);
            } else {
                w_SetActionToDo(e_Action.e_Action_Stop);
            }
        }

        /// <summary>
        /// Into the target building: off the map, out of sight and out of the selections.
        /// </summary>
        internal void w_EnterBuilding() {
            MapProc.w_RemoveObjectFromMap(this);
            LevelProc.SortedList.w_SortList_Remove(this);
            WIP.Game.Selection.w_Unselect(this);
            Flags |= ObjectFlags.IsInside;
        }

        /// <summary>
        /// Out of the building on the first free cell around it; false when there is none.
        /// </summary>
        internal bool w_LeaveBuilding(s_Object building) {
            Point size = ObjectStats.V_SIZE[building.Type];
            for (int y = building.MapY - 1; y <= building.MapY + size.Y; y++) {
                for (int x = building.MapX - 1; x <= building.MapX + size.X; x++) {
                    if (x < 0 || y < 0 || x >= 64 || y >= 64 || LevelProc.V_OBJECT_MAP_PTR[x, y] != null
                        || LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(x, y, (LogicTypes)972)) {
                        continue;
                    }
                    Flags &= ~ObjectFlags.IsInside;
                    MapX = (short)x;
                    MapY = (short)y;
                    PosX = (short)(x * 16);
                    PosY = (short)(y * 16);
                    MapProc.w_PutObjectToMap(this);
                    LevelProc.SortedList.w_SortList_Add(this);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After the target is destroyed: the unit lets it go.
        /// </summary>
        internal void sub_2207C() {
            TargetPointer = null;
            ResponseTarget = null;
        }
    }
}
