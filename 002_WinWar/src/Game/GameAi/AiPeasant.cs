using System;

namespace WinWar.Game.GameAi
{
    internal class AiPeasant
    {
        internal static void w_Ai_Peasant(s_Unit unit)
        {
            throw new NotImplementedException();
        }
    }
}
