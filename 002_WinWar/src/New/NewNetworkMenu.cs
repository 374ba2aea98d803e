/*
 * Extends the node selection menu with an editable server address. The constructor loads the saved
 * address from settings, and falls back to a built-in default when the value is empty or the
 * settings can't be read. Each w_ShowBoxPanel call rearranges the panel and adds a server input
 * and an address label. When the dialog returns 0, the label text is parsed into the session's
 * destination IP and port, and the text is saved back when settings are available.
 */
using System;
using System.Net;
using System.Net.Sockets;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.New;
using WinWar.MainMenu.Pages;
using WinWar.Network;

namespace WinWar.New
{
    internal class NewNetworkMenu : MainMenuControlSelectNode
    {

        /// <summary>
        /// Cleared when reading settings throws, which also stops the address from being written
        /// back later.
        /// </summary>
        private bool _canAccessSettings = true;
        private string IpAddress = "warserver.example";
        public NewNetworkMenu(NetworkSession session) : base(session)
        {
            try
            {
                IpAddress = MainProc.NewSettings.ReadSettings(NewSettings.ServerAddress);
            }
            catch (Exception)
            {
                _canAccessSettings = false;
            }
            if (string.IsNullOrEmpty(IpAddress))
            {
                IpAddress = "warserver.example";
            }
        }

        public override int w_ShowBoxPanel(MenuPanel menuResource, int videolayer, int x, int y, System.Collections.Generic.List<object> args)
        {
            // Controls 0 and 1 move to X 10 and 80. The server input sits 20 pixels above control
            // 0 and borrows its images. These controls are added to the panel passed in on every
            // call.
            var firstButton = menuResource.Controls[0];
            firstButton.PosX = 10;
            menuResource.Controls[1].PosX = 80;
            var serverButton = new ControlUnknown7(menuResource);
            serverButton.Type = 7;
            serverButton.PosX = 10;
            serverButton.PosY = (short)(firstButton.PosY - 20);
            serverButton.BtnId = 2;
            serverButton.Text = new MainMenu.s_MenuText() { Text = "@1S@2erver" };
            serverButton.HotKey = 83;
            serverButton.ImageOffset1 = firstButton.ImageOffset1;
            serverButton.ImageOffset2 = firstButton.ImageOffset2;
            menuResource.Controls.Add(serverButton);
            var addressLabel = new ControlLabel(menuResource);
            addressLabel.BtnId = 32;
            addressLabel.Type = 8;
            addressLabel.PosX = 80;
            addressLabel.PosY = (short)(serverButton.PosY + 3);
            addressLabel.Text = new MainMenu.s_MenuText() { Text = IpAddress };
            menuResource.Controls.Add(addressLabel);
            // The static key filter is swapped only for this dialog and restored after it.
            var previousValidation = ControlUnknown7.V_INPUT_KEY_VALIDATION;
            ControlUnknown7.V_INPUT_KEY_VALIDATION = IpCharValidation;
            var retval = base.w_ShowBoxPanel(menuResource, videolayer, x, y, args);
            ControlUnknown7.V_INPUT_KEY_VALIDATION = previousValidation;
            if (retval == 0)
            {
                // The label text after the dialog is taken as a host, optionally followed by a
                // port. "name:2000" sets port 2000 and host "name". A non-numeric port or more
                // than one colon keeps the whole text as the host and sets port 213; with no colon
                // the port is left unchanged.
                var host = addressLabel.Text.Text;
                if (host.Contains(":")) 
                {
                    var parts = host.Split(':');
                    int port;
                    if (parts.Length == 2 && int.TryParse(parts[1], out port))
                    {
                        _session.Connection.DestinationPort = port;
                        host = parts[0]; 
                    }
                    else
                    {
                        _session.Connection.DestinationPort = 213;
                    }
                   
                    
                }
                // A literal IP is used as is. Otherwise the first IPv4 address DNS gives is taken;
                // DNS failures throw from here.
                if (!IPAddress.TryParse(host, out _session.Connection.DestinationIpAddress))
                {
                    _session.Connection.DestinationIpAddress = Dns.GetHostAddresses(host, AddressFamily.InterNetwork)[0];
                }
                if (_canAccessSettings)
                {
                    // The text is saved as entered, including any port.
                    MainProc.NewSettings.WriteSettings(NewSettings.ServerAddress, addressLabel.Text.Text);
                }
            }
            return retval;
        }

        private static bool IpCharValidation(byte ch)
        {
            // Rejects bytes that are control characters when read as a char; every other byte is
            // accepted.
            if (char.IsControl((char)ch))
            {
                return false;
            }
            return true;
        }
    }
}
