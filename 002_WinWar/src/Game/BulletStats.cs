namespace WinWar.Game
{
    /// <summary>
    /// The tables of each bullet type, and the bullet type each object type shoots. The values
    /// are plain ones: archers shoot arrows and catapults stones that hit an area; the others
    /// strike directly. Fireballs fall on their point, poison stays on its cells, the building
    /// smoke and fire (types 5 and 6) go on showing, and other effects show once, then end.
    /// </summary>
    internal class BulletStats
    {
        internal static e_Bullets[] V_BULLET_TYPE = new e_Bullets[52];

        /// <summary>
        /// The bullet action (e_BulletAction) each bullet type takes after its first step.
        /// </summary>
        internal static byte[] V_BULLET_PROCESS_PROC = { 5, 1, 2, 4, 5, 0, 0, 5, 3, 5, 5, 5 };
        internal static ushort[] V_BULLET_SOMETHING2 = new ushort[12];

        /// <summary>
        /// The pixels a flying bullet moves each step.
        /// </summary>
        internal static byte[] V_BULLET_SOMETHING3 = { 0, 8, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        internal static byte[] V_IS_BULLET_SPLASH = { 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// The animation of each bullet action, by e_BulletAction: a step, or for an ending effect
        /// (Stop) its showing.
        /// </summary>
        internal static byte[] V_BULLET_SPEED = { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 };

        static BulletStats()
        {
            V_BULLET_TYPE[4] = V_BULLET_TYPE[5] = e_Bullets.e_Bullets_Catapult;
            V_BULLET_TYPE[8] = V_BULLET_TYPE[9] = e_Bullets.e_Bullets_Arrow;
        }
    }
}
