/*
 * Applies combat damage. w_DoDamage lowers an object's health, or on a lethal hit scores the kill
 * and destroys the object through the ActionProc given at construction. w_SplashDamage spreads a
 * bullet's damage over a grid of cells around its position, weakening it away from the centre cell
 * and on some object types, and sends empty cells to w_DoWallDamage. Wall tiles keep hit points in
 * the top five bits of their map word; when these run out, sub_2C2C4 steps the tile to its next
 * frame and redraws it if it is on screen.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;
using static WinWar.Game.RouteProc;

namespace WinWar.Game
{
    internal class DamageProc
    {
        private ActionProc _actionProc;
        internal DamageProc(ActionProc actionProc)
        {
            _actionProc = actionProc;
        }

        /// <summary>
        /// The response target is recorded before the armour and zero-damage checks, so a blocked
        /// or harmless hit still provokes a reaction. A hit equal to the remaining health kills:
        /// with health 10, damage 10 destroys the object and damage 9 leaves 1.
        /// </summary>
        internal void w_DoDamage(s_Unit attacker, s_Object target, byte damage)
        {
            if ((target.Flags & ObjectFlags.Inactive207) != 0)
            {
                return;
            }

            w_SetResponseTarget(target, attacker);

            if (target.UnholyArmorCounter != 0)
            {
                return;
            }

            if (damage == 0)
            {
                return;
            }

            if (damage >= target.Health)
            {
                // Types below Mud count as units and the rest as structures, each with its own
                // score call and per-attacker tally.
                if (target.Type < ObjectTypes.Mud)
                {
                    ScoreProc.w_KillUnit(attacker.PlayerId, (s_Unit)target);
                    LevelProc.V_COUNTERS.V_UNITS_KILLED[attacker.PlayerId]++;
                }
                else
                {
                    ScoreProc.w_DestroyStruct(attacker.PlayerId, (s_Structure)target);
                    LevelProc.V_COUNTERS.V_STRUCTS_DESTROYED[attacker.PlayerId]++;
                }

                _actionProc.w_DestroyObject(target);

                attacker.sub_2207C();
            }
            else
            {
                target.Health -= damage;
            }
        }

        internal void w_SplashDamage(s_Bullet bullet, bool isCentred, int sizeX, int sizeY, bool hitsWalls, byte damage)
        {
            // Positions are in 16ths of a cell. A bullet at PosX 100 is in cell 6, so with sizeX 3
            // the covered columns are 5 to 7.
            int cornerX = bullet.PosX / 16 - sizeX / 2;
            int cornerY = bullet.PosY / 16 - sizeY / 2;

            for (int j = 0; j < sizeY; j++)
            {
                for (int i = 0; i < sizeX; i++)
                {
                    int x = cornerX + i;
                    int y = cornerY + j;

                    if (y >= 0 && y < 64 && x >= 0 && x < 64)
                    {
                        var newDamage = damage;
                        if (isCentred)
                        {
                            // Only grid position (1,1) keeps full damage and the others get a
                            // quarter; that is the middle cell only when the grid is 3×3.
                            if (j != 1 || i != 1)
                            {
                                newDamage = (byte)(damage / 4);
                            }
                        }

                        s_Object target = LevelProc.V_OBJECT_MAP_PTR[y * 64 + x];
                        if (target != null)
                        {
                            // Objects typed Mud through 50 take a further quarter: 40 damage
                            // off-centre becomes 10, then 2.
                            if (target.Type >= ObjectTypes.Mud && target.Type <= 50)
                            {
                                newDamage = (byte)(newDamage / 4);
                            }

                            if (target != bullet.Attacker)
                            {
                                w_DoDamage((s_Unit)bullet.Attacker, target, newDamage);
                            }
                        }
                        else
                        {
                            if (hitsWalls)
                            {
                                w_DoWallDamage(x, y, newDamage);
                            }
                        }
                    }
                }
            }
        }

        internal void w_DoWallDamage(int targetX, int targetY, int damage)
        {
            if (targetX < 0 || targetX >= 64 || targetY < 0 || targetY >= 64) return;

            if (!LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(targetX, targetY, LogicTypes.LogicType12))
            {
                return;
            }
            
            // The damage is halved plus one and capped at 20: 10 becomes 6, and 50 becomes 26,
            // which is capped to 20.
            damage = damage / 2 + 1;

            if (damage > 20)
            {
                damage = 20;
            }

            // The top five bits of the tile word hold hit points (0..31); the low eleven bits hold
            // the tile frame.
            int hitPoints = LevelProc.V_MAP_TILES[targetX, targetY] >> 11;

            hitPoints -= damage;
            if (hitPoints <= 0)
            {
                sub_2C2C4(targetX, targetY);
                // Since damage is at most 20, the remainder after adding 20 is never negative: 5
                // hit points hit for 6 advance the frame and leave 19.
                hitPoints += 20;
            }

            LevelProc.V_MAP_TILES[targetX, targetY] = (ushort)(LevelProc.V_MAP_TILES[targetX, targetY] & 0x7ff);

            hitPoints <<= 11;
            LevelProc.V_MAP_TILES[targetX, targetY] = (ushort)(LevelProc.V_MAP_TILES[targetX, targetY] | hitPoints);
        }

        /// <summary>
        /// Changes map tile to the next frame.
        /// </summary>
        private void sub_2C2C4(int x, int y)
        {
            // Turns the tile into an index relative to the tile set base; the table lookup then
            // uses the following index. With base 100 and tile 130, frame 30 becomes 31.
            int frame = LevelProc.V_MAP_TILES[x, y] & 0b_0000_0111_1111_1111;
            frame -= MapResources.word_5A442;

            if (MapResources.dword_5A434.Length <= frame)
            {
                return;
            }

            frame += 1;

            int entryOffset = frame * MapResources.dword_5A434.Size;

            int entry = MapResources.dword_55150.ReadUInt16(entryOffset * 2 + 2);

            int tile = entry & 0b_0000_1111_1111_1111;

            // An entry naming the same index means there is no further stage, so the tile is left
            // unchanged.
            if (frame == tile)
            {
                return;
            }

            tile += MapResources.word_5A442 - 1;

            // Keeps the hit-point bits from the old word so the caller's later rewrite of those
            // bits still applies to the new tile.
            tile |= (LevelProc.V_MAP_TILES[x, y] & 0xF800);

            LevelProc.V_MAP_TILES[x, y] = (ushort)tile;

            if ((entry & 0x1000) == 0)
            {
                LevelProc.V_LOGIC_MAP_PTR.ResetCell(x, y, LogicTypes.LogicAccessTile);
            }

            // Flag 0x2000 also advances the cells above and below that are on the map. Clearing
            // word_55206 during the calls stops them cascading further, so only direct neighbours
            // change.
            if (word_55206 != 0 && (entry & 0x2000) != 0)
            {
                word_55206 = 0;

                if (y > 0)
                    sub_2C2C4(x, y - 1);
                if (y < 63)
                    sub_2C2C4(x, y + 1);

                word_55206 = 1;
            }

            // Only cells inside the 16×12 window starting at the scroll position are redrawn; the
            // others change in the map data alone.
            if (x < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X)
            {
                return;
            }

            if (y < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y)
            {
                return;
            }

            if (x > LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + 15)
            {
                return;
            }

            if (y > LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + 11)
            {
                return;
            }

            MapResources.w_DrawMapCell(tile, x, y);
        }

        /// <summary>
        /// Gate for the neighbour step in sub_2C2C4: 1 lets a cell change its vertical neighbours,
        /// and it is held at 0 while those neighbours are processed.
        /// </summary>
        private static int word_55206 = 1;

        /// <summary>
        /// Acts only when the alliance table entry for the target and attacker pair is nonzero. It
        /// keeps the first live attacker and replaces it only once that one is gone or inactive.
        /// </summary>
        private void w_SetResponseTarget(s_Object target, s_Object attacker)
        {
            if (V_ALLIANCES[target.PlayerId][attacker.PlayerId] != 0)
            {
                if (target.Flags.HasFlag(ObjectFlags.Inactive207))
                {
                    return;
                }

                if (target.ResponseTarget == null || target.ResponseTarget.Flags.HasFlag(ObjectFlags.Inactive207))
                {
                    target.ResponseTarget = attacker;
                }
            }
        }

    }
}
