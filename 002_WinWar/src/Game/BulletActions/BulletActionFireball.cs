/*
 * Drops a fireball onto its target again and again. field_18 counts landings, and its 0x80 bit
 * marks that the next tick should lift the fireball back to 120 pixels above the target. Each
 * landing shows an explosion, deals splash damage and plays the sound.
 */
using System;
using WinWar.Core;
using WinWar.Game.Enums;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionFireball : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			// This test comes before the 0x80 test. After a landing makes the count 3, the next
			// tick clears the bit and the tick after ends the bullet.
			if (bullet.field_18 == 3)
			{
				bullet.Flags = BulletFlags.Inactive;
				return;
			}
			if ((bullet.field_18 & 0x80) != 0)
			{
				bullet.PosY = (short)(bullet.TargetY - 120);
				bullet.field_18 &= 127;
				return;
			}
			else
			{
				// The fireball falls 4 pixels per tick, so a drop from 120 pixels above takes 30
				// ticks.
				bullet.PosY += 4;
				if (bullet.TargetY > bullet.PosY)
				{
					return;
				}
				bullet.PosY = bullet.TargetY;
				bullet.field_18++;
				bullet.field_18 |= 0x80;
			}
			BulletsProc.w_ShowEffect(bullet.PosX, bullet.PosY, e_Bullets.e_Bullets_Explose);
			Damage.w_SplashDamage(bullet, true, 3, 3, true, 32);
			w_ProcessBulletSound(bullet);
		}
	}
}
