/*
 * Projectile action codes, implicit from 0. The blank line adds no gap, so Damage is 6 and Unused
 * is 7.
 */
namespace WinWar.Game.Enums
{
    public enum e_BulletAction
    {
        e_BulletAction_Empty,

        e_BulletAction_Fly,

        e_BulletAction_Catapult,

        e_BulletAction_Poision,

        e_BulletAction_Fireball,

        e_BulletAction_Stop,


        e_BulletAction_Damage,

        e_BulletAction_Unused
    }
}
