/*
 * A plain holder for a modem entry, with no behaviour of its own. It has four int values and four
 * callbacks: one ParamsDelegate and three MenuDelegates.
 */
namespace WinWar.Network
{
    using WinWar.Core;
    using WinWar.Network.Packets;
    using WinWar.Network.Drivers;
    using WinWar.Controls;
    using WinWar.Core.VideoSystem;
    using WinWar.Core.Network.Packets;
    using WinWar.Core.Network;

    internal class s_Modem
    {
        public int Field_0;
        public int BaudsType;
        public int Anonymous_2;
        public int Anonymous_3;
        public ParamsDelegate Field_10;
        public MenuDelegate Field_14;
        public MenuDelegate Field_18;
        public MenuDelegate Field_1C;

        public s_Modem()
        {
        }

        /// <summary>
        /// Copies each argument to the field in the same position; the default constructor leaves
        /// the ints at 0 and the delegates null.
        /// </summary>
        public s_Modem(int field_0, int baudsType, int anonymous_2, int anonymous_3, ParamsDelegate field_10, MenuDelegate field_14, MenuDelegate field_18, MenuDelegate field_1C)
        {
            this.Field_0 = field_0;
            this.BaudsType = baudsType;
            this.Anonymous_2 = anonymous_2;
            this.Anonymous_3 = anonymous_3;
            this.Field_10 = field_10;
            this.Field_14 = field_14;
            this.Field_18 = field_18;
            this.Field_1C = field_1C;
        }
    }
}
