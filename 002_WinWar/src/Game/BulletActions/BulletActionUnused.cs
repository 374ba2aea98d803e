/*
 * An action that only prints a console message and leaves the bullet unchanged.
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionUnused : BulletActionBase
	{
		internal override void Process(s_Bullet bullet)
		{
			ErrorProc.w_PrintConsole("bullet:6");
		}
	}
}
