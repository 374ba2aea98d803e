/*
 * A combobox displays one localized string, picked by the integer stored in Parent.field_6[BtnId].
 * Its choices come from a table of string offsets ended by -1. Clicking it does nothing.
 */
using System.Collections.Generic;
using WinWar.Core;
using WinWar.New;

namespace WinWar.Controls
{
    public class ControlCombobox : ControlBase
    {
        public List<string> Strings = new List<string>();

        public ControlCombobox(MenuPanel parent) : base(parent)
        {
            this.Type = 3;
        }

        public ControlCombobox(LocalizationStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
            this.Type = 3;
            int idx = 0;
            // The word at offset + 18 gives the start of an Int32 table. Entry idx sits at that
            // start + idx * 4, so a table at 200 has entries at 200, 204 and so on until one reads
            // -1.
            var strOffset = stream.ReadInt32(stream.ReadInt16(offset + 18) + idx * 4);
            while (strOffset != -1)
            {
                var str = stream.ReadString(strOffset);
                Strings.Add(str);

                idx++;
                strOffset = stream.ReadInt32(stream.ReadInt16(offset + 18) + idx * 4);
            }
        }

        internal override void w_ProcessMenuButtonClick()
        {
            return;
        }

        internal override void Draw()
        {
            var str = this.sub_163A8();
            var len = TextProc.w_GetTextCenterOffset(TextProc.V_FONT_PTR, str);
            TextProc.w_PrintString(this.PosX - len / 2, this.PosY, str);
        }

        /// <summary>
        /// The slot value indexes Strings, so a value outside 0 to Count - 1 makes the List indexer
        /// throw. The chosen entry goes through the selected locale's GetMenu.
        /// </summary>
        public string sub_163A8()
        {
            return LocalizationProvider.SelectedLocal.GetMenu(this.Strings[(int)this.Parent.field_6[this.BtnId]]);
        }
    }
}
