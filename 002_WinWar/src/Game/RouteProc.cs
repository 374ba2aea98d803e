/*
 * Plans a route of up to 20 single-cell steps on the 64 by 64 logic map for a unit and stores it
 * as direction bytes in obj.Route. w_PlanRoute first traces the straight line to the target with
 * w_TraceDirectRoute. If that line is blocked, it follows the obstacle's edge with
 * w_FindRouteWithRotation, turning one way and then the other, shortens each result with
 * w_GetPlannedRouteLength and keeps the shorter one. Otherwise it falls back to the free part of
 * the straight line. All helpers share the static start, target, busy-cell mask and the
 * V_PLANNED_ROUTE scratch grid, so each one depends on the state left by the call before it in
 * w_PlanRoute.
 */
using System;
using WinWar.Core;
using WinWar.Core.Game;

namespace WinWar.Game
{
    class RouteProc
    {
        /// <summary>
        /// Start and target cells of the route being planned; set by w_PlanRoute and read by every
        /// search helper.
        /// </summary>
        private static Point V_ROUTE_POINT_FROM = new Point();
        private static Point V_ROUTE_POINT_TO = new Point();
        /// <summary>
        /// Scratch grid with two bytes per map cell at offset (y * 64 + x) * 2. Byte 0 holds the
        /// direction chosen by the edge-following search and the shortcut pass. Byte 1 holds the
        /// straight-line direction written by w_TraceDirectRoute, which also copies it into byte 0.
        /// </summary>
        internal static WarStream V_PLANNED_ROUTE;
        /// <summary>
        /// Chebyshev distance from start to target, used by w_CheckDistanceMax to reject detours
        /// that end too far away.
        /// </summary>
        private static int V_DISTANCE_TO_TARGET;
        /// <summary>
        /// Logic-map bits that make a cell count as blocked; in cells holding units of allied
        /// players, or units that w_Route_IgnoreObject accepts, the Unit bit is removed for that
        /// cell only.
        /// </summary>
        private static LogicTypes V_BUSY_CELL_CRITERIA;
        /// <summary>
        /// Last cell of the straight line that was still free, and the direction used to step into
        /// it; the edge-following search starts from here. A direction of 254 means none has been
        /// recorded yet.
        /// </summary>
        private static Point V_LAST_FREE_POINT = new Point();
        private static byte V_LAST_FREE_DIRECTION;
        /// <summary>
        /// Row of V_ALLIANCES in use: a nonzero entry at a player id lets the search pass through
        /// that player's units.
        /// </summary>
        private static byte[] V_PLAYERS_ALLIANCES;
        internal static byte[][] V_ALLIANCES = new byte[][] { new byte[] { 0, 1, 1, 1, 0 }, new byte[] { 1, 0, 0, 0, 0 }, new byte[] { 1, 0, 0, 0, 0 }, new byte[] { 1, 0, 0, 0, 0 }, new byte[] { 0, 0, 0, 0, 0 } };
        /// <summary>
        /// Indexed by direction * 8 + next direction: an entry above 7 means the two moves cannot
        /// be merged, otherwise it is the single direction that replaces them.
        /// </summary>
        static byte[] V_ROUTE_SHORTCUTS = {
                  255, 255,   1,   2, 253,   6,   7, 255,
                  255, 255, 255, 254,   2, 253,   0, 254,
                    1, 255, 255, 255,   3,   4, 253,   0,
                    2, 254, 255, 255, 255, 254,   4, 253,
                  253,   2,   3, 255, 255, 255,   5,   6,
                    6, 253,   4, 254, 255, 255, 255, 254,
                    7,   0, 253,   4,   5, 255, 255, 255,
                  255, 254,   0, 253,   6, 254, 255, 255
        };

        internal static bool w_PlanRoute(s_Unit obj)
        {
            // A slot other than 254 at the current index means the previous plan still has steps
            // left, so nothing is replanned.
            if (obj.RoutePointIndex < 20)
            {
                if (obj.Route[obj.RoutePointIndex] != 254)
                    return true;
            }
            V_ROUTE_POINT_FROM.Assign(new Point() { X = obj.MapX, Y = obj.MapY });
            V_ROUTE_POINT_TO.Assign(new Point() { X = obj.TargetX, Y = obj.TargetY });
            obj.RoutePointIndex = 0;
            V_DISTANCE_TO_TARGET = w_GetMaxDistance(V_ROUTE_POINT_FROM, V_ROUTE_POINT_TO);
            // Default blocking mask; for players whose V_AI_TYPE entry is nonzero, on units other
            // than types 2 and 3 with no response target, wall bits are removed from it.
            V_BUSY_CELL_CRITERIA = (LogicTypes)972;
            if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[obj.PlayerId] != 0
                && obj.Type != 2
                && obj.Type != 3
                && obj.ResponseTarget == null)
            {
                if (LevelProc.V_LEVEL_DATA.TilesetResource == 198)
                {
                    V_BUSY_CELL_CRITERIA &= ~LogicTypes.YourWall;
                    V_BUSY_CELL_CRITERIA &= ~LogicTypes.EnemyWall;
                }
                else if (obj.InvisibleCounter == 0)
                {
                    V_BUSY_CELL_CRITERIA = (LogicTypes)((int)V_BUSY_CELL_CRITERIA & ~(int)s_Object.V_ENEMY_WALL[obj.PlayerId]);
                }
            }
            // V_MAX_DEPTH first selects the alliance row (4 by default, the player's own id for an
            // attack-position order with no response target) and is then reused by
            // w_TraceDirectRoute as the count of free straight-line steps.
            int V_MAX_DEPTH = 4;
            if (obj.ActionToDo2 == e_Action.e_Action_AttackPosition && obj.ResponseTarget == null)
                V_MAX_DEPTH = obj.PlayerId;
            V_PLAYERS_ALLIANCES = V_ALLIANCES[V_MAX_DEPTH];
            // Runs over the cells around the target before any trace; the same pass runs again
            // with ~LogicTypes.RouteData after the route is written.
            w_ClearTargetArea((LogicTypes)(-1), obj.TargetPointer);
            bool routeFound = false;
            Point routeEnd = new Point();
            // The direct trace returns false only when the line is blocked before the 20th free
            // step; otherwise the straight line is used as is.
            if (!w_TraceDirectRoute(ref V_MAX_DEPTH, (LogicTypes)(-1)) && V_MAX_DEPTH < 20)
            {
                routeEnd.X = V_ROUTE_POINT_TO.X;
                routeEnd.Y = V_ROUTE_POINT_TO.Y;
                // 32767 stands for no route yet, so it passes the > 4 test below and any second
                // result counts as shorter.
                int routeLength = 32767;
                // First try follows the obstacle with rotation -1; its end point is accepted only
                // if it is at most 8 cells farther from the target than the start was.
                if (w_FindRouteWithRotation(-1, routeEnd))
                    if (!w_CheckDistanceMax(routeEnd))
                    {
                        // Shortcut merging runs before the copy, so obj.Route receives the merged
                        // directions.
                        routeLength = w_GetPlannedRouteLength(routeEnd);
                        w_WriteRouteToUnit(obj, routeEnd, 0, routeLength);
                        routeFound = true;
                    }
                // A first detour of 4 steps or fewer is kept without trying the other side.
                if (routeLength > 4)
                {
                    // Retracing restores the straight-line bytes and V_LAST_FREE_POINT that the
                    // first search overwrote, so the second search starts from the same cell and
                    // direction.
                    w_TraceDirectRoute(ref V_MAX_DEPTH, (LogicTypes)(-1));
                    routeEnd.X = V_ROUTE_POINT_TO.X;
                    routeEnd.Y = V_ROUTE_POINT_TO.Y;
                    // Second try turns the other way and replaces the first only with a strictly
                    // shorter length.
                    if (w_FindRouteWithRotation(1, routeEnd))
                        if (!w_CheckDistanceMax(routeEnd))
                            if (w_GetPlannedRouteLength(routeEnd) < routeLength)
                            {
                                w_WriteRouteToUnit(obj, routeEnd, 0, routeLength);
                                routeFound = true;
                            }
                }
                if (!routeFound)
                {
                    // Neither detour qualified: the unit walks the straight line (byte 1) for the
                    // V_MAX_DEPTH free steps counted, stopping before the first blocking cell.
                    w_TraceDirectRoute(ref V_MAX_DEPTH, (LogicTypes)(-1));
                    w_WriteRouteToUnit(obj, V_ROUTE_POINT_TO, 1, V_MAX_DEPTH);
                    routeFound = true;
                }
            }
            else
            {
                w_WriteRouteToUnit(obj, V_ROUTE_POINT_TO, 1, V_MAX_DEPTH);
                routeFound = true;
            }
            // Repeats the trace and the target-area pass with ~LogicTypes.RouteData as the reset
            // mask; obj.Route already holds the plan, so the scratch grid contents no longer
            // matter.
            w_TraceDirectRoute(ref V_MAX_DEPTH, ~LogicTypes.RouteData);
            w_ClearTargetArea(~LogicTypes.RouteData, obj.TargetPointer);
            if (!routeFound)
                return false;
            // Puts the first step's cell into routeEnd; false if the written route is empty.
            return w_ApplyRoutePoint(obj, routeEnd);
        }

        /// <summary>
        /// Computes the next step cell into nextPoint. Only if that cell is free under the default
        /// mask does it turn the unit toward it and advance RoutePointIndex; a blocked cell leaves
        /// the index unchanged so the same step is tried again later.
        /// </summary>
        internal static bool w_DirectionFromRoute(s_Unit obj, Point nextPoint)
        {
            w_ApplyRoutePoint(obj, nextPoint);
            if (LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(nextPoint.X, nextPoint.Y, (LogicTypes)972))
                return false;
            obj.Direction = obj.Route[obj.RoutePointIndex];
            obj.RoutePointIndex++;
            return true;
        }

        /// <summary>
        /// Copies up to 20 directions from V_PLANNED_ROUTE into obj.Route by walking from the start
        /// cell; routeOffset 0 reads the detour bytes, 1 the straight-line bytes. Slots after
        /// numberOfSteps or after reaching pt get 254, e.g. numberOfSteps 3 gives three directions,
        /// then seventeen 254s.
        /// </summary>
        private static void w_WriteRouteToUnit(s_Object obj, Point pt, int routeOffset, int numberOfSteps)
        {
            Point current = new Point();
            current.X = V_ROUTE_POINT_FROM.X;
            current.Y = V_ROUTE_POINT_FROM.Y;
            for (int i = 0; i < 20; i++)
            {
                if (i < numberOfSteps)
                {
                    if (current.X != pt.X || current.Y != pt.Y)
                    {
                        int cellOffset = (current.Y * 64 + current.X) * 2;
                        obj.Route[i] = V_PLANNED_ROUTE.ReadByte(cellOffset + routeOffset);
                        current.X += SpritesAnimation.V_DIRECTION_PXL_X[obj.Route[i]];
                        current.Y += SpritesAnimation.V_DIRECTION_PXL_Y[obj.Route[i]];
                        continue;
                    }
                }
                obj.Route[i] = 254;
            }
        }

        /// <summary>
        /// Chebyshev distance, matching eight-way moves where a diagonal step counts as one; (2,3)
        /// to (7,1) gives max(5,2) = 5.
        /// </summary>
        private static int w_GetMaxDistance(Point p1, Point p2)
        {
            int x = p1.X - p2.X;
            int y = p1.Y - p2.Y;
            if (x < 0) x = -x;
            if (y < 0) y = -y;
            if (x > y)
                return x;
            else
                return y;
        }
        
        /// <summary>
        /// Writes into pt the cell one step from the unit's map position along the current route
        /// slot, without advancing the index; false when the index is past the 20 slots or the slot
        /// holds 254.
        /// </summary>
        internal static bool w_ApplyRoutePoint(s_Unit obj, Point pt)
        {
            if (obj.RoutePointIndex >= 20) return false;
            if (obj.Route[obj.RoutePointIndex] == 254) return false;
            pt.X = (short)(obj.MapX + SpritesAnimation.V_DIRECTION_PXL_X[obj.Route[obj.RoutePointIndex]]);
            pt.Y = (short)(obj.MapY + SpritesAnimation.V_DIRECTION_PXL_Y[obj.Route[obj.RoutePointIndex]]);
            return true;
        }

        /// <summary>
        /// Decides whether an object in a cell may be ignored as an obstacle. Inactive objects
        /// qualify only when their type is 31 or less. Active ones qualify only while moving or
        /// going inside, with none of the 61440 bits in BuildingFlags_old and no SkipAnimation
        /// flag.
        /// </summary>
        internal static bool w_Route_IgnoreObject(s_Object obj)
        {
            if ((obj.Flags & ObjectFlags.Inactive207) != 0)
            {
                return obj.Type <= 31;
            }
            if (obj.CurrentAction != e_Action.e_Action_Move
                && obj.CurrentAction != e_Action.e_Action_GoInside)
            {
                return false;
            }
            else if ((obj.BuildingFlags_old & 61440) != 0)
                return false;
            if ((obj.Flags & ObjectFlags.SkipAnimation) != 0)
                return false;
            return true;
        }

        /// <summary>
        /// Follows the obstacle edge from V_LAST_FREE_POINT, scanning neighbours in
        /// rotationDirection order (+1 or -1) for at most 99 moves, and writes each chosen
        /// direction into byte 0 of V_PLANNED_ROUTE. It fails on leaving the map, on reaching the
        /// route start, or when all eight neighbours are blocked. It succeeds on reaching a cell
        /// that IsUnreachableDirectRoute reports, or after 99 moves, with the end cell in routeEnd.
        /// </summary>
        private static bool w_FindRouteWithRotation(int rotationDirection, Point routeEnd)
        {
            Point current = new Point();
            current.Assign(V_LAST_FREE_POINT);
            byte direction = V_LAST_FREE_DIRECTION;
            byte nextDirection = 0;
            // After each move the scan start turns back three positions; with the turn at the loop
            // top, the next scan begins two positions behind the last move, e.g. rotation +1 after
            // moving in direction 2 gives (2 - 3) & 7 = 7, then 0.
            int backStep = rotationDirection * 3;
            int x = 0;
            int y = 0;
            int sideX = 0;
            int sideY = 0;
            for (int i = 1; i < 100; i++)
            {
                direction = (byte)((rotationDirection + direction) & 7);
                byte startDirection = direction;
                bool found = false;
                do
                {
                    x = SpritesAnimation.V_DIRECTION_PXL_X[direction] + current.X;
                    y = SpritesAnimation.V_DIRECTION_PXL_Y[direction] + current.Y;
                    // A neighbour off the 64 by 64 map aborts the whole search, not just this
                    // direction.
                    if (x >= 64 || y >= 64 || x < 0 || y < 0)
                        return false;
                    LogicTypes criteria = V_BUSY_CELL_CRITERIA;
                    if (LevelProc.V_LOGIC_MAP_PTR.IsActiveObject(x, y))
                    {
                        s_Object cellObject = LevelProc.V_OBJECT_MAP_PTR[y * 64 + x];
                        if (V_PLAYERS_ALLIANCES[cellObject.PlayerId] != 0 || w_Route_IgnoreObject(cellObject))
                            criteria &= ~LogicTypes.Unit;
                    }
                    nextDirection = (byte)((rotationDirection + direction) & 7);
                    if (!LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y, criteria))
                    {
                        // Reaching the start cell means the search has looped back around the
                        // obstacle.
                        if (LevelProc.V_LOGIC_MAP_PTR.IsStartOfRoute(x, y))
                            return false;
                        found = true;
                        break;
                    }
                    direction = nextDirection;
                } while (direction != startDirection);
                if (!found)
                    return false;
                V_PLANNED_ROUTE.WriteByte((current.Y * 64 + current.X) * 2, direction);
                // On such a cell, if CheckMapPoint2 reports no U17 bit the method returns true
                // with routeEnd untouched, so the caller keeps the target as the end; otherwise
                // the search stops at this cell.
                if (LevelProc.V_LOGIC_MAP_PTR.IsUnreachableDirectRoute(x, y))
                {
                    if (!LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y, LogicTypes.U17))
                        return true;
                    else
                        break;
                }
                // Also stops when the next neighbour in the turning order from the current cell is
                // a cell reported by IsUnreachableDirectRoute, so the detour ends beside it.
                sideX = SpritesAnimation.V_DIRECTION_PXL_X[nextDirection] + current.X;
                sideY = SpritesAnimation.V_DIRECTION_PXL_Y[nextDirection] + current.Y;
                if (sideX < 64 && sideY < 64 && sideX >= 0 && sideY >= 0 && LevelProc.V_LOGIC_MAP_PTR.IsUnreachableDirectRoute(sideX, sideY))
                    break;
                else
                {
                    current.X = (short)x;
                    current.Y = (short)y;
                    direction = (byte)((direction - backStep) & 7);
                }
            }
            routeEnd.X = (short)x;
            routeEnd.Y = (short)y;
            return true;
        }

        /// <summary>
        /// Walks the straight line from start to target via s_Direction, writing each step's
        /// direction into both bytes of the cell it leaves (direction * 257 puts the same value in
        /// both). Until the first blocked cell other than the target, it counts free cells into
        /// numberOfSteps and records the last free cell and direction. After that, every further
        /// cell gets SetDirectRoute. Returns true if the line is clear or at 20 free steps, which
        /// ends the trace early.
        /// </summary>
        private static bool w_TraceDirectRoute(ref int numberOfSteps, LogicTypes resetTypes)
        {
            s_Direction line = new s_Direction();
            Point current = new Point();
            int stepX = 0;
            int stepY = 0;
            line.sub_1DF0C(V_ROUTE_POINT_FROM, V_ROUTE_POINT_TO);
            bool isClear = true;
            V_LAST_FREE_POINT.Assign(V_ROUTE_POINT_FROM);
            V_LAST_FREE_DIRECTION = 254;
            current.Assign(V_ROUTE_POINT_FROM);
            numberOfSteps = 0;
            LevelProc.V_LOGIC_MAP_PTR.SetStartOfRoute(current.X, current.Y);
            LevelProc.V_LOGIC_MAP_PTR.ResetCell(current.X, current.Y, resetTypes);
            do
            {
                byte routeDirection = line.w_GetRouteDirection(ref stepX, ref stepY);
                // Seeds the direction with the first step so the edge search has one even if the
                // very first cell is blocked.
                if (V_LAST_FREE_DIRECTION == 254)
                    V_LAST_FREE_DIRECTION = routeDirection;
                ushort packedDirections = (ushort)(routeDirection * 257);
                V_PLANNED_ROUTE.WriteUInt16((current.Y * 64 + current.X) * 2, packedDirections);
                current.X += (short)stepX;
                current.Y += (short)stepY;
                if (isClear)
                {
                    LogicTypes criteria = V_BUSY_CELL_CRITERIA;
                    if (LevelProc.V_LOGIC_MAP_PTR.IsActiveObject(current.X, current.Y))
                    {
                        s_Object cellObject = LevelProc.V_OBJECT_MAP_PTR[current.Y * 64 + current.X];
                        if (V_PLAYERS_ALLIANCES[cellObject.PlayerId] != 0 || w_Route_IgnoreObject(cellObject))
                            criteria &= ~LogicTypes.Unit;
                    }
                    if (LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(current.X, current.Y, criteria))
                    {
                        // A blocked target cell does not mark the line as blocked.
                        if (current.X != V_ROUTE_POINT_TO.X || current.Y != V_ROUTE_POINT_TO.Y)
                            isClear = false;
                    }
                    else
                    {
                        V_LAST_FREE_POINT.Assign(current);
                        V_LAST_FREE_DIRECTION = routeDirection;
                        numberOfSteps = numberOfSteps + 1;
                        if (numberOfSteps >= 20)
                            return true;
                    }
                }
                if (!isClear)
                {
                    LevelProc.V_LOGIC_MAP_PTR.SetDirectRoute(current.X, current.Y);
                    LevelProc.V_LOGIC_MAP_PTR.ResetCell(current.X, current.Y, resetTypes);
                }
            } while (current.X != V_ROUTE_POINT_TO.X || current.Y != V_ROUTE_POINT_TO.Y);
            return isClear;
        }

        /// <summary>
        /// True when pt is more than 8 cells farther from the target than the start was; with a
        /// start distance of 10, an end at 19 is rejected and one at 18 is kept.
        /// </summary>
        private static bool w_CheckDistanceMax(Point pt)
        {
            return V_DISTANCE_TO_TARGET + 8 < w_GetMaxDistance(pt, V_ROUTE_POINT_TO);
        }

        /// <summary>
        /// Applies SetTypes and ResetCell to each map cell of the target object's footprint grown
        /// by one cell on each side, or to a 3 by 3 square around the target point when there is no
        /// target object. Cells off the map are skipped. An object at (10,5) of size 2 by 2 covers
        /// x 9 to 12 and y 4 to 7.
        /// </summary>
        private static void w_ClearTargetArea(LogicTypes resetTypes, s_Object target)
        {
            int width = 0;
            int height = 0;
            int left = 0;
            int top = 0;
            if (target != null)
            {
                left = target.MapX - 1;
                top = target.MapY - 1;
                width = ObjectStats.V_SIZE[target.Type].X + 2;
                height = ObjectStats.V_SIZE[target.Type].Y + 2;
            }
            else
            {
                left = V_ROUTE_POINT_TO.X - 1;
                top = V_ROUTE_POINT_TO.Y - 1;
                width = 3;
                height = 3;
            }
            for (int i = left; i < left + width; i++)
            {
                for (int j = top; j < top + height; j++)
                {
                    if (i < 64 && j < 64 && i >= 0 && j >= 0)
                    {
                        LevelProc.V_LOGIC_MAP_PTR.SetTypes(i, j, (LogicTypes)0xC000);
                        LevelProc.V_LOGIC_MAP_PTR.ResetCell(i, j, resetTypes);
                    }
                }
            }
        }


        /// <summary>
        /// Follows byte 0 from the start to targetPoint and merges each pair of consecutive moves
        /// that V_ROUTE_SHORTCUTS replaces with one, rewriting the first cell and jumping past the
        /// middle one. Passes repeat until one makes no change, and that pass's step count is
        /// returned. The walk ends only on reaching targetPoint, so the byte-0 chain must lead
        /// there.
        /// </summary>
        private static int w_GetPlannedRouteLength(Point targetPoint)
        {
            int shortened = 0;
            int length = 0;
            do
            {
                shortened = 0;
                length = 0;
                Point pt = new Point();
                pt.Assign(V_ROUTE_POINT_FROM);
                Point pt1 = new Point();
                while (true)
                {
                    if (pt.X == targetPoint.X && pt.Y == targetPoint.Y)
                        break;
                    length++;
                    byte direction = V_PLANNED_ROUTE.ReadByte((pt.Y * 64 + pt.X) * 2);
                    pt1.X = (short)(pt.X + SpritesAnimation.V_DIRECTION_PXL_X[direction]);
                    pt1.Y = (short)(pt.Y + SpritesAnimation.V_DIRECTION_PXL_Y[direction]);
                    // This move lands on the target, so there is no next cell to merge with.
                    if (pt1.X == targetPoint.X)
                        if (pt1.Y == targetPoint.Y)
                            break;
                    byte nextDirection = V_PLANNED_ROUTE.ReadByte((pt1.Y * 64 + pt1.X) * 2);
                    direction = V_ROUTE_SHORTCUTS[direction * 8 + nextDirection];
                    if (direction > 7)
                        pt.Assign(pt1);
                    else
                    {
                        V_PLANNED_ROUTE.WriteByte((pt.Y * 64 + pt.X) * 2, direction);
                        shortened = 1;
                        pt.X = (short)(pt1.X + SpritesAnimation.V_DIRECTION_PXL_X[nextDirection]);
                        pt.Y = (short)(pt1.Y + SpritesAnimation.V_DIRECTION_PXL_Y[nextDirection]);
                    }
                }
            } while (shortened != 0);
            return length;
        }
    }
}
