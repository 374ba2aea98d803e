namespace WinWar.Game
{
    /// <summary>
    /// The tables of each bullet type, and the bullet type each object type shoots.
    /// </summary>
    internal class BulletStats
    {
        internal static e_Bullets[] V_BULLET_TYPE = new e_Bullets[52];
        internal static byte[] V_BULLET_PROCESS_PROC = new byte[12];
        internal static ushort[] V_BULLET_SOMETHING2 = new ushort[12];
        internal static byte[] V_BULLET_SOMETHING3 = new byte[12];
        internal static byte[] V_IS_BULLET_SPLASH = new byte[12];
        internal static byte[] V_BULLET_SPEED = new byte[12];
    }
}
