/*
 * Shows panel 380 to pick single play, modem, network or direct link, and records the choice in
 * the static V_MULTIPLAYER_TYPE. Each network choice marks the map as custom and goes to its own
 * page. word_593D4 is first reduced to 0 or 1 and afterwards raised to 2 when a non-zero type is
 * set.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.New;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    public class MainMenuControlNetType : MenuPageBase
    {
        internal static NetTypesEnum V_MULTIPLAYER_TYPE;
        private int word_52A5A;

        public MainMenuControlNetType(NetworkSession session) :  base(session){ }

        public override void Run()
        {
            LevelProc.V_COUNTERS.IsCustomMap = 0;
            word_52A5A = 0;
            // After this, word_593D4 is 0 or 1, which keeps the arithmetic in case 0 within 3..4.
            if (MainMenuProc.word_593D4 != 0)
            {
                MainMenuProc.word_593D4 = 1;
            }

            switch (w_ShowBoxPanel_old(380, 16, 0, 0x46, null))
            {
                case 0:
                    V_MULTIPLAYER_TYPE = NetTypesEnum.Single;
                    // Gives 4 when word_593D4 is 0 and 3 when it is 1.
                    V_CUR_MAIN_MENU = 1 - MainMenuProc.word_593D4 + 3;
                    break;
                case 1:
                    word_52A5A = 1;
                    LevelProc.V_COUNTERS.IsCustomMap = 1;
                    V_MULTIPLAYER_TYPE = NetTypesEnum.Modem;
                    V_CUR_MAIN_MENU = 0xA;
                    break;
                case 2:
                    LevelProc.V_COUNTERS.IsCustomMap = 1;
                    V_MULTIPLAYER_TYPE = NetTypesEnum.Network;
                    V_CUR_MAIN_MENU = 0xC;
                    break;
                case 3:
                    LevelProc.V_COUNTERS.IsCustomMap = 1;
                    V_MULTIPLAYER_TYPE = NetTypesEnum.Direct;
                    V_CUR_MAIN_MENU = 0xD;
                    break;
                // Option 4 and any unlisted result leave V_MULTIPLAYER_TYPE as it was from an
                // earlier run, and the check below reads that value.
                case 4:
                    V_CUR_MAIN_MENU = 0;
                    break;
            }
            // Any type other than the enum's zero value counts here, including one kept from a
            // previous visit.
            if ((MainMenuProc.word_593D4 != 0) && V_MULTIPLAYER_TYPE != 0)
            {
                MainMenuProc.word_593D4 = 2;
            }
        }
    }
}
