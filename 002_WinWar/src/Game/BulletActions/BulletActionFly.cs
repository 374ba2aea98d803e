/*
 * Advances a flying bullet along its route direction by a per-type step and counts down the
 * remaining distance in field_16's low 13 bits. When the step would take the distance below zero,
 * the bullet switches to the damage action.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionFly : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			int deltaX = 0;
			int deltaY = 0;
			bullet.field_10.w_GetRouteDirection(ref deltaX, ref deltaY);
			byte offset = BulletStats.V_BULLET_SOMETHING3[(int)bullet.Type];
			bullet.PosX += (short)(deltaX * offset);
			bullet.PosY += (short)(deltaY * offset);
			int d = (bullet.field_16 & 0x1FFF) - offset;
			if (d < 0)
			{
				bullet.Action = Game.Enums.e_BulletAction.e_BulletAction_Damage;
				SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[6]);
			}
			else
			{
				// Keeps the top three bits and stores the new distance in the low 13. For example,
				// distance 20 with step 8 leaves 12.
				bullet.field_16 &= 0xE000;
				bullet.field_16 |= (ushort)d;
			}
			GameProc.w_Random(39u);
		}
	}
}
