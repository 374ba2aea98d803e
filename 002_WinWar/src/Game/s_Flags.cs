namespace WinWar.Game
{
    /// <summary>
    /// Names of object flags as the touch input tests them.
    /// </summary>
    public static class s_Flags
    {
        /// <summary>
        /// An object that can be selected: one that is made, as every object the box selection
        /// takes from the map is (a site being built is not).
        /// </summary>
        public const ObjectFlags SELECTABLE = ObjectFlags.AlreadyProduced;
    }
}
