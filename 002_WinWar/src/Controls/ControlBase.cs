/*
 * Menu controls belong to a MenuPanel, and this base class holds what they share. The stream
 * constructor decodes one fixed record: a Type word, flags, a position, image and text references
 * resolved through the parent, a BtnId and a hot key. A Type of -1 ends decoding early. Concrete
 * controls supply Draw and the click handler. The shared helpers act on the whole parent panel.
 * They redraw button faces, erase and reprint every text-bearing control, and hit-test the mouse,
 * converting panel-relative positions to screen coordinates on the way.
 */
using WinWar.Core;
using WinWar.MainMenu;

namespace WinWar.Controls
{
    public abstract class ControlBase
    {
        /// <summary>
        /// Set only when the record is not the -1 marker, so it stays null for such entries and for
        /// controls built with the parent-only constructor.
        /// </summary>
        private WarStream _stream;

        /// <summary>
        /// Type drives the shared helpers. 0, 6, 7, 9 and 10 get a text caption in
        /// w_HighlightButton, and 3, 8 and 11 are treated as text slots by w_Control_ClearText and
        /// w_Control_DrawText. Subclass constructors overwrite the value read from the record.
        /// </summary>
        public short Type;
        public short Flags;

        public short PosX;
        public short PosY;

        public short field_8;
        public s_MenuImage ImageOffset1;
        public s_MenuImage ImageOffset2;
        public short field_10;
        public s_MenuText Text;
        /// <summary>
        /// Value controls use BtnId as the index of their slot in Parent.field_6, and ControlButton
        /// reports it as the pressed id.
        /// </summary>
        public short BtnId;
        public short field_18;
        public short HotKey;

        protected MenuPanel Parent;

        internal abstract void Draw();
        internal abstract void w_ProcessMenuButtonClick();

        public ControlBase(MenuPanel parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Each record reads words at offsets 0 to 26 from offset. The word at offset + 18 is read
        /// here as a text index and read again by ControlInc as MaxVal and by ControlCombobox as a
        /// string table offset.
        /// </summary>
        public ControlBase(WarStream stream, int offset, MenuPanel parent)
        {
            this.Parent = parent;

            this.Type = stream.ReadInt16(offset);

            // A -1 Type marks an empty record, so only Type and Parent are set and every other
            // field keeps its default. Callers must test Type before drawing or hit-testing such
            // an entry.
            if (this.Type == -1)
                return;

            this._stream = stream;

            this.Flags = stream.ReadInt16(offset + 2);
            this.PosX = stream.ReadInt16(offset + 4);
            this.PosY = stream.ReadInt16(offset + 6);

            this.field_8 = stream.ReadInt16(offset + 8);
            // Both image references are 32-bit values that the parent turns into s_MenuImage
            // objects. Drawing, hit-testing and text centering all take their size from
            // ImageOffset1.
            this.ImageOffset1 = parent.GetImage(stream.ReadInt32(offset + 10));
            this.ImageOffset2 = parent.GetImage(stream.ReadInt32(offset + 14));
            this.field_10 = stream.ReadInt16(offset + 16);
            this.Text = parent.GetText(stream.ReadInt16(offset + 18));
            this.BtnId = stream.ReadInt16(offset + 22);
            this.field_18 = stream.ReadInt16(offset + 24);
            this.HotKey = stream.ReadInt16(offset + 26);
        }

        /// <summary>
        /// The pressed image is drawn when isPressed is true, otherwise the normal one. Captioned
        /// types then get their text reprinted, and the control's screen rectangle is passed to
        /// DrawAreaProc.sub_328C0.
        /// </summary>
        public void w_HighlightButton(bool isPressed, bool isHighlighted)
        {
            var rect = new s_ImageRectangle();
            WarImage currImg;
            if(isPressed)
                currImg = this.ImageOffset2.field_4;
            else
                currImg = this.ImageOffset1.field_4;

            currImg.w_DrawImage(this.PosX, this.PosY);

            // Only these types carry a caption on the button face. Other types get just the image
            // and the rectangle.
            if (this.Type == 0 || this.Type == 6 || this.Type == 7 || this.Type == 9 || this.Type == 10)
            {
                if (isHighlighted)
                {
                    TextProc.w_SetTextColors(246, 246);
                    TextProc.w_SetTextColor(246);
                }
                else
                {
                    TextProc.w_SetTextColors(246, 243);
                    TextProc.w_SetTextColor(243);
                }

                // The value from w_GetTextCenterOffset is used here as the pixel width of the
                // caption.
                var textWidth = TextProc.w_GetTextCenterOffset(TextProc.V_FONT_PTR, this.Text.Text);

                int textX = 0;
                // Type 9 puts its caption 10 pixels from the left edge, matching
                // ControlOpenFile.Draw, and every other type centers it.
                if (this.Type == 9)
                {
                    textX = this.PosX + 10;
                }
                else
                {
                    // Centering is done on the normal image's width. For an image 100 wide at PosX
                    // 20 with text 40 wide, textX = 50 + 20 - 20 = 50.
                    textX = this.ImageOffset1.field_4.SizeX / 2 + this.PosX - textWidth / 2;
                }

                TextProc.w_PrintString(textX, this.PosY + 3, this.Text.Text);
            }

            // The rectangle is converted to screen coordinates through the foreground layer. Right
            // and Bottom are inclusive, so a 50-pixel-wide image at screen x 120 gives Right 169.
            rect.Left = (short)(this.Parent.ForegroundVideoLayer.PosX + this.PosX);
            rect.Top = (short)(this.Parent.ForegroundVideoLayer.PosY + this.PosY);
            rect.Right = (short)(this.ImageOffset1.field_4.SizeX + rect.Left - 1);
            rect.Bottom = (short)(this.ImageOffset1.field_4.SizeY + rect.Top - 1);

            DrawAreaProc.sub_328C0(rect);
        }

        /// <summary>
        /// Every text control in the parent panel is erased, not just this one. Inc and Dec call
        /// this before changing a value, so each erased area is sized from the old string's width.
        /// </summary>
        protected void w_Control_ClearText()
        {
            var controls = this.Parent.Controls;
            var count = controls.Count;
            for (int i = 0; i < count; i++)
            {
                // Combobox or MenuText or ControlUnknown11
                ControlBase control = controls[i];

                // A ControlUnknown11 is created through ControlLabel and so carries Type 8. That
                // is why the string source is chosen by the runtime type test, not by Type alone.
                if (control.Type == 3 || control.Type == 8 || control.Type == 11)
                {
                    string str;

                    // A combobox shows its selected localized string. A ControlUnknown11 shows the
                    // string in its panel slot, and other labels show their record text.
                    if (control.Type == 3)
                    {
                        // combobox
                        str = ((ControlCombobox)control).sub_163A8();
                    }
                    else
                    {
                        // menu text
                        str = control is ControlUnknown11 ? (string)Parent.field_6[control.BtnId] : control.Text.Text;
                    }

                    var strLen = TextProc.w_GetTextCenterOffset(TextProc.V_FONT_PTR, str);

                    var rect = new s_ImageRectangle();
                    rect.Left = control.PosX;
                    // Comboboxes draw centered on PosX, so their box starts half a text width to
                    // the left. Labels start at PosX.
                    if (control.Type == 3)
                    {
                        rect.Left -= (short)(strLen / 2);
                    }
                    rect.Top = control.PosY;
                    rect.Right = (short)(rect.Left + strLen - 1);
                    rect.Bottom = (short)(rect.Top + TextProc.V_FONT_PTR.Height - 1);
                    rect.Width = (short)(rect.Right - rect.Left + 1);
                    rect.Height = (short)(rect.Bottom - rect.Top + 1);

                    // The text area is filled with color 0 in panel coordinates before the
                    // rectangle is moved to screen space.
                    GraphProc.V_DRAW_COLOR = 0;
                    GraphProc.w_DrawRectFill(rect.Left, rect.Top, rect.Width, rect.Height);

                    // Parent.PosX and Parent.PosY shift the rectangle to screen space. Width and
                    // height are then recomputed from the shifted corners.
                    rect.Left += Parent.PosX;
                    rect.Right += Parent.PosX;
                    rect.Top += Parent.PosY;
                    rect.Bottom += Parent.PosY;
                    // recalc width, height
                    rect.Width = (short)(rect.Right - rect.Left + 1);
                    rect.Height = (short)(rect.Bottom - rect.Top + 1);

                    DrawAreaProc.sub_328C0(rect);
                }
            }
            return;
        }

        /// <summary>
        /// The same traversal as w_Control_ClearText, but it prints each current string in color
        /// 243 and hands each area to DrawAreaProc.sub_328C0.
        /// </summary>
        protected void w_Control_DrawText()
        {
            TextProc.w_SetTextColor(243);

            var controls = this.Parent.Controls;
            var count = controls.Count;
            for (int i = 0; i < count; i++)
            {
                // Combobox or MenuText or ControlUnknown11
                ControlBase control = controls[i];

                if (control.Type == 3 || control.Type == 8 || control.Type == 11)
                {
                    string str;

                    if (control.Type == 3)
                    {
                        str = ((ControlCombobox)control).sub_163A8();
                    }
                    else
                    {
                        str = control is ControlUnknown11 ? (string)Parent.field_6[control.BtnId] : control.Text.Text;
                    }

                    var strLen = TextProc.w_GetTextCenterOffset(TextProc.V_FONT_PTR, str);

                    var rect = new s_ImageRectangle();
                    rect.Left = control.PosX;
                    if (control.Type == 3)
                    {
                        rect.Left -= (short)(strLen / 2);
                    }
                    rect.Top = control.PosY;
                    rect.Right = (short)(rect.Left + strLen - 1);
                    rect.Bottom = (short)(rect.Top + TextProc.V_FONT_PTR.Height);
                    rect.Width = (short)(rect.Right - rect.Left + 1);
                    rect.Height = (short)(rect.Bottom - rect.Top + 1);

                    TextProc.w_PrintString(rect.Left, rect.Top, str);

                    rect.Left += Parent.PosX;
                    rect.Right += Parent.PosX;
                    rect.Top += Parent.PosY;
                    rect.Bottom += Parent.PosY;
                    // recalc width, height
                    rect.Width = (short)(rect.Right - rect.Left + 1);
                    rect.Height = (short)(rect.Bottom - rect.Top + 1);

                    DrawAreaProc.sub_328C0(rect);
                }
            }
        }

        /// <summary>
        /// Inclusive bounds test against the normal image in screen space. With layer X 100, PosX
        /// 20 and width 50, mouse X 120 through 169 counts as inside.
        /// </summary>
        public bool w_IsMouseOverControl()
        {
            int x1 = this.Parent.ForegroundVideoLayer.PosX + this.PosX;
            int y1 = this.Parent.ForegroundVideoLayer.PosY + this.PosY;
            int x2 = this.ImageOffset1.field_4.SizeX + x1 - 1;
            int y2 = this.ImageOffset1.field_4.SizeY + y1 - 1;
            if (x1 > MouseProc.V_MOUSE_SCREEN_X) return false;
            if (x2 < MouseProc.V_MOUSE_SCREEN_X) return false;
            if (y1 > MouseProc.V_MOUSE_SCREEN_Y) return false;
            if (y2 < MouseProc.V_MOUSE_SCREEN_Y) return false;
            return true;
        }
    }
}
