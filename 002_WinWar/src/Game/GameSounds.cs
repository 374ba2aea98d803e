/*
 * Plays the player's voice and selection sounds and raises a town hall attack warning. The load
 * routine resets all shared static state and picks the race's phrase table. The per-tick timer
 * routine counts down a selection cooldown and runs the town hall scan whenever its own countdown
 * reaches zero. The selection routine reads and updates the same cooldown and click counter.
 */
using WinWar.Core;

namespace WinWar.Game
{
    internal class GameSounds
    {
        private static bool V_ENEMY_NEAR_TOWN_HALL;
        private static bool V_FIRST_ATTACK_PHRASE;
        private static int V_SELECTION_SND_TIMER;
        private static s_Object V_SELECTED_OBJECT;
        private static int V_CLICK_ANNOYING_CNT;
        private static int V_TOWN_HALL_CHECK_TIMER;

        /// <summary>
        /// A nonzero loadPhrases loads the phrase table at index V_PLAYER_RACE of V_UNIT_PHRASES,
        /// so race 0 gets the human table and race 1 the orc table; zero passes null instead. The
        /// first town hall scan comes 400 timer calls after loading.
        /// </summary>
        internal static void w_LoadIngameSounds(int loadPhrases)
        {
            V_SELECTION_SND_TIMER = 0;
            V_ENEMY_NEAR_TOWN_HALL = false;
            V_FIRST_ATTACK_PHRASE = true;
            V_SELECTED_OBJECT = null;
            V_CLICK_ANNOYING_CNT = 0;
            V_TOWN_HALL_CHECK_TIMER = 400;

            if (loadPhrases != 0)
            {
                SoundProc.w_LoadSoundResources(V_UNIT_PHRASES[LevelProc.V_LEVEL_DATA.V_PLAYER_RACE]);
            }
            else
            {
                SoundProc.w_LoadSoundResources(null);
            }
        }

        internal static void w_ProcessSelectionTimer()
        {
            if (V_SELECTION_SND_TIMER != 0)
            {
                V_SELECTION_SND_TIMER--;
            }
            // The scan resets this timer itself, to 1000 after a warning or 200 otherwise, so it
            // runs periodically rather than on every call.
            if (V_TOWN_HALL_CHECK_TIMER != 0)
            {
                V_TOWN_HALL_CHECK_TIMER--;
            }
            else
            {
                w_CheckTownHallThreat();
            }
        }

        internal static void w_SelectionSound(s_Object obj)
        {
            // Only player 0's objects make a sound; anything else forgets the last selection.
            if (obj == null || obj.PlayerId != 0)
            {
                V_SELECTED_OBJECT = null;
                V_CLICK_ANNOYING_CNT = 0;
            }
            else
            {
                // Clicking the same object again during the cooldown is ignored and does not
                // advance the click counter.
                if (obj == V_SELECTED_OBJECT && V_SELECTION_SND_TIMER != 0)
                {
                    return;
                }
                V_SELECTION_SND_TIMER = 60;
                if (obj != V_SELECTED_OBJECT)
                {
                    V_SELECTED_OBJECT = obj;
                    V_CLICK_ANNOYING_CNT = 0;
                }
                // Types 36, 37 and 44 to 47 are also 19 or above, so these checks must come before
                // the silent range test.
                if (obj.Type == 46 || obj.Type == 47)
                {
                    SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_BlackSmith, null);
                }
                else if (obj.Type == 36 || obj.Type == 37)
                {
                    SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_Church, null);
                }
                else if (obj.Type == 44 || obj.Type == 45)
                {
                    SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_Stables, null);
                }
                else if (obj.Type >= 19 || obj.Type == 4 || obj.Type == 5)
                {
                    SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_Silent, null);
                }
                else
                {
                    // The first two counted clicks on one object play a random phrase, 3 to 7 from
                    // rnd % 5 + 3. Counts 2, 3 and 4 then play phrases 8, 9 and 10. After phrase
                    // 10 the counter returns to 0 and the cooldown doubles to 120.
                    int phrase = V_CLICK_ANNOYING_CNT;
                    if (phrase < 2)
                    {
                        uint rnd = SystemProc.rand_();
                        V_CLICK_ANNOYING_CNT++;
                        SoundProc.w_DoObjectSound((e_Phrases)(int)(rnd % 5u + 3u), null);
                    }
                    else
                    {
                        phrase += 6;
                        V_CLICK_ANNOYING_CNT++;
                        if (V_CLICK_ANNOYING_CNT >= 5)
                        {
                            V_CLICK_ANNOYING_CNT = 0;
                            V_SELECTION_SND_TIMER = 120;
                        }
                        SoundProc.w_DoObjectSound((e_Phrases)phrase, null);
                    }
                }
            }
        }

        private static void w_CheckTownHallThreat()
        {
            bool enemyNear = false;
            // Without a town hall the timer stays at zero, so the check repeats on each later
            // timer call.
            if (GameProc.V_TOWN_HALL_PTR[0] == null)
            {
                return;
            }
            // The window spans X-8 to X+8 and Y-8 to Y+8 and is clipped to the 64 by 64 map. For X
            // = 3, startX is -5 and endX is 12, so the scan covers columns 0 to 11.
            int startX = LevelProc.V_COUNTERS.TownHallPos[0].X - 8;
            int startY = LevelProc.V_COUNTERS.TownHallPos[0].Y - 8;
            int endX = LevelProc.V_COUNTERS.TownHallPos[0].X + 9;
            int width = 17;
            int height = 17;
            if (startX < 0)
            {
                width = endX;
                startX = 0;
            }
            else if (endX >= 64)
            {
                width = 64 - startX;
            }
            int endY = height + startY;
            if (startY < 0)
            {
                height = endY;
                startY = 0;
            }
            else if (endY >= 64)
            {
                height = 64 - startY;
            }
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    s_Object obj = LevelProc.V_OBJECT_MAP_PTR[j + startX, i + startY];
                    // An object counts as a threat if it is not flagged Inactive207, its owner's
                    // alliance entry toward player 0 is nonzero, and it is not invisible.
                    if (obj != null && !obj.Flags.HasFlag(ObjectFlags.Inactive207) && RouteProc.V_ALLIANCES[obj.PlayerId][0] != 0 && obj.InvisibleCounter == 0)
                    {
                        enemyNear = true;
                        break;
                    }
                }
                if (enemyNear) break;
            }
            // The warning sounds only when a threat newly appears. It alternates between phrases
            // 20 and 21, but when both races are the same it is forced to 21.
            if (enemyNear && !V_ENEMY_NEAR_TOWN_HALL)
            {
                if (LevelProc.V_LEVEL_DATA.V_PLAYER_RACE == LevelProc.V_LEVEL_DATA.V_OPPONENT_RACE)
                {
                    V_FIRST_ATTACK_PHRASE = false;
                }
                SoundProc.w_DoObjectSound((e_Phrases)((V_FIRST_ATTACK_PHRASE ? 0 : 1) + 20), null);
                V_FIRST_ATTACK_PHRASE = !V_FIRST_ATTACK_PHRASE;
                V_TOWN_HALL_CHECK_TIMER = 1000;
            }
            else
            {
                V_TOWN_HALL_CHECK_TIMER = 200;
            }
            V_ENEMY_NEAR_TOWN_HALL = enemyNear;
        }

        /// <summary>
        /// These hold resource ids for w_LoadSoundResources, and each table ends with a 0 entry.
        /// </summary>
        private static int[] V_HUMAN_PHRASES = { 535, 476, 522, 523, 524, 525, 526, 530, 531, 532, 477, 515, 516, 33283, 33284, 504, 510, 507, 508, 499, 500, 502, 501, 483, 484, 485, 478, 479, 480, 481, 482, 486, 487, 488, 489, 490, 491, 492, 493, 494, 495, 496, 533, 534, 540, 537, 539, 0 };
        private static int[] V_ORC_PHRASES = { 535, 476, 517, 518, 519, 520, 521, 527, 528, 529, 477, 511, 512, 513, 514, 503, 509, 505, 506, 497, 498, 502, 501, 483, 484, 485, 478, 479, 480, 481, 482, 486, 487, 488, 489, 490, 491, 492, 493, 494, 495, 496, 533, 534, 540, 536, 538, 0 };
        private static int[][] V_UNIT_PHRASES = { V_HUMAN_PHRASES, V_ORC_PHRASES };
    }
}
