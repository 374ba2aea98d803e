using System;

namespace WinWar.Game.GameAi
{
    internal class AiAttack
    {
        internal static void sub_298A0(s_Object obj)
        {
            throw new NotImplementedException();
        }
    }
}
