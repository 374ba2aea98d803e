namespace WinWar.Game.GameAi
{
    /// <summary>
    /// A computer player's idle spellcaster summons when it has the mana (the conjurer
    /// scorpions, the warlock spiders), and otherwise acts as a fighter.
    /// </summary>
    internal class AiMagic
    {
        internal static void w_Ai_MagicUnit(s_Unit unit)
        {
            if ((unit.Type == 10 || unit.Type == 11) && unit.Mana >= 60)
            {
                ActionProc.V_CUR_ACTION = (int)(unit.Type == 10 ? e_Action.e_Action_SummonScorpions : e_Action.e_Action_SummonSpiders);
                ActionProc.w_PerformActionPlan(unit, unit.MapY, null, unit.MapX, (e_Action)ActionProc.V_CUR_ACTION);
                return;
            }
            AiProc.w_Ai_MeleeUnit(unit);
        }
    }
}
