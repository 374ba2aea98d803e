/*
 * Lets the player pick a two-digit network node for IPX. Before showing panel 389 it swaps in a
 * digits-and-space key filter and restores the previous filter afterwards. The panel gets four
 * callbacks. BeforeShow fills the text and stores the panel resource, which the decrement and
 * increment callbacks use instead of their own argument, so BeforeShow must run first. A result of
 * 0 copies V_NETWORK_NODE_TEMP into IpxDriver.V_NETWORK_NODE and goes to 0xE; anything else goes
 * to 2 and leaves the node unchanged.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Network;
using WinWar.Network.Drivers;

namespace WinWar.MainMenu.Pages
{
    public class MainMenuControlSelectNode : MenuPageBase
    {
        private s_MenuResource V_NETWORK_NODE_PANEL_RES;
        private int V_NETWORK_NODE_TEMP;
        public MainMenuControlSelectNode(NetworkSession session) : base(session){ }

        public override void Run()
        {
            _session.V_SESSION_IS_SERVER = true;

            var temp = ControlUnknown7.V_INPUT_KEY_VALIDATION;
            ControlUnknown7.V_INPUT_KEY_VALIDATION = w_NumericKeyValidation;
            
            var cur_menu = new object[] {
                new MenuDelegate(w_SelectNode_BeforeShow), 
                new MenuDelegate(w_SelectNode_BeforeClose), 
                new MenuDelegate(w_DecNetworkNode), 
                new MenuDelegate(w_IncNetworkNode)};
            var result = w_ShowBoxPanel_veryold(389, 0x46, 0x10, 0x0, cur_menu);
            if (result != 0)
                V_CUR_MAIN_MENU = 2;
            else
            {
                IpxDriver.V_NETWORK_NODE = V_NETWORK_NODE_TEMP;
                V_CUR_MAIN_MENU = 0xE;
            }
            // The saved filter is put back on both result paths, so the digit-only rule applies
            // only while this panel is shown.
            ControlUnknown7.V_INPUT_KEY_VALIDATION = temp;
            return;
        }

        private void w_DecNetworkNode(s_MenuResource menu)
        {
            // Wraps below zero: "00" becomes 99, "05" becomes 4 and is shown as "04".
            var keyPress = w_StrToInt(V_NETWORK_NODE_PANEL_RES.field_16[0].Text);
            if (keyPress == 0)
                keyPress = 99;
            else
                --keyPress;
            V_NETWORK_NODE_TEMP = keyPress;

            V_NETWORK_NODE_PANEL_RES.field_16[0].Text = V_NETWORK_NODE_TEMP.ToString("d2");
        }

        private void w_IncNetworkNode(s_MenuResource menu)
        {
            // Wraps above 99: "99" becomes 0 and is shown as "00".
            var keyPress = w_StrToInt(V_NETWORK_NODE_PANEL_RES.field_16[0].Text);
            if (keyPress == 99)
                keyPress = 0;
            else
                ++keyPress;
            V_NETWORK_NODE_TEMP = keyPress;

            V_NETWORK_NODE_PANEL_RES.field_16[0].Text = V_NETWORK_NODE_TEMP.ToString("d2");
        }

        private void w_SelectNode_BeforeShow(s_MenuResource menu)
        {
            menu.field_16[0].Text = IpxDriver.V_NETWORK_NODE.ToString("d2");
            V_NETWORK_NODE_PANEL_RES = menu;
        }

        private void w_SelectNode_BeforeClose(s_MenuResource menu)
        {
            // Values of 100 or more become 0, and the text is rewritten as two digits, so "7" is
            // shown as "07".
            V_NETWORK_NODE_TEMP = w_StrToInt(menu.field_16[0].Text);
            if (V_NETWORK_NODE_TEMP >= 100)
                V_NETWORK_NODE_TEMP = 0; 
            menu.field_16[0].Text = V_NETWORK_NODE_TEMP.ToString("d2");
            return;
        }

        private static bool w_NumericKeyValidation(byte ch)
        {
            // Accepts only ASCII space and the digits 0 to 9; every other byte is rejected.
            if (ch == 32)
                return true;
            if (ch >= 48 && ch <= 57)
                return true;

            return false;
        }

        private int w_StrToInt(string txt)
        {
            int value;
            // Text that does not parse, such as an empty field or "1 2", yields 0.
            if (!int.TryParse(txt, out value))
                value = 0;
            return value;
        }
    }
}
