/*
 * A push button: clicking it ends the menu loop and records its BtnId as the pressed button. Its
 * face is drawn with the caption centered on the image. The parent-only constructor leaves Type at
 * 0.
 */
using WinWar.Core;

namespace WinWar.Controls
{
    public class ControlButton : ControlBase
    {
        public ControlButton(MenuPanel parent)
            : base(parent)
        {
        }

        public ControlButton(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
        }

        internal override void w_ProcessMenuButtonClick()
        {
            // Clearing the loop flag makes the menu cycle exit, and the caller then reads
            // V_BUTTON_PRESSED_ID to see which button ended it.
            FormBase.V_MENU_CYCLE_ALIVE = false;
            FormBase.V_BUTTON_PRESSED_ID = this.BtnId;
            return;
        }

        internal override void Draw()
        {
            this.ImageOffset1.field_4.w_DrawImage(PosX, PosY);

            // The caption is centered on the image width and printed 3 pixels below the top, using
            // whatever text colors are current.
            int centerX = this.PosX + this.ImageOffset1.field_4.SizeX / 2;
            int textWidth = TextProc.w_GetTextCenterOffset(TextProc.V_FONT_PTR, this.Text.Text);
            TextProc.w_PrintString(centerX - textWidth / 2, this.PosY + 3, this.Text.Text);
        }
    }
}
