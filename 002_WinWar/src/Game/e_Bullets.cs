namespace WinWar.Game
{
    /// <summary>
    /// Bullet and effect types, the index of BulletStats' tables and of the bullet sprites.
    /// </summary>
    public enum e_Bullets
    {
        e_Bullets_Melee,

        e_Bullets_Arrow,

        e_Bullets_Catapult,

        e_Bullets_Fireball2,

        e_Bullets_Explose,

        Unknown5,

        e_Bullets_Fire,

        e_Bullets_MagicStars,

        e_Bullets_Poision,

        e_Bullets_StructDestroying
    }
}
