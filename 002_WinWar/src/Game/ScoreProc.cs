/*
 * Keeps each player's score in step with play: unit and structure gains and losses, kills and the
 * end-of-level bonus all move points between a player's entry in
 * LevelProc.V_COUNTERS.V_PLAYER_SCORES and the shared pool word_5A0CE. Awards are limited by the
 * pool and by V_CUR_LEVEL_SCORES_MAX, penalties by the player's current score, and removed points
 * go back into the pool. Each event price starts from the player's BuildingProc.V_GOLD_COST entry,
 * is scaled by the ratio of that player's count to the other players' counts, then divided by a
 * fixed factor. The unit, structure, kill and destroy handlers leave scores alone while
 * LevelProc.V_IS_LEVEL_LOADING is set. w_GetRankName turns player 0's score into a localized rank
 * title for the player's race.
 */
using WinWar.Core;
using WinWar.New;

namespace WinWar.Game
{
    internal class ScoreProc
    {
        /// <summary>
        /// local_0
        /// </summary>
        internal static int word_5A0CE;

        /// <summary>
        /// word_5A0D8
        /// </summary>
        internal static int V_CUR_LEVEL_SCORES_MAX;

        /// <summary>
        /// word_5A0DA
        /// </summary>
        internal static int V_CUR_LEVEL_SCORE_BONUS;

        /// <summary>
        /// sub_2D950_scores
        /// </summary>
        internal static void w_Scores_FinishLevel()
        {
            // Only player 0's entry is credited here. Example: a bonus of 200 on a won mission
            // becomes 700; with a score of 700 and a max of 1000 the sum 1400 is too high, so the
            // bonus is cut to 300, the score ends at 1000 and the pool drops by 300.
            int bonus = V_CUR_LEVEL_SCORE_BONUS;
            if (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_WinMission)
            {
                bonus += 500;
            }

            if (LevelProc.V_COUNTERS.V_PLAYER_SCORES[0] + bonus > V_CUR_LEVEL_SCORES_MAX)
            {
                bonus = V_CUR_LEVEL_SCORES_MAX - LevelProc.V_COUNTERS.V_PLAYER_SCORES[0];
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[0] += (ushort)bonus;
            word_5A0CE -= bonus;
        }

        internal static void w_Scores_UnitChanged(s_Object obj, int arg)
        {
            // A positive arg is a creation; zero or negative counts as a loss, and the destroyed
            // tally for the object's player is bumped before the penalty is worked out.
            if (arg > 0)
            {
                w_Scores_UnitCreated(obj);
            }
            else
            {
                LevelProc.V_COUNTERS.UnitsDestroyedCnt[obj.PlayerId]++;
                w_Scores_UnitDestroyed(obj);
            }
        }

        private static void w_Scores_UnitCreated(s_Object obj)
        {
            // Counts are read before the loading check; the enemy count is the sum over the four
            // player slots minus this player's own count.
            int unitsCount = GameProc.V_UNITS_CNT[obj.PlayerId];
            int enemyUnitsCount = w_TotalUnitsCount() - unitsCount;
            // While a level is loading, units placed by the map give no points.
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            // Zero counts are raised to 1 so the ratio below never divides by zero.
            if (unitsCount == 0)
            {
                unitsCount = 1;
            }

            if (enemyUnitsCount == 0)
            {
                enemyUnitsCount = 1;
            }

            int cost = BuildingProc.V_GOLD_COST[obj.PlayerId];
            // Only a player who outnumbers the rest gets a reduced award. Example: gold cost 400,
            // own 10, others 5 gives 400 * 5 / 10 = 200, then 200 / 4 = 50 points; with own 5 and
            // others 10 the cost stays 400 and the award is 100.
            if (unitsCount > enemyUnitsCount)
            {
                cost = cost * enemyUnitsCount / unitsCount;
            }

            cost /= 4;
            // The award can't exceed what is left in the pool; the clamp below then keeps the new
            // score at or under V_CUR_LEVEL_SCORES_MAX.
            if (cost > word_5A0CE)
            {
                cost = word_5A0CE;
            }

            int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] + cost;
            if (scores > V_CUR_LEVEL_SCORES_MAX)
            {
                cost = V_CUR_LEVEL_SCORES_MAX - LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId];
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] += (ushort)cost;
            // The points granted leave the pool, so the sum of this score and the pool stays the
            // same.
            word_5A0CE -= cost;
        }

        private static void w_Scores_UnitDestroyed(s_Object obj)
        {
            int unitsCount = GameProc.V_UNITS_CNT[obj.PlayerId];
            int enemyUnitsCount = w_TotalUnitsCount() - unitsCount;
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            if (unitsCount == 0)
            {
                unitsCount = 1;
            }

            if (enemyUnitsCount == 0)
            {
                enemyUnitsCount = 1;
            }

            int cost = BuildingProc.V_GOLD_COST[obj.PlayerId];
            // Losses shrink only when the other players outnumber this one, the mirror of the
            // award rule. Example: cost 400, own 2, others 8 gives 400 * 2 / 8 = 100, then 25
            // points lost.
            if (enemyUnitsCount > unitsCount)
            {
                cost = cost * unitsCount / enemyUnitsCount;
            }

            cost /= 4;

            int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId];
            // Capping at the current score keeps the unsigned score from going below zero.
            if (cost > scores)
            {
                cost = scores;
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] -= (ushort)cost;
            // Removed points go back into the pool for later awards.
            word_5A0CE += cost;
        }

        internal static void w_BuildingCreated(s_Object obj, int arg)
        {
            // The structure count is adjusted first, so the scoring below already sees the added
            // or removed building in its ratio.
            GameProc.V_STRUCTS_CNT_2[obj.PlayerId] += arg;
            if (arg > 0)
            {
                w_Scores_StructureCreated(obj);
            }
            else
            {
                LevelProc.V_COUNTERS.StructuresDestroyedCnt[obj.PlayerId]++;
                w_Scores_StructureDestroyed(obj);
            }
        }

        private static void w_Scores_StructureCreated(s_Object obj)
        {
            int buildCnt = GameProc.V_STRUCTS_CNT_2[obj.PlayerId];
            int enemyBuildCnt = w_TotalStructsCount() - buildCnt;
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            if (buildCnt == 0)
            {
                buildCnt = 1;
            }

            if (enemyBuildCnt == 0)
            {
                enemyBuildCnt = 1;
            }

            int cost = BuildingProc.V_GOLD_COST[obj.PlayerId];
            if (buildCnt > enemyBuildCnt)
            {
                cost = cost * enemyBuildCnt / buildCnt;
            }

            // Structures are worth half the gold cost, twice the unit rate of a quarter.
            cost /= 2;
            if (cost > word_5A0CE)
            {
                cost = word_5A0CE;
            }

            int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] + cost;
            if (scores > V_CUR_LEVEL_SCORES_MAX)
            {
                cost = V_CUR_LEVEL_SCORES_MAX - LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId];
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] += (ushort)cost;
            word_5A0CE -= cost;
        }

        private static void w_Scores_StructureDestroyed(s_Object obj)
        {
            // The ratio here uses unit counts from V_UNITS_CNT rather than structure counts.
            int unitsCount = GameProc.V_UNITS_CNT[obj.PlayerId];
            int enemyUnitsCount = w_TotalUnitsCount() - unitsCount;
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            if (unitsCount == 0)
            {
                unitsCount = 1;
            }

            if (enemyUnitsCount == 0)
            {
                enemyUnitsCount = 1;
            }

            int cost = BuildingProc.V_GOLD_COST[obj.PlayerId];
            if (enemyUnitsCount > unitsCount)
            {
                cost = cost * unitsCount / enemyUnitsCount;
            }

            // Half the cost is lost, capped at the current score, and those points return to the
            // pool.
            cost /= 2;
            int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId];
            if (cost > scores)
            {
                cost = scores;
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[obj.PlayerId] -= (ushort)cost;
            word_5A0CE += cost;
        }

        internal static void w_KillUnit(int playerId, s_Unit unit)
        {
            // The counts come from the slot given by playerId, while the score changed is the one
            // at unit.PlayerId.
            int unitsCount = GameProc.V_UNITS_CNT[playerId];
            int enemyUnitsCount = w_TotalUnitsCount() - unitsCount;
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            int cost;
            // When the killed unit belongs to playerId itself, half its gold cost is taken from
            // that score and the pool is left untouched.
            if (playerId == unit.PlayerId)
            {
                cost = BuildingProc.V_GOLD_COST[unit.PlayerId] / 2;
                if (cost > LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId])
                {
                    cost = LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId];
                }

                LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId] -= (ushort)cost;
                return;
            }

            if (unitsCount == 0)
            {
                unitsCount = 1;
            }

            if (enemyUnitsCount == 0)
            {
                enemyUnitsCount = 1;
            }

            // Otherwise the owner's gold cost is scaled by the playerId ratio and divided by 8.
            // Example: cost 800, own 6, others 3 gives 800 * 3 / 6 = 400, then 50 points, trimmed
            // by the pool and V_CUR_LEVEL_SCORES_MAX.
            cost = BuildingProc.V_GOLD_COST[unit.PlayerId];
            if (unitsCount > enemyUnitsCount)
            {
                cost = cost * enemyUnitsCount / unitsCount;
            }

            cost /= 8;
            if (cost > word_5A0CE)
            {
                cost = word_5A0CE;
            }

            int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId] + cost;
            if (scores > V_CUR_LEVEL_SCORES_MAX)
            {
                cost = V_CUR_LEVEL_SCORES_MAX - LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId];
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[unit.PlayerId] += (ushort)cost;
            word_5A0CE -= cost;
        }

        internal static void w_DestroyStruct(int playerId, s_Structure structure)
        {
            int playerStructCount = GameProc.V_STRUCTS_CNT_2[playerId];
            int enemyStructCount = w_TotalStructsCount() - playerStructCount;
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                return;
            }

            int cost;
            // Losing one's own structure costs the full gold cost, capped at the current score,
            // with no pool change.
            if (playerId == structure.PlayerId)
            {
                cost = BuildingProc.V_GOLD_COST[structure.PlayerId];
                int scores = LevelProc.V_COUNTERS.V_PLAYER_SCORES[structure.PlayerId];
                if (cost > scores)
                {
                    cost = scores;
                }

                LevelProc.V_COUNTERS.V_PLAYER_SCORES[structure.PlayerId] -= (ushort)cost;
                return;
            }

            if (playerStructCount == 0)
            {
                playerStructCount = 1;
            }

            if (enemyStructCount == 0)
            {
                enemyStructCount = 1;
            }

            // Other structures are scored on the structure ratio at a quarter of the cost, with
            // the same pool and maximum limits as the other awards.
            cost = BuildingProc.V_GOLD_COST[structure.PlayerId];
            if (playerStructCount > enemyStructCount)
            {
                cost = cost * enemyStructCount / playerStructCount;
            }

            cost /= 4;
            if (cost > word_5A0CE)
            {
                cost = word_5A0CE;
            }

            int scores2 = LevelProc.V_COUNTERS.V_PLAYER_SCORES[structure.PlayerId] + cost;
            if (scores2 > V_CUR_LEVEL_SCORES_MAX)
            {
                cost = V_CUR_LEVEL_SCORES_MAX - LevelProc.V_COUNTERS.V_PLAYER_SCORES[structure.PlayerId];
            }

            LevelProc.V_COUNTERS.V_PLAYER_SCORES[structure.PlayerId] += (ushort)cost;
            word_5A0CE -= cost;
        }

        private static int w_TotalUnitsCount()
        {
            int cnt = 0;
            // Sums slots 0 to 3; each handler subtracts one player's count from this total to get
            // the enemy count.
            for (int i = 0; i < 4; ++i)
            {
                cnt += GameProc.V_UNITS_CNT[i];
            }

            return cnt;
        }

        private static int w_TotalStructsCount()
        {
            int cnt = 0;
            // Same summation over slots 0 to 3 of the structure counts.
            for (int i = 0; i < 4; ++i)
            {
                cnt += GameProc.V_STRUCTS_CNT_2[i];
            }

            return cnt;
        }

        internal static string w_GetRankName()
        {
            // Finds the first threshold above player 0's score; the loop stops at Length - 1, so
            // the index is at most 18 and the 12000 entry is never compared. Example: 350 is not
            // below 200 or 300 but is below 400, giving index 2; 100 gives 0; any score of 11880
            // or more gives 18.
            int index = 0;
            for (; index < V_RANK_SCORES.Length - 1; ++index)
            {
                if (LevelProc.V_COUNTERS.V_PLAYER_SCORES[0] < V_RANK_SCORES[index])
                {
                    break;
                }
            }

            if (LevelProc.V_LEVEL_DATA.V_PLAYER_RACE == 1)    // orc
            {
                // The English title is passed as a key to the selected localization, so both rank
                // tables must keep the same order as V_RANK_SCORES.
                return LocalizationProvider.SelectedLocal.GetInterface(V_ORC_RANK[index]);
            }
            else
            {
                return LocalizationProvider.SelectedLocal.GetInterface(V_HUMAN_RANK[index]);
            }
        }

        // byte_55256
        internal static int[] V_RANK_SCORES =
        {
            200,
            300,
            400,
            800,
            1600,
            2400,
            3200,
            4000,
            4800,
            5200,
            5600,
            6000,
            6400,
            6800,
            7200,
            9600,
            11400,
            11880,
            12000
        };

        // byte_55268
        internal static string[] V_HUMAN_RANK =
        {
            "Slave",        // 0
            "Peasant",      // 1
            "Squire",       // 2
            "Footman",      // 3
            "Corporal",     // 4
            "Sergeant",     // 5
            "Lieutenant",   // 6
            "Captain",      // 7
            "Major",        // 8
            "Knight",       // 9
            "General",      // 10
            "Brigadier",    // 11
            "Marshall",     // 12
            "Lord",         // 13
            "Duke",         // 14
            "War Leader",   // 15
            "Demigod",      // 16
            "God",          // 17
            "Designer"      // 18
        };

        // byte_5527C
        internal static string[] V_ORC_RANK =
        {
            "Slave",        // 0
            "Peon",         // 1
            "Rogue",        // 2
            "Grunt",        // 3
            "Slasher",      // 4
            "Sergeant",     // 5
            "Commander",    // 6
            "Captain",      // 7
            "Major",        // 8
            "Raider",       // 9
            "General",      // 10
            "Master",       // 11
            "Marshall",     // 12
            "Slayer",       // 13
            "Dictator",     // 14
            "War Chief",    // 15
            "Demigod",      // 16
            "God",          // 17
            "Designer"      // 18
        };
    }
}
