using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.BulletActions;

namespace WinWar.Game.GameObjects
{
    /// <summary>
    /// The bullet pool: 100 records of 38 bytes.
    /// </summary>
    internal class BulletsContainer
    {
        internal static ObjectArray<s_Bullet> V_BULLETS_PTR;

        /// <summary>
        /// The class that moves each bullet action on, by e_BulletAction.
        /// </summary>
        internal static BulletActionBase[] V_BULLET_ACTIONS;

        /// <summary>
        /// The first inactive bullet slot, or null when all 100 are in flight.
        /// </summary>
        internal static s_Bullet w_FindFreeBullet()
        {
            for (int i = 0; i < V_BULLETS_PTR.Length; i++)
            {
                if (V_BULLETS_PTR[i].Flags == BulletFlags.Inactive)
                {
                    return V_BULLETS_PTR[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The unit shoots its bullet from its centre at its target, or at its target cell; the
        /// bullet carries one blow of the unit's damage.
        /// </summary>
        internal static void w_GenerateBullet(s_Unit unit)
        {
            s_Bullet bullet = w_FindFreeBullet();
            if (bullet == null)
            {
                return;
            }
            var from = new Point((short)(unit.PosX + 8), (short)(unit.PosY + 8));
            var to = new Point((short)(unit.TargetX * 16 + 8), (short)(unit.TargetY * 16 + 8));
            if (unit.TargetPointer != null)
            {
                to.X = (short)(unit.TargetPointer.PosX + ObjectStats.V_PIXEL_SIZE[unit.TargetPointer.Type].X / 2);
                to.Y = (short)(unit.TargetPointer.PosY + ObjectStats.V_PIXEL_SIZE[unit.TargetPointer.Type].Y / 2);
            }
            bullet.Type = BulletStats.V_BULLET_TYPE[unit.Type];
            bullet.Flags = BulletFlags.Active;
            bullet.Action = Enums.e_BulletAction.e_BulletAction_Empty;
            bullet.PosX = from.X;
            bullet.PosY = from.Y;
            bullet.TargetX = to.X;
            bullet.TargetY = to.Y;
            bullet.Direction = unit.Direction;
            bullet.SpriteOffset = 0;
            bullet.field_10 = new s_Direction();
            bullet.field_10.sub_1DF0C(from, to);
            bullet.field_16 = (ushort)(bullet.field_10.OffsetMax & 0x1FFF);
            bullet.field_18 = (byte)(bullet.field_10.OffsetMax / 8 + 1);
            bullet.Damage = unit.w_CalculateDamage();
            bullet.Attacker = unit;
            bullet.Target = unit.TargetPointer;
            SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[0]);
        }

        /// <summary>
        /// One game cycle of every bullet in flight: its animation goes on, and when the animation
        /// ends its action takes the next step; an action that started no other animation starts
        /// its own again.
        /// </summary>
        internal static void w_ProcessBullets()
        {
            for (int i = 0; i < V_BULLETS_PTR.Length; i++)
            {
                s_Bullet bullet = V_BULLETS_PTR[i];
                if (bullet.Flags == BulletFlags.Inactive || !SpritesAnimation.w_AnimateObject(bullet))
                {
                    continue;
                }
                ushort script = bullet.SpriteAnimationPointer;
                V_BULLET_ACTIONS[(int)bullet.Action].Process(bullet);
                if (bullet.SpriteAnimationPointer == script && bullet.Flags != BulletFlags.Inactive)
                {
                    SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[(int)bullet.Action]);
                }
            }
        }

        /// <summary>
        /// The bullets keep their attackers and targets as pool codes already; their flight
        /// (field_10) goes into spare bytes of the record before a save (code set) and comes back
        /// after a saved pool is read.
        /// </summary>
        internal static void sub_24B88(bool code)
        {
            for (int i = 0; i < V_BULLETS_PTR.Length; i++)
            {
                s_Bullet bullet = V_BULLETS_PTR[i];
                if (code)
                {
                    bullet.WriteInt16(16, bullet.field_10.Filed0);
                    bullet.WriteInt16(18, bullet.field_10.OffsetMax);
                    bullet.WriteInt16(20, bullet.field_10.OffsetMin);
                    bullet.WriteUInt16(32, bullet.field_10.Flags);
                }
                else
                {
                    bullet.field_10 = new s_Direction { Filed0 = bullet.ReadInt16(16), OffsetMax = bullet.ReadInt16(18), OffsetMin = bullet.ReadInt16(20), Flags = bullet.ReadUInt16(32) };
                }
            }
        }
    }
}
