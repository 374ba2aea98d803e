using System;

namespace WinWar.Core.WIP.Core
{
    /// <summary>
    /// The technology bits of a level, read from its first four bytes.
    /// </summary>
    [Flags]
    public enum e_Technologies : uint
    {
    }
}
