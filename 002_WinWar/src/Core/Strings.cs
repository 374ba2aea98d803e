/*
 * String constants of the game: the data and config file names, the binary read mode, the message
 * for missing game data, and the names of units, buildings and places. All are const, so each use
 * gets the text itself, and a change here changes every place that uses it.
 */
namespace WinWar.Core
{
    /// <summary>
    /// The file names the game opens and the texts it shows.
    /// </summary>
    internal static class Strings
    {
        internal const string aData_war = "DATA.WAR";
        internal const string aConfig_war = "CONFIG.WAR";
        /// <summary>
        /// C-style fopen mode for reading binary, the same mode SaveFile passes to
        /// FileProc.w_FileOpen.
        /// </summary>
        internal const string aRb_0 = "rb";
        /// <summary>
        /// The text for when the game data file cannot be found.
        /// </summary>
        internal const string aYouDoNotHaveTh = "You do not have the game data file.";

        /// <summary>
        /// Names of the units, from the soldiers and workers through the named characters to the
        /// creatures.
        /// </summary>
        internal const string aFootman = "Footman";
        internal const string aGrunt_0 = "Grunt";
        internal const string aPeasant_0 = "Peasant";
        internal const string aPeon_0 = "Peon";
        internal const string aCatapult = "Catapult";
        internal const string aKnight_0 = "Knight";
        internal const string aRaider_0 = "Raider";
        internal const string aArcher = "Archer";
        internal const string aSpearman = "Spearman";
        internal const string aConjurer = "Conjurer";
        internal const string aWarlock = "Warlock";
        internal const string aCleric = "Cleric";
        internal const string aNecrolyte = "Necrolyte";
        internal const string aMedivh = "Medivh";
        internal const string aLothar = "Lothar";
        internal const string aWounded = "Wounded";
        internal const string aGriselda = "Griselda";
        internal const string aGarona = "Garona";
        internal const string aOgre = "Ogre";
        internal const string aDragon = "Dragon";
        internal const string aSpider = "Spider";
        internal const string aSlime = "Slime";
        internal const string aElemental = "Elemental";
        internal const string aScorpion = "Scorpion";
        internal const string aBrigand = "Brigand";
        internal const string aSkeleton = "Skeleton";
        internal const string aDaemon = "Daemon";
        /// <summary>
        /// Names of the buildings.
        /// </summary>
        internal const string aFarm = "Farm";
        internal const string aBarracks = "Barracks";
        internal const string aChurch = "Church";
        internal const string aTemple = "Temple";
        internal const string aTower = "Tower";
        internal const string aTownHall = "Town Hall";
        internal const string aMill = "Mill";
        internal const string aStables = "Stables";
        internal const string aKennel = "Kennel";
        internal const string aBlacksmith = "Blacksmith";
        /// <summary>
        /// Names of places and the gold mine, not of units.
        /// </summary>
        internal const string aStormwind = "Stormwind";
        internal const string aBlackRock = "Black Rock";
        internal const string aGoldMine = "Gold Mine";
    }
}
