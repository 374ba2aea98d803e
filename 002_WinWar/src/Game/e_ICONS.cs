/*
 * Icon indices, mostly set explicitly and with gaps between them; a member with no value takes the
 * previous value plus one. Where a human and an orc icon are paired, they sit on neighbouring
 * numbers with the human one first, as with FarmH 14 and FarmO 15 or MoveH 33 and MoveO 34.
 */
namespace WinWar.Game
{
    public enum e_ICONS
    {
        e_ICONS_Peasant = 4,

        e_ICONS_Peon = 5,

        e_ICONS_CatapultH = 6,

        e_ICONS_CatapultO = 7,

        e_ICONS_Knight = 8,

        e_ICONS_Ar0xcer = 10,

        e_ICONS_FarmH = 14,

        e_ICONS_FarmO = 15,

        e_ICONS_BarracksH = 16,

        e_ICONS_BarracksO = 17,

        e_ICONS_TowerH = 18,

        e_ICONS_TownHallH = 20,

        e_ICONS_TownHallO = 21,

        e_ICONS_MillH = 22,

        e_ICONS_MillO = 23,

        e_ICONS_StablesH = 24,

        e_ICONS_BlacksmithH = 26,

        e_ICONS_ChurchH = 28,

        e_ICONS_MoveH = 33,

        e_ICONS_MoveO = 34,

        e_ICONS_Repair = 35,

        e_ICONS_Harvest = 36,

        e_ICONS_BuildBasic = 37,

        e_ICONS_BuildAdv = 38,

        e_ICONS_Return = 39,

        e_ICONS_Cancel = 40,

        e_ICONS_Wall = 41,

        e_ICONS_Road = 42,

        e_ICONS_Spider = 45,

        e_ICONS_Scorpion = 48,

        e_ICONS_Daemon = 51,

        /// <summary>
        /// Takes 52, one past e_ICONS_Daemon at 51.
        /// </summary>
        e_ICONS_WaterElemental,

        e_ICONS_ConjurerAtk = 60,

        e_ICONS_WarlcokAtk = 62,

        /// <summary>
        /// Runs on from WarlcokAtk at 62: the three Swor0xd members are 63 to 65, and Sword1O to
        /// Sword3o are 66 to 68.
        /// </summary>
        e_ICONS_Swor0xd1,

        e_ICONS_Swor0xd2,

        e_ICONS_Swor0xd3,

        e_ICONS_Sword1O,

        e_ICONS_Sword2O,

        e_ICONS_Sword3o,

        e_ICONS_Horse2 = 77,

        /// <summary>
        /// Runs on from Horse2 at 77: Horse3 is 78, the three Shiel0xd members are 79 to 81, and
        /// Shield1O to Shield3O are 82 to 84.
        /// </summary>
        e_ICONS_Horse3,

        e_ICONS_Shiel0xd1,

        e_ICONS_Shiel0xd2,

        e_ICONS_Shiel0xd3,

        e_ICONS_Shield1O,

        e_ICONS_Shield2O,

        e_ICONS_Shield3O,

        e_ICONS_RainOfFire = 88,

        e_ICONS_CloudOfPosion = 92,

        /// <summary>
        /// The cleric's and the necrolyte's spells, in free places of the icon table (the dark
        /// vision icon follows far seeing).
        /// </summary>
        e_ICONS_Healing = 93,

        e_ICONS_FarSeeing = 94,

        e_ICONS_Invisibility = 96,

        e_ICONS_RaiseDead = 97,

        e_ICONS_UnholyArmor = 98,
    }
}
