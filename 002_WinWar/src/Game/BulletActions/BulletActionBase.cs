/*
 * Abstract base for the per-tick bullet behaviours. Each subclass handles one bullet in Process
 * and can use the shared Damage helper and the sound routine below.
 */
using System;
using WinWar.Core;
using WinWar.Game.Enums;
using WinWar.Game.GameObjects;

namespace WinWar.Game.BulletActions
{
	internal abstract class BulletActionBase
	{
		internal DamageProc Damage;

		internal abstract void Process(s_Bullet bullet);

		protected void w_ProcessBulletSound(s_Bullet bullet)
		{
			ushort soundId = BulletStats.V_BULLET_SOMETHING2[(int)bullet.Type];
			if (soundId == 0)
			{
				return;
			}
			// The high bit means the sound plays only when the bullet carries damage. The bit is
			// cleared to get the phrase id.
			if ((soundId & 0x8000) != 0)
			{
				if (bullet.Damage == 0)
				{
					return;
				}
				soundId = (ushort)(soundId & 0x7FFF);
			}
			SoundProc.w_DoObjectSound((e_Phrases)soundId, bullet.Target);
		}
	}
}
