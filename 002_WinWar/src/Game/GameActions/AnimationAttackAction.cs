/*
 * Shared attack logic for unit actions. AnimateAction delivers a hit: types whose bullet is not
 * Melee fire a bullet, and types 10 to 14 spend mana to do so. Melee types damage the target
 * object or a wall tile directly. sub_1143C is the per-step check: if sub_2EEFC returns true it
 * stops there. Otherwise it may call for help, stop types 4 and 5 when blocked, step toward a
 * response target that is out of range, or face the target and set the attack sound when mana
 * allows.
 */
using System;
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
	internal abstract class AnimationAttackAction : GameActionBase
	{
		/// <summary>
		/// Attack sound per unit type. An entry of 35 gets a random 0 to 2 added in w_DoSwordSound.
		/// </summary>
		private static byte[] V_ATTACK_SND = new byte[32]
		{
		35, 35, 0, 0, 27, 27, 35, 35, 41, 41,
		40, 40, 40, 40, 40, 35, 35, 35, 35, 38,
		0, 0, 0, 40, 0, 35, 35, 35, 35, 0,
		0, 0
		};

		/// <summary>
		/// Only entry 0 is ever read, because w_StepTowardsTarget always uses selector 0, so the
		/// step goes straight toward the target.
		/// </summary>
		private static int[] V_DIRECTION_OFFSET = new int[4] { 0, 1, -1, 0 };

		internal override void AnimateAction(s_Object obj)
		{
			s_Unit unit = (s_Unit)obj;
			if (BulletStats.V_BULLET_TYPE[unit.Type] != e_Bullets.e_Bullets_Melee)
			{
				if (unit.Type >= 10 && unit.Type <= 14)
				{
					// AI type 0 pays 5 mana per shot and other AI types pay 1, the same costs that
					// w_IsEnoughManaToAttack checks.
					if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[unit.PlayerId] == 0)
					{
						unit.Mana -= 5;
					}
					else
					{
						unit.Mana--;
					}
				}
				BulletsContainer.w_GenerateBullet(unit);
				return;
			}
			// Type 23 also spawns an explosion effect before dealing its damage.
			if (unit.Type == 23)
			{
				GameActionBase.w_MakeSpellEffect(obj, e_Bullets.e_Bullets_Explose);
			}
			byte maxDamage = unit.w_CalculateDamage();
			if (unit.TargetPointer != null)
			{
				base.ActionProc._damage.w_DoDamage(unit, unit.TargetPointer, maxDamage);
			}
			else
			{
				// With no target object, the hit goes to the wall at TargetX, TargetY.
				base.ActionProc._damage.w_DoWallDamage(obj.TargetX, obj.TargetY, maxDamage);
			}
		}

		protected void w_DoSwordSound(s_Unit unit)
		{
			int sndIndex = AnimationAttackAction.V_ATTACK_SND[unit.Type];
			if (sndIndex == 35)
			{
				// Adding rand_() % 3 turns 35 into 35, 36 or 37.
				sndIndex += (byte)(SystemProc.rand_() % 3u);
			}
			unit.SoundId = (byte)sndIndex;
		}

		protected bool w_IsEnoughManaToAttack(s_Unit unit)
		{
			// Only types 10 to 14 use mana; every other type may always attack.
			if (unit.Type < 10 || unit.Type > 14)
			{
				return true;
			}
			int manaForAttack = 1;
			if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[unit.PlayerId] == 0)
			{
				manaForAttack = 5;
			}
			if (manaForAttack <= unit.Mana)
			{
				return true;
			}
			// Out of mana: with a response target, the unit moves to the retreat point found for
			// that target and forgets it; otherwise it stops. Both paths return false, so no
			// attack happens this step.
			if (unit.ResponseTarget != null)
			{
				Point pos = new Point();
				unit.w_FindRetreatPoint(unit.ResponseTarget, pos);
				// Y is passed before the target object and X after it, the same order
				// w_StepTowardsTarget uses.
				ActionProc.w_PerformActionPlan(unit, pos.Y, null, pos.X, e_Action.e_Action_Move);
				unit.ResponseTarget = null;
			}
			else
			{
				unit.w_SetActionToDo(e_Action.e_Action_Stop);
			}
			return false;
		}

		protected bool sub_1143C(s_Unit unit, e_Action action, bool checkRange)
		{
			if (sub_2EEFC(unit, action, checkRange))
			{
				return true;
			}
			// AI type 0 units that are fighting the object they are responding to call for help.
			if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[unit.PlayerId] == 0 && unit.TargetPointer == unit.ResponseTarget)
			{
				unit.w_AskForHelp();
			}
			if (unit.Type == 4 || unit.Type == 5)
			{
				if (w_IsLancerBlocked(unit))
				{
					return true;
				}
			}
			// Out of range: the unit chases only if it has a response target and the next tile is
			// free. Otherwise it stops.
			if (!unit.w_IsTargetInRange2())
			{
				if (unit.ResponseTarget != null && w_StepTowardsTarget(unit))
				{
					return true;
				}
				unit.w_SetActionToDo(e_Action.e_Action_Stop);
			}
			else
			{
				if (w_IsEnoughManaToAttack(unit))
				{
					unit.Direction = unit.w_DirectionToTarget();
					w_DoSwordSound(unit);
				}
			}
			// Every path returns true, including the paths that stop the unit.
			return true;
		}

		private bool w_IsLancerBlocked(s_Unit unit)
		{
			// The unit stops when the target is nearer than the AiProc.byte_511E0[1] threshold.
			if (AiProc.w_GetDistance(new Point(unit.MapX, unit.MapY), unit.TargetPointer) < AiProc.byte_511E0[1])
			{
				unit.w_SetActionToDo(e_Action.e_Action_Stop);
				return true;
			}
			// counter is how many hostile objects are tolerated. AI type 0 stops on the first one
			// found, and other AI types stop on the third.
			int counter = 0;
			if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[unit.PlayerId] != 0)
			{
				counter = 2;
			}
			// Scans a 5 by 5 tile area centred on the target, clipped to the 64 by 64 map. endX
			// and startY are the top-left corner, and startX is reused as the exclusive right
			// edge, then the bottom edge. A target at x 1 gives columns 0 to 3; a target at x 62
			// gives columns 60 to 63.
			int startX = unit.TargetPointer.MapX;
			int endX = unit.TargetPointer.MapX - 2;
			int startY = unit.TargetPointer.MapY - 2;
			int areaWidth = 5;
			int areaHeight = 5;
			startX += 3;
			if (endX < 0)
			{
				areaWidth = startX;
				endX = 0;
			}
			else
			{
				if (startX >= 64)
				{
					areaWidth = 64 - endX;
				}
			}
			startX = areaHeight;
			int tmpStartY = startY;
			startX += tmpStartY;
			if (tmpStartY < 0)
			{
				areaHeight = startX;
				startX = 0;
				startY = 0;
			}
			else
			{
				if (startX >= 64)
				{
					startX = 64 - tmpStartY;
					areaHeight = startX;
				}
			}
			if (areaHeight <= 0)
			{
				return false;
			}
			for (int ix = 0; ix < areaHeight; ix++)
			{
				for (int i = 0; i < areaWidth; i++)
				{
					s_Object target = LevelProc.V_OBJECT_MAP_PTR[endX + i, startY + ix];
					// Empty tiles are skipped. Only objects whose owner has alliance value 0
					// toward the unit's owner are counted.
					if (target != null && RouteProc.V_ALLIANCES[unit.PlayerId][target.PlayerId] == 0)
					{
						counter--;
						if (counter == -1)
						{
							unit.w_SetActionToDo(e_Action.e_Action_Stop);
							return true;
						}
					}
				}
			}
			return false;
		}

		private bool w_StepTowardsTarget(s_Unit unit)
		{
			// Faces the target and tries the adjacent tile in that direction.
			unit.Direction = unit.w_DirectionToTarget();
			byte directionOffsetSelector = 0;
			byte directionFinal = (byte)((unit.Direction + AnimationAttackAction.V_DIRECTION_OFFSET[directionOffsetSelector]) & 7);
			int newX = unit.MapX + SpritesAnimation.V_DIRECTION_PXL_X[directionFinal];
			int newY = unit.MapY + SpritesAnimation.V_DIRECTION_PXL_Y[directionFinal];
			// The step is planned only if the tile is on the map and w_CheckMapPoint returns false
			// for the four logic flags.
			if (newX >= 0 && newX < 64 && newY >= 0 && newY < 64 && !LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(newX, newY, LogicTypes.e_Unk8 | LogicTypes.e_Unk4 | LogicTypes.e_Unk2 | LogicTypes.e_Unk1))
			{
				ActionProc.w_PerformActionPlan(unit, newY, null, newX, e_Action.e_Action_Move);
				return true;
			}
			return false;
		}
	}
}
