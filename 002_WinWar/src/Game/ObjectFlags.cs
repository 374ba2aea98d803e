using System;

namespace WinWar.Game
{
    /// <summary>
    /// The 16-bit flags word of an object at offset 0x20. A name with a digit tail gives its bit:
    /// Selection0 is bit 0, Inactive207 is bit 7, Super_20D is bit 13 and Super_20F bit 15.
    /// </summary>
    [Flags]
    public enum ObjectFlags
    {
        None = 0,

        Selection0 = 1,

        SkipAnimation = 2,

        Corpse = 8,

        Unknown_10 = 0x10,

        AlreadyProduced = 0x20,

        Inactive207 = 0x80,

        /// <summary>
        /// The same bit as Inactive207: a free pool slot.
        /// </summary>
        Inactive = Inactive207,

        Super_20D = 0x2000,

        /// <summary>
        /// The same bit as Super_20D: an object inside a building, or a corpse already raised;
        /// the map does not draw it.
        /// </summary>
        IsInside = Super_20D,

        Super_20F = 0x8000
    }
}
