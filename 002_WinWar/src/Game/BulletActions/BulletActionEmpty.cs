/*
 * Starts a newly spawned bullet or effect: clears Unk2, switches to the action named for its type,
 * and sets the speed for that action. Explosion effects also play their sound here.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionEmpty : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			bullet.Flags &= ~BulletFlags.Unk2;
			bullet.Action = (Game.Enums.e_BulletAction)BulletStats.V_BULLET_PROCESS_PROC[(int)bullet.Type];
			SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[(int)bullet.Action]);
			if (bullet.Type == e_Bullets.e_Bullets_Explose)
			{
				w_ProcessBulletSound(bullet);
			}
		}
	}
}
