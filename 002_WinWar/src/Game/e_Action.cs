/*
 * Unit action codes numbered implicitly from zero: movement and combat first, then building and
 * economy work, then spells, then a few states. Because each value comes from its position,
 * inserting a member renumbers every later one.
 */
namespace WinWar.Game
{
    public enum e_Action
    {
        e_Action_Empty,
        
        e_Action_Dead,

        e_Action_Stop,

        e_Action_Move,

        e_Action_Attack1,

        e_Action_Attack2,

        e_Action_AttackPosition,

        e_Action_AttackWall,

        e_Action_RelativeAttack,

        e_Action_BuildInside,

        e_Action_Harvest,

        e_Action_Return,

        e_Action_GoInside,

        e_Action_GoOutside,

        e_Action_Repair,

        e_Action_Train,

        e_Action_Upgrade,

        /// <summary>
        /// Spell actions form one contiguous block, from Healing at 17 to CloudOfPosion at 27.
        /// </summary>
        e_Action_Healing,

        e_Action_FarSeeing,

        e_Action_Invisibility,

        e_Action_RaiseDead,

        e_Action_UnholyArmor,

        e_Action_SummonWaterElemental,

        e_Action_SummonDaemon,

        e_Action_SummonSpiders,

        e_Action_SummonScorpions,

        e_Action_RainOfFire,

        e_Action_CloudOfPosion,

        /// <summary>
        /// Nothing is 28, a different value from Empty at 0.
        /// </summary>
        e_Action_Nothing,

        e_Action_Wounded,

        e_Action_RebuildTH,

        e_Action_Wait,

        e_Action_sub_20FAC
    }
}
