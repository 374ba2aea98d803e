/*
 * Spawns effect bullets. Both creators take a free slot from BulletsContainer, set the Empty
 * action with speed table entry 0, and give up silently when no slot is free. The stars effect
 * also plays a sound when it is on screen.
 */
using System;
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal class BulletsProc
	{
		/// <summary>
		/// Returns null when no slot is free, so a caller may get no effect.
		/// </summary>
		internal static s_Bullet w_ShowEffect(short x, short y, e_Bullets effect)
		{
			s_Bullet bullet = BulletsContainer.w_FindFreeBullet();
			if (bullet == null)
			{
				return null;
			}
			bullet.Type = effect;
			bullet.Flags = BulletFlags.Active;
			bullet.Action = Game.Enums.e_BulletAction.e_BulletAction_Empty;
			bullet.PosX = x;
			bullet.PosY = y;
			bullet.Direction = 0;
			bullet.SpriteOffset = 0;
			// Entry 0 of the speed table matches the Empty action set just above.
			SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[0]);
			if (effect == e_Bullets.e_Bullets_MagicStars)
			{
				w_DoStarsSound(x, y);
			}
			return bullet;
		}

		internal static void w_DoStarsSound(int x, int y)
		{
			// Converts pixels to tiles. The check below plays the sound only for tiles inside the
			// 16 by 12 window that starts at the map scroll position, because the bounds +15 and
			// +11 are inclusive.
			x /= 16;
			y /= 16;
			if (x >= LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X && y >= LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y && x <= LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + 15 && y <= LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + 11)
			{
				SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_MagicStars, null);
			}
		}

		internal static void w_MakeStructExplosion(s_Object obj)
		{
			s_Bullet bullet = BulletsContainer.w_FindFreeBullet();
			if (bullet == null)
			{
				return;
			}
			bullet.Type = e_Bullets.e_Bullets_StructDestroying;
			bullet.Flags = BulletFlags.Active;
			bullet.Action = Game.Enums.e_BulletAction.e_BulletAction_Empty;
			Point size = ObjectStats.V_SIZE[obj.Type];
			// Centres the effect on the structure: tile times 16 plus half its size in pixels,
			// lifted 8 pixels. A 2 by 2 structure at tile (10, 5) gives (176, 88).
			bullet.PosX = (short)(obj.MapX * 16 + size.X * 8);
			bullet.PosY = (short)(obj.MapY * 16 + size.Y * 8 - 8);
			bullet.Direction = 0;
			bullet.SpriteOffset = 0;
			SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[0]);
		}
	}
}
