using System;
using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// What idle units and the computer players do.
    /// </summary>
    internal class AiProc
    {
        internal static BuildingFlags[] word_51DE6 = new BuildingFlags[2];
        internal static byte[] byte_511E0 = new byte[2];

        internal static int w_GetDistance(Point point, s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal static bool w_FindAiTarget(s_Unit unit, bool arg, e_Action action)
        {
            throw new NotImplementedException();
        }

        internal static void w_Ai_MeleeUnit(s_Unit unit)
        {
            throw new NotImplementedException();
        }

        internal static void sub_11990(s_Structure building)
        {
            throw new NotImplementedException();
        }
    }
}
