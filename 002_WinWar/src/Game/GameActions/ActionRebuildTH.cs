/*
 * A plan step that has a unit place a new object of type 40 or 41 at its target tile. It pays
 * through BuildingProc first, then creates the object. If creation fails, it calls the payment
 * routine again with false. On success it plans a Repair action on the new object. ExecuteAction
 * only logs a message and returns false.
 */
using System;
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
	internal class ActionRebuildTH : AnimationErrorAction
	{
		internal override bool ExecuteAction(s_Object obj, int arg)
		{
			ErrorProc.w_PrintConsole("dispatch:5");
			return false;
		}

		internal override void PlanAction(s_Object obj)
		{
			// Stop is set first, so every early return leaves the unit idle.
			obj.w_SetActionToDo(e_Action.e_Action_Stop);
			// The low bit of the unit's type picks the result: type 3 gives 41, type 2 gives 40.
			byte type = (byte)(40 + (obj.Type & 0x01));
			string result = BuildingProc.w_PayForBuilding(obj.PlayerId, true, type);
			// A non-empty string is a failure message, and only player 0 sees it on screen.
			if (!string.IsNullOrEmpty(result))
			{
				if (obj.PlayerId == 0)
				{
					MapFrameProc.w_PrepareMessage(result, 36);
				}
				return;
			}
			s_Object o = ObjectsContainer.w_CreateUnit(obj.TargetX * 16, obj.TargetY * 16, type, obj.PlayerId);
			if (o == null)
			{
				if (obj.PlayerId == 0)
				{
					MapFrameProc.w_PrepareMessage("Cannot create unit", 36);
				}
				BuildingProc.w_PayForBuilding(obj.PlayerId, false, type);
				return;
			}
			ActionProc.w_PerformActionPlan(obj, 0, o, 0, e_Action.e_Action_Repair);
		}
	}
}
