/*
 * AI action bits 1, 2 and 4, which combine because the enum is [Flags].
 */
using System;

namespace WinWar.Core.Game
{
    [Flags]
    public enum e_AiAction
    {
        U1 = 1,
        ShowAttacker = 2,
        U4 = 4
    }
}
