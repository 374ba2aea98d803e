/*
 * Checks how a loaded level ends and what a few commands do: wiping out one side turns the main
 * state into a win or a fail, the random numbers repeat from one seed, and cheat commands pay
 * gold, end the mission or unlock. Leaving a level must also hide its message layer. Each test
 * loads the shared game from LevelTests and drives it through the procs kept there.
 */
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using Xunit;

namespace WinWar.Tests
{
    public class MissionTests
    {
        /// <summary>
        /// Destroys each active object of player through the action proc, skipping objects already
        /// flagged Inactive207.
        /// </summary>
        private static void DestroyAllOf(int player)
        {
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0 && obj.PlayerId == player)
                {
                    LevelTests._actionProc.w_DestroyObject(obj);
                }
            }
        }

        [Theory]
        [InlineData(1, e_GameStates.e_GameStates_WinMission)]
        [InlineData(0, e_GameStates.e_GameStates_FailMission)]
        public void TheMissionEndsWhenOneSideHasNothingLeft(int player, e_GameStates end)
        {
            LevelTests.LoadCampaignLevel(0);
            // The check first runs with both sides alive and must leave PlayMap, so the later
            // change comes from the destroyed side alone.
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
            LevelTests._endMission.w_CheckEndMission();
            Assert.Equal(e_GameStates.e_GameStates_PlayMap, MainProc.V_GAME_MAIN_STATE);

            // Player 1 gone means a win, player 0 gone a fail.
            DestroyAllOf(player);
            LevelTests._endMission.w_CheckEndMission();

            Assert.Equal(end, MainProc.V_GAME_MAIN_STATE);
        }
    
        [Fact]
        public void TheGamesRandomNumbersRepeatFromTheSameSeed()
        {
            // Reseeding with 1 must give the same three numbers again; the first two differing
            // shows the generator moves between calls.
            LevelProc.w_SetupRndSeed(1);
            var first = new[] { GameProc.w_Random(0), GameProc.w_Random(0), GameProc.w_Random(0) };
            LevelProc.w_SetupRndSeed(1);

            Assert.Equal(first, new[] { GameProc.w_Random(0), GameProc.w_Random(0), GameProc.w_Random(0) });
            Assert.NotEqual(first[0], first[1]);
        }
    
        [Theory]
        [InlineData(e_CheatCodes.e_CheatCodes_YoursTruly, e_GameStates.e_GameStates_WinMission)]
        [InlineData(e_CheatCodes.e_CheatCodes_CrushingDefeat, e_GameStates.e_GameStates_FailMission)]
        public void ACheatCommandGivesGoldAndEndsTheMission(e_CheatCodes ending, e_GameStates end)
        {
            LevelTests.LoadCampaignLevel(0);
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];

            // PotOfGold and an ending bit go out in one command; afterwards gold is up 10000 and
            // the ending bit is cleared again in V_CHEAT_CODE.
            WinWar.Network.NetProc.w_NetSendCommand16(e_CheatCodes.e_CheatCodes_PotOfGold | ending);
            LevelTests._netProc.w_ProcessNetwork();
            LevelTests._endMission.w_CheckEndMission();

            Assert.Equal(gold + 10000, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.Equal(end, MainProc.V_GAME_MAIN_STATE);
            Assert.Equal(0, (int)(LevelProc.V_CHEAT_CODE & ending));
        }

        [Fact]
        public void LeavingALevelWithAMessageOnScreenHidesItsLayer()
        {
            LevelTests.LoadCampaignLevel(0);
            ChatProc.w_ShowMsg("cheat disabled", 0, 36);

            new GameProc(WinWar.Network.NetProc.Session, LevelTests._netProc, LevelTests._endMission, LevelTests._actionProc, LevelTests._leftBar).w_GameUnit_Unload();

            Assert.Equal(0, VideoProc.V_VIDEOLAYERS[13].Active_old);
            VideoProc.w_ProcessScreenImages();
        }

        [Fact]
        public void TheUnlockingCheatIsShownAsEnabledAndTheGoldCheatPaysOnce()
        {
            LevelTests.LoadCampaignLevel(0);
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];

            // ORing with V_CHEAT_CODE keeps every bit already set.
            WinWar.Network.NetProc.w_NetSendCommand16(LevelProc.V_CHEAT_CODE | e_CheatCodes.e_CheatCodes_CorwinOfAmber);
            LevelTests._netProc.w_ProcessNetwork();
            // The message layer shows what the enabled message draws.
            var shown = new byte[240 * 10];
            // Copies the first 240 * 10 = 2400 bytes of the message layer, then draws the enabled
            // message; equal bytes show that message was already shown.
            var message = VideoProc.V_VIDEOLAYERS[13].ImagePtr.BodyPtr;
            for (int i = 0; i < shown.Length; i++)
            {
                shown[i] = message.ReadByte(i);
            }
            ChatProc.w_ShowMsg("cheat enabled you wascally wabbit", 0, 36);
            for (int i = 0; i < shown.Length; i++)
            {
                Assert.Equal(message.ReadByte(i), shown[i]);
            }
            // PotOfGold stays set in V_CHEAT_CODE, so the IronForge command carries it too; gold
            // rising by 10000 only once shows it is paid just the first time.
            WinWar.Network.NetProc.w_NetSendCommand16(LevelProc.V_CHEAT_CODE | e_CheatCodes.e_CheatCodes_PotOfGold);
            LevelTests._netProc.w_ProcessNetwork();
            WinWar.Network.NetProc.w_NetSendCommand16(LevelProc.V_CHEAT_CODE | e_CheatCodes.e_CheatCodes_IronForge);
            LevelTests._netProc.w_ProcessNetwork();

            Assert.Equal(gold + 10000, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
        }
    }
}
