/*
 * Drifts a poison cloud with the wind each tick. It deals splash damage until LifeTime reaches 0
 * or the cloud leaves the 0 to 1023 pixel area.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionPoision : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			bullet.PosX += ActionProc.V_WIND_DIRECTION_X;
			bullet.PosY += ActionProc.V_WIND_DIRECTION_Y;
			// The ushort cast turns negative positions into large values, so one comparison
			// rejects both edges.
			if ((ushort)bullet.PosX < 1024 && (ushort)bullet.PosY < 1024)
			{
				Damage.w_SplashDamage(bullet, false, 3, 3, false, 5);
				bullet.LifeTime--;
				if (bullet.LifeTime > 0)
				{
					return;
				}
			}
			bullet.Flags = BulletFlags.Inactive;
		}
	}
}
