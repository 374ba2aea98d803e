namespace WinWar.Game.GameAi
{
    /// <summary>
    /// A computer player's planned attack: an idle unit with a planned target goes for it.
    /// </summary>
    internal class AiAttack
    {
        internal static void sub_298A0(s_Object obj)
        {
            s_Object target = obj.PlannedAction.Target;
            obj.PlannedAction.Target = null;
            obj.PlannedAction.Flag = 0;
            if (target != null && (target.Flags & ObjectFlags.Inactive207) == 0)
            {
                ActionProc.w_PerformActionPlan(obj, target.MapY, target, target.MapX, e_Action.e_Action_Attack1);
            }
        }
    }
}
