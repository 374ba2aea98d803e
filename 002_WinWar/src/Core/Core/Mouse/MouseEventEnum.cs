/*
 * Mouse event bits, one power of two each, so several can combine in one value.
 */
using System;

namespace WinWar.Core.Core.Mouse
{
    [Flags]
    public enum MouseEventEnum
    {
        Move = 1,
        LeftButtonDown = 2,
        LeftButtonUp = 4,
        RightButtonDown = 8,
        RightButtonUp = 0x10, 
        DoubleClick = 0x20
    }
}
