/*
 * A list box whose selection is the row index stored in Parent.field_6[BtnId]. Drawing the frame
 * image and the rows is left to the parent panel's w_DrawListControl.
 */
using System.Collections.Generic;
using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    internal class ControlList : ControlBase
    {
        /// <summary>
        /// Only Count is used here, to bound the row search on a click.
        /// </summary>
        public List<s_MenuText> TextItems = new List<s_MenuText>();

        public ControlList(MenuPanel parent)
            : base(parent)
        {
            this.Type = 5;
        }

        public ControlList(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
            this.Type = 5;
        }

        internal override void w_ProcessMenuButtonClick()
        {
            return;
        }

        internal override void Draw()
        {
            this.ImageOffset1.field_4.w_DrawImage(this.PosX, this.PosY);

            this.Parent.w_DrawListControl();
        }

        public void w_ListboxClick()
        {
            // The rows start 3 pixels below the control's top in screen Y, and each row is one
            // font height tall. With Parent.PosY 50, PosY 20 and font height 10, row 0 spans 73 to
            // 82 and row 1 spans 83 to 92.
            int top = this.Parent.PosY + this.PosY + 3;
            int lineHeight = TextProc.V_FONT_PTR.Height;
            int bottom = top + lineHeight - 1;
            int mouseY = MouseProc.V_MOUSE_SCREEN_Y;
            // Only the Y coordinate is tested. A click below the last row, or any click on an
            // empty list, leaves the selection unchanged.
            for (int i = 0; i < this.TextItems.Count; i++)
            {
                if (mouseY >= top && mouseY <= bottom)
                {
                    this.Parent.field_6[this.BtnId] = i;
                    this.Parent.w_DrawListControl();
                    return;
                }
                top += lineHeight;
                bottom += lineHeight;
            }
        }
    }
}
