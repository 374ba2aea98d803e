/*
 * Runs the modem page. On first entry, or after a reset, it copies eight settings from a static
 * default record into an instance record, shows them in panel 386, and picks the next page from
 * the panel result. The key validation hook is saved before the panel and put back after it, so
 * whatever the panel leaves in place doesn't outlive the page.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlModem : MenuPageBase
    {
        int V_MODEM_INITIALIZED;
        static s_Modem V_DEFAULT_MODEM = new s_Modem(0, 1, 1, 1, sub_1550C, w_PutStringToBuffer, sub_15558, null);
        s_Modem V_MODEM = new s_Modem();
        int V_MODEM_BAUDS = 9600;

        public MainMenuControlModem(NetworkSession session) : base(session) { }

        public override void Run()
        {
            // The flag stays 1 across visits, so values kept in V_MODEM persist until result 1
            // clears it; the next visit then reloads the defaults.
            if (V_MODEM_INITIALIZED == 0)
            {
                V_MODEM_INITIALIZED = 1;
                V_MODEM.Field_0 = V_DEFAULT_MODEM.Field_0;
                V_MODEM.BaudsType = V_DEFAULT_MODEM.BaudsType;
                V_MODEM.Anonymous_2 = V_DEFAULT_MODEM.Anonymous_2;
                V_MODEM.Anonymous_3 = V_DEFAULT_MODEM.Anonymous_3;
                V_MODEM.Field_10 = V_DEFAULT_MODEM.Field_10;
                V_MODEM.Field_14 = V_DEFAULT_MODEM.Field_14;
                V_MODEM.Field_18 = V_DEFAULT_MODEM.Field_18;
                V_MODEM.Field_1C = V_DEFAULT_MODEM.Field_1C;
            }
            CharValidationDelegate savedValidation = ControlUnknown7.V_INPUT_KEY_VALIDATION;
            int result = w_ShowBoxPanel_veryold(386, 70, 16, 0, new object[] { V_MODEM.Field_0, V_MODEM.BaudsType, V_MODEM.Anonymous_2, V_MODEM.Anonymous_3, V_MODEM.Field_10, V_MODEM.Field_14, V_MODEM.Field_18, V_MODEM.Field_1C });
            // Result 0 goes to page 14, 1 to page 2 and 2 to page 11; any other result leaves
            // V_CUR_MAIN_MENU unchanged.
            if (result == 0)
            {
                V_CUR_MAIN_MENU = 14;
            }
            else if (result == 1)
            {
                V_MODEM_INITIALIZED = 0;
                V_CUR_MAIN_MENU = 2;
            }
            else if (result == 2)
            {
                V_CUR_MAIN_MENU = 11;
            }

            ControlUnknown7.V_INPUT_KEY_VALIDATION = savedValidation;
        }
        internal static void w_PutStringToBuffer(s_MenuResource menu)
        {

        }
        internal static void sub_15558(s_MenuResource menu)
        {

        }
        internal static void sub_1550C(System.Collections.Generic.List<object> parameters)
        {

        }
    }
}
