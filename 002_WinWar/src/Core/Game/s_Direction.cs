/*
 * Turns the offset between two grid points into one of eight direction codes and steps along a
 * straight line between them. w_TwoPointsDirection gives one code for a whole offset. sub_1DF0C
 * stores the line's lengths and signs, so that repeated w_GetRouteDirection calls return one
 * Bresenham-style unit step each.
 */
using System;

namespace WinWar.Core.Game
{
    class s_Direction
    {
        public short Filed0;
        public short OffsetMax;
        public short OffsetMin;
        public ushort Flags;

        /// <summary>
        /// Indexed as row * 3 + column, where row and column are 0, 1 or 2 for a negative, zero or
        /// positive Y and X step. 0 is -Y, 2 is +X, 4 is +Y and 6 is -X.
        /// </summary>
        static byte[] V_DIRECTIONS = {
            7, 0, 1,
            6, 0, 2,
            5, 4, 3,
            0, 0, 0
        };

        /// <summary>
        /// Flag 0x4000 means the X offset is non-negative, 0x2000 means the Y offset is, and 0x8000
        /// means X is the longer axis. Filed0 starts at half the longer length, and at least 1.
        /// </summary>
        internal void sub_1DF0C(Point pointFrom, Point pointTo)
        {
            OffsetMax = (short)(pointTo.X - pointFrom.X);
            if (OffsetMax >= 0)
            {
                this.Flags |= 0x4000;
            }
            else
            {
                this.Flags &= 0xBFFF;
                OffsetMax = (short)-OffsetMax;
            }

            OffsetMin = (short)(pointTo.Y - pointFrom.Y);
            if (OffsetMin >= 0)
            {
                this.Flags |= 0x2000;
            }
            else
            {
                this.Flags &= 0xDFFF;
                OffsetMin = (short)-OffsetMin;
            }

            if (OffsetMax >= OffsetMin)
            {
                this.Flags |= 0x8000;
            }
            else
            {
                this.Flags &= 0x7FFF;

                short tmp = OffsetMin;
                OffsetMin = OffsetMax;
                OffsetMax = tmp;
            }

            this.Filed0 = (short)(OffsetMax / 2);
            if (this.Filed0 == 0)
                this.Filed0 = 1;
        }

        internal static byte w_TwoPointsDirection(int fromX, int fromY, int toX, int toY)
        {
            int offX = 0;
            int offXForRouteCost = toX - fromX;
            if (offXForRouteCost >= 0)
            {
                offX = 2;
            }
            else
            {
                offX = 0;
                offXForRouteCost = -offXForRouteCost;
            }

            int offY = toY - fromY;
            int offYForRouteCost = 0;
            if (offY >= 0)
            {
                offYForRouteCost = 2;
            }
            else
            {
                offYForRouteCost = 0;
                offY = -offY;
            }


            // The shorter axis counts only when it reaches half the longer one. From (0,0) to
            // (10,3), 10 halves to 5, which exceeds 3, so the row is 1 and the code is 2. To
            // (10,6) the row stays 2 and the code is 3.
            if (offXForRouteCost >= offY)
            {
                // Horiz
                offXForRouteCost /= 2;

                if (offXForRouteCost == 0)
                    offXForRouteCost = 1;

                if (offXForRouteCost > offY)
                    offYForRouteCost = 1;
            }
            else
            {
                // Vert
                offY /= 2;

                if (offY == 0)
                    offY = 1;

                if (offY > offXForRouteCost)
                    offX = 1;
            }

            return V_DIRECTIONS[offYForRouteCost * 3 + offX];
        }

        /// <summary>
        /// Both ref values are overwritten with the step. After sub_1DF0C from (0,0) to (4,2), the
        /// first call gives (1,1) and code 3, and the second gives (1,0) and code 2.
        /// </summary>
        internal byte w_GetRouteDirection(ref int offX, ref int offY)
        {
            offY = -1;
            offX = 0;

            Filed0 -= OffsetMin;

            if (Filed0 <= 0)
            {
                offX -= 1;
                Filed0 += OffsetMax;
            }

            if ((Flags & 0x8000) != 0)
            {
                int tmp = offX;
                offX = offY;
                offY = tmp;
            }

            if ((Flags & 0x4000) != 0)
                offX = -offX;

            if ((Flags & 0x2000) != 0)
                offY = -offY;

            return V_DIRECTIONS[(offY + 1) * 3 + (offX + 1)];
        }
    }
}
