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

        internal static s_Bullet w_FindFreeBullet()
        {
            throw new NotImplementedException();
        }

        internal static void w_GenerateBullet(s_Unit unit)
        {
            throw new NotImplementedException();
        }

        internal static void sub_24B88(bool code)
        {
            throw new NotImplementedException();
        }
    }
}
