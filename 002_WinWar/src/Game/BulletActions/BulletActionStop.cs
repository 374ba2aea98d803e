/*
 * Ends a bullet at once by marking it inactive.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionStop : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			bullet.Flags = BulletFlags.Inactive;
		}
	}
}
