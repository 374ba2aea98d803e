/*
 * Resolves a bullet's impact. It plays the bullet's sound, then applies either splash damage or
 * single-target damage. With no target object it damages the wall at the target tile instead.
 * Catapult shots also add an explosion effect, and then the bullet is deactivated.
 */
using WinWar.Core;
using WinWar.Game.Enums;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
    internal class BulletActionDamage : BulletActionBase
    {
        internal override void Process(s_Bullet bullet)
        {
            w_ProcessBulletSound(bullet);
            if (BulletStats.V_IS_BULLET_SPLASH[(int)bullet.Type] != 0)
            {
                Damage.w_SplashDamage(bullet, true, 3, 3, true, ObjectStats.V_ATTACK2[4]);
            }
            else
            {
                if (bullet.Target != null)
                {
                    // The attacker is cast to s_Unit, so this path expects a unit as the shooter.
                    Damage.w_DoDamage((s_Unit)bullet.Attacker, bullet.Target, bullet.Damage);
                }
                else
                {
                    // Target coordinates are pixels; dividing by 16 gives the map tile.
                    Damage.w_DoWallDamage(bullet.TargetX / 16, bullet.TargetY / 16, bullet.Damage);
                }
            }
            if (bullet.Type == e_Bullets.e_Bullets_Catapult)
            {
                BulletsProc.w_ShowEffect(bullet.PosX, bullet.PosY, e_Bullets.e_Bullets_Explose);
            }
            // A single impact ends the bullet; nothing keeps it active after damage.
            bullet.Flags = BulletFlags.Inactive;
        }
    }
}
