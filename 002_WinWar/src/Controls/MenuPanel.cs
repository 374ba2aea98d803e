/*
 * Builds a menu panel from a binary resource held in a LocalizationStream, then drives its
 * display. The constructor reads a header of fixed offsets, each pointing to a table: images, text
 * offsets, the background, labels and controls. w_MenuPanel_Init binds the background callbacks
 * and some label texts by index from the field_6 list. w_MenuPanel_Show loads images, sets up the
 * background and foreground video layers, and draws the labels and controls;
 * w_MenuPanel_BeforeCloase runs the close callback. Images and texts are cached by stream offset,
 * so repeated lookups of one offset return the same object.
 */
using System;
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.New;
using s_MenuResource = WinWar.MainMenu.s_MenuResource;
using s_MenuImage = WinWar.MainMenu.s_MenuImage;
using s_MenuText = WinWar.MainMenu.s_MenuText;
using s_MenuLabel = WinWar.MainMenu.s_MenuLabel;
using s_MenuBackground = WinWar.MainMenu.s_MenuBackground;

namespace WinWar.Controls
{
    public class MenuPanel : s_MenuResource
    {
        private LocalizationStream _stream;
        /// <summary>
        /// Keyed by the offset of each image's table entry in the stream, which is the value
        /// GetImage receives.
        /// </summary>
        private Dictionary<Int32, s_MenuImage> _imageOffsets = new Dictionary<int, s_MenuImage>();
        /// <summary>
        /// Caches texts by string offset, so each offset yields one shared s_MenuText.
        /// </summary>
        private Dictionary<Int32, s_MenuText> _textOffsets = new Dictionary<Int32, s_MenuText>();

        /// <summary>
        /// Leaves every table empty and _stream null, for panels whose controls and labels are
        /// added in code.
        /// </summary>
        public MenuPanel()
        {

        }

        public MenuPanel(LocalizationStream stream)
        {
            _stream = stream;
            // Header layout: int16 layer at 0, int16 X at 2 and Y at 4, and int32 table offsets at
            // 10, 18, 26, 30, 34 and 38.
            SetVideoLayer(stream.ReadInt16(0));
            PosX = stream.ReadInt16(2);
            PosY = stream.ReadInt16(4);           
            Image = new WarImage(stream, stream.ReadInt32(10));
            Int32 idx = 0;
            while (true)
            {
                // Image entries are 8 bytes each, and an entry whose first int16 is -1 ends the
                // table. The images are read first, so they are in _imageOffsets before the
                // background, labels and controls, which receive this panel, are built.
                Int32 iteratorOffset = stream.ReadInt32(18) + idx*8;
                if (stream.ReadInt16(iteratorOffset) == -1)
                {
                    break;
                }
                var img = new s_MenuImage(stream, iteratorOffset);
                _imageOffsets.Add(iteratorOffset, img);
                field_12.Add(img);
                idx++;
            }
            idx = 0;
            Int32 numToRead = -1;
            while (true)
            {
                // Text entries are 4-byte offsets. The loop stops when a -1 follows a -1, or at
                // once if the first entry is -1, because numToRead starts at -1. Every entry read,
                // including the final -1, goes into field_1A, and each -1 becomes null through
                // GetText. For entries 100, -1, 200, -1, -1 the loop adds five items, three of
                // them null.
                Int32 iteratorOffset = stream.ReadInt32(stream.ReadInt32(26) + idx*4);
                field_1A.Add(GetText(iteratorOffset));
                if (iteratorOffset == -1 && numToRead == -1)
                {
                    break;
                }
                numToRead = iteratorOffset;
                idx++;
            }
            // The background record receives this panel and is built after the image and text
            // tables are loaded.
            MenuBack = new s_MenuBackground(stream, stream.ReadInt32(30), this);
            idx = 0;
            while (true)
            {
                // Label entries are 10 bytes each, ended by an entry whose first int16 is -1.
                Int32 labelOffset = stream.ReadInt32(34) + idx*10;
                if (stream.ReadInt16(labelOffset) == -1)
                {
                    break;
                }
                var label = new s_MenuLabel(stream, labelOffset);
                MenuLabels.Add(label);
                idx++;
            }
            idx = 0;
            while (true)
            {
                // Control entries are 28 bytes each, and the first int16 is the type that picks
                // the class. Type 4, or any type above 11, matches no case and throws
                // NotImplementedException, which aborts building the panel.
                Int32 baseOffset = stream.ReadInt32(38) + idx*28;
                Int32 type = stream.ReadInt16(baseOffset);
                if (type == -1)
                {
                    break;
                }
                ControlBase control = null;
                switch (type)
                {
                    case 0:
                        control = new ControlButton(stream, baseOffset, this);
                        break;
                    case 1:
                        control = new ControlDec(stream, baseOffset, this);
                        break;
                    case 2:
                        control = new ControlInc(stream, baseOffset, this);
                        break;
                    case 3:
                        control = new ControlCombobox(stream, baseOffset, this);
                        break;
                    case 5:
                        control = new ControlList(stream, baseOffset, this);
                        break;
                    case 9:
                        control = new ControlOpenFile(stream, baseOffset, this);
                        break;
                    case 6:
                        control = new ControlUnknown6(stream, baseOffset, this);
                        break;
                    case 7:
                        control = new ControlUnknown7(stream, baseOffset, this);
                        break;
                    case 10:
                        control = new ControlUnknown10(stream, baseOffset, this);
                        break;
                    case 8:
                        control = new ControlLabel(stream, baseOffset, this);
                        break;
                    case 11:
                        control = new ControlUnknown11(stream, baseOffset, this);
                        break;
                    default:
                        throw new NotImplementedException();
                }
                Controls.Add(control);              
                idx++;
            }
            
        }

        public s_MenuImage GetImage(Int32 offset)
        {
            // An offset of zero or below means no image. Any other offset must be the start of an
            // image table entry read by the constructor, or the dictionary lookup throws.
            if (offset <= 0)
            {
                return null;
            }
            return _imageOffsets[offset];
        }

        public s_MenuText GetText(Int32 offset)
        {
            if (offset < 0)
            {
                return null;
            }
            if (!_textOffsets.ContainsKey(offset))
            {
                // Offset 0 gives an empty text without reading the stream; negative offsets were
                // already turned into null above.
                string text =  string.Empty;
                if (offset > 0)
                {
                    text = _stream.ReadString(offset);
                }
                var entity = new s_MenuText()
                {
                    Text = text,
                    Offset = offset
                };
                // field_16 is sorted again after each insert, so it stays ordered as texts are
                // added.
                field_16.Add(entity);
                field_16.Sort();
                _textOffsets.Add(offset, entity);
            }
            return _textOffsets[offset];
        }

        public void w_MenuPanel_Init()
        {       
            // Without a callback list, every background callback is cleared.
            if (field_6 == null || field_6.Count == 0)
            {
                MenuBack.ClickProc = null;
                MenuBack.BeforeShow = null;
                MenuBack.SomeProc = null;
                MenuBack.BeforeClose = null;
            }
            else
            {
                var bg = MenuBack;
                // Each id indexes field_6, and -1 means none. SomeProcOffset is used as an index
                // in the same way. The entry must be of the delegate type it is cast to, or the
                // cast throws InvalidCastException.
                if (bg.ClickProcId != -1)
                {
                    bg.ClickProc = (ParamsDelegate)field_6[bg.ClickProcId];
                }
                else
                {
                    bg.ClickProc = null;
                }
                if (bg.SomeProcOffset != -1)
                {
                    bg.SomeProc = (ParamsBoolDelegate)field_6[bg.SomeProcOffset];
                }
                else
                {
                    bg.SomeProc = null;
                }

                if (bg.BeforeShowId != -1)
                {
                     bg.BeforeShow = (MenuDelegate)field_6[bg.BeforeShowId];
                }
                else
                {
                    bg.BeforeShow = null;
                }
                if (bg.BeforeCloseId != -1)
                {
                    bg.BeforeClose = (MenuDelegate)field_6[bg.BeforeCloseId];
                }
                else
                {
                    bg.BeforeClose = null;
                }                                               
            }
            // Setting up controls
            foreach (var lbl in this.MenuLabels)
            {
                // A type 3 label takes its text from field_6, using TextOffset as the index, and
                // that entry must hold a string.
                if (lbl.Type == 3)
                {
                    lbl.Text = (string)field_6[lbl.TextOffset];
                }
            }
            foreach (var ctl in this.Controls)
            {
                // Controls of types 8, 3, 4 and 5 lose their images; type 5 keeps ImageOffset1 and
                // loses only ImageOffset2.
                if (ctl.Type == 8 || ctl.Type == 3 || ctl.Type == 4 || ctl.Type == 5)
                {
                    if (ctl.Type != 5)
                    {
                        ctl.ImageOffset1 = null;
                    }
                    ctl.ImageOffset2 = null;
                }
            }
        }

        public void w_MenuPanel_BeforeCloase()
        {
            if (MenuBack.BeforeClose != null)
            {
                MenuBack.BeforeClose(this);
            }
        }

        public void w_MenuPanel_Show()
        {
            foreach (var img in field_12)
            {
                // Type 581 copies the current menu background: a new buffer of SizeX*SizeY bytes
                // is allocated and the pixels copied into it. Any other type, or a background with
                // no body, loads the image resource whose id is the type.
                if (img.Type == 581 && FormBase.V_MENU_BACKGROUND.BodyPtr != null)
                {
                    img.field_4 = new WarImage();
                    img.field_4.SizeX = FormBase.V_MENU_BACKGROUND.SizeX;
                    img.field_4.SizeY = FormBase.V_MENU_BACKGROUND.SizeY;
                    img.field_4.BodyPtr = MemoryProc.w_AllocMemoryBuf(FormBase.V_MENU_BACKGROUND.SizeY * FormBase.V_MENU_BACKGROUND.SizeX);
                    SystemProc.ArrayCopy(FormBase.V_MENU_BACKGROUND.BodyPtr, img.field_4.BodyPtr, FormBase.V_MENU_BACKGROUND.SizeY * FormBase.V_MENU_BACKGROUND.SizeX);
                }
                else
                {
                    ResourceProc.w_ReadResourceHeader(img.Type, 0);
                    ResourceProc.w_ExtractImage(ref img.field_4, null);
                }
            }
           
            // The background layer shows MenuBack's main image as it is. The foreground layer
            // shows this panel's own Image, which gets a fresh buffer of the same size and is
            // drawn with transparency on top.
            var mVideoImage = MenuBack.MainImageOffset.field_4;
            BackgroundVideoLayer.PosX = PosX;
            BackgroundVideoLayer.PosY = PosY;
            BackgroundVideoLayer.SizeX = mVideoImage.SizeX;
            BackgroundVideoLayer.SizeY = mVideoImage.SizeY;
            BackgroundVideoLayer.ImagePtr = mVideoImage;
            BackgroundVideoLayer.ProcessProc = VideoProc.w_ImageOverImage;
            BackgroundVideoLayer.Active = true;
            Image.SizeX = mVideoImage.SizeX;
            Image.SizeY = mVideoImage.SizeY;
            Image.BodyPtr = MemoryProc.w_AllocMemoryBuf(Image.SizeX * Image.SizeY); 
            ForegroundVideoLayer.PosX = PosX;
            ForegroundVideoLayer.PosY = PosY;
            ForegroundVideoLayer.SizeX = Image.SizeX;
            ForegroundVideoLayer.SizeY = Image.SizeY;
            ForegroundVideoLayer.ImagePtr = this.Image;
            ForegroundVideoLayer.ProcessProc = VideoProc.w_ImageOverImageTrans;
            ForegroundVideoLayer.Active = true;
            // From here drawing goes to Image. It is cleared to 0 before BeforeShow runs, so the
            // callback draws onto a blank foreground.
            ParamsContainer.V_IMAGE_PTR = this.Image;
            VideoProc.w_ClearImage(0);
            w_MenuPanel_BeforeShow();
            TextProc.V_CUR_FONT_PTR = TextProc.V_FONT_PTR;
            TextProc.w_SetTextColor(243);
            var baseImage = this.Image;
            foreach (var lbl in MenuLabels)
            {
                if (lbl.Type == 4)
                {
                    // Image labels are drawn into the background image, then the draw target is
                    // set back to the foreground.
                    ParamsContainer.V_IMAGE_PTR = this.MenuBack.MainImageOffset.field_4;
                    lbl.Image.w_DrawImage(lbl.PosX, lbl.PosY );
                    ParamsContainer.V_IMAGE_PTR = baseImage;
                }
                else
                {
                    // The value from w_GetTextCenterOffset is halved and subtracted for types 0
                    // and 3, and subtracted whole for type 2; other types print at PosX. For type
                    // 0 at PosX 100 with a value of 40, printing starts at 80.
                    Int32 textWidth = TextProc.w_GetTextCenterOffset(TextProc.V_FONT, lbl.Text);
                    if (lbl.Type == 0 || lbl.Type == 3)
                    {
                        lbl.PosX -= (Int16)(textWidth / 2);
                    }
                    else if (lbl.Type == 2)
                    {
                        lbl.PosX -= (Int16) textWidth;
                    }
                    TextProc.w_PrintString(lbl.PosX, lbl.PosY, lbl.Text);
                }
            }
            // Controls are drawn last, over the labels.
            w_DrawMenuButtons();
        }

        private void w_MenuPanel_BeforeShow()
        { 
            if (MenuBack.BeforeShow != null)
            {
                MenuBack.BeforeShow(this);
            }
        }

        private void w_DrawMenuButtons()
        {
            foreach (var ctl in Controls)
            {
                ctl.Draw();
            }
        }

        public void w_DrawListControl()
        {
            var lineHeight = TextProc.V_FONT_PTR.Height;
            Int32 id = 0;
            // Finds the first control of type 5; if there is none, the method returns without
            // drawing.
            while (this.Controls[id].Type != 5)
            {
                id++;
                if (id >= this.Controls.Count)
                {
                    return;
                }
               
            }
            ControlList control = (ControlList)this.Controls[id];
            // The selected row index is the value in field_6 at the list's BtnId.
            int selected = (int)field_6[control.BtnId];
            // Rows start 3 pixels inside the control and text 5 pixels in. rectWidth works out to
            // control.field_8, and rectHeight to the font's line height.
            int textX = control.PosX + 5;
            int rectX = control.PosX + 3;
            int rectY = control.PosY + 3;
            int textY = control.PosY + 3;
            int rectBottom = lineHeight + textY - 1;
            int rectWidth = rectX + control.field_8 - 1 - rectX + 1;
            int rectHeight = rectBottom - textY + 1;
            if (control.TextItems.Count == 0)
            {
                return;
            }
            for (Int32 i = 0; i < control.TextItems.Count; i++)
            {
                string text = control.TextItems[i].Text;
                if (i == selected)
                {
                    GraphProc.V_DRAW_COLOR = 246;
                }
                else
                {
                    GraphProc.V_DRAW_COLOR = 251;
                }
                GraphProc.w_DrawRectFill(rectX, rectY, rectWidth, rectHeight);
                if (!string.IsNullOrEmpty(text))
                {
                    TextProc.w_SetTextColor(243);
                    TextProc.w_PrintString(textX, textY, text);
                }
                textY += lineHeight;
                rectY += lineHeight;
                rectBottom += lineHeight;
            }
            ForegroundVideoLayer.w_ExtendDrawAreaIfNeeded();
        }
        
    }
}
