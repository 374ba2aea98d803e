/*
 * Moves a catapult shot like any flying bullet, then picks a sprite frame from how many steps of
 * field_18 fit into the remaining distance (the low 13 bits of field_16).
 */
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletActionCatapult : BulletActionFly
	{
		private static byte[] V_CATAPULT_SPRITE_OFFSETS = new byte[8] { 0, 5, 10, 5, 0, 255, 133, 9 };

		internal override void Process(s_Bullet bullet)
		{
			base.Process(bullet);
			int hDelta = bullet.field_16 & 0x1FFF;
			int hStep = bullet.field_18;
			int i = 0;
			// Counts the whole steps: hDelta 25 and hStep 10 give i = 2 and offset 10. Reaching
			// the 255 marker returns and leaves the sprite unchanged.
			while (true)
			{
				hDelta -= hStep;
				if (hDelta < 0)
				{
					break;
				}
				i++;
				if (V_CATAPULT_SPRITE_OFFSETS[i] == 255)
				{
					return;
				}
			}
			bullet.SpriteOffset = V_CATAPULT_SPRITE_OFFSETS[i];
			GameProc.w_Random(39u);
		}
	}
}
