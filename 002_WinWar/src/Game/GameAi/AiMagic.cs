using System;

namespace WinWar.Game.GameAi
{
    internal class AiMagic
    {
        internal static void w_Ai_MagicUnit(s_Unit unit)
        {
            throw new NotImplementedException();
        }
    }
}
