/*
 * Executes an attack on the caster's target by choosing melee or ranged and passing the choice to
 * sub_1143C. Types 10 to 14, which ActionStop gives to AiMagic, always count as ranged. Other
 * types are melee when their range is 1 or less.
 */
using System;
using WinWar.Core.Game;
using WinWar.Game.BulletActions;
using WinWar.Game.Enums;
using WinWar.Game.GameAi;
using WinWar.Game.GameObjects;
using WinWar.Game;

namespace WinWar.Game.GameActions
{
    internal class ActionRelativeAttack : AnimationAttackAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            bool isMelee = false;
            if (obj.Type >= 10 && obj.Type <= 14)
            {
                isMelee = false;
            }
            else
            {
                isMelee = ObjectStats.V_RANGE[obj.Type] <= 1;
            }
            return this.sub_1143C((s_Unit)obj, e_Action.e_Action_sub_20FAC, isMelee);
        }

        internal override void PlanAction(s_Object obj)
        {
            // This action is only executed from an existing plan and never planned directly.
            throw new NotSupportedException();
        }
    }
}
