using System;
using WinWar.Core;

namespace WinWar.Game.GameObjects
{
    /// <summary>
    /// The bullet pool: 100 records of 38 bytes.
    /// </summary>
    internal class BulletsContainer
    {
        internal static ObjectArray<s_Bullet> V_BULLETS_PTR;

        /// <summary>
        /// The first inactive bullet slot, or null when all 100 are in flight.
        /// </summary>
        internal static s_Bullet w_FindFreeBullet()
        {
            for (int i = 0; i < V_BULLETS_PTR.Lenght; i++)
            {
                if (V_BULLETS_PTR[i].Flags == BulletFlags.Inactive)
                {
                    return V_BULLETS_PTR[i];
                }
            }
            return null;
        }

        internal static void w_GenerateBullet(s_Unit unit)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// After a saved pool is read back: the bullets keep their targets as pool codes, so
        /// only the plain fields, which a save does not hold, start afresh.
        /// </summary>
        internal static void sub_24B88(bool code)
        {
            for (int i = 0; i < V_BULLETS_PTR.Lenght; i++)
            {
                V_BULLETS_PTR[i].field_10 = new Core.Game.s_Direction();
            }
        }
    }
}
