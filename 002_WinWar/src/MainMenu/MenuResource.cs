/*
 * Reads menu panel records out of byte streams: images, labels, texts, a panel background and the
 * panel container that holds them. s_MenuImage and s_MenuLabel stop reading after a leading Int16
 * of -1, which marks an empty entry. Text properties store a raw key and run it through the
 * selected locale on each read. s_MenuResource ties a panel to two adjacent video layers, and
 * s_MenuBackground holds the panel's button and procedure ids.
 */
using System;
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Controls;
using WinWar.New;

namespace WinWar.MainMenu
{
    public class s_MenuImage
    {
        public s_MenuImage()
        {
                    
        }

        /// <summary>
        /// Reads a 4-byte entry: Int16 Type at +0, then Int16 field_2 at +2 unless Type is -1, in
        /// which case field_2 stays 0. field_4 is not set by either constructor.
        /// </summary>
        public s_MenuImage(WarStream stream, Int32 offset)
        {
            this.Type = stream.ReadInt16(offset);
            if (Type == -1)
                return;
            field_2 = stream.ReadInt16(offset + 2);
        }

        /// <summary>
        /// Type of image.
        /// </summary>
        public Int16 Type;

        /// <summary>
        /// Resource ID.
        /// </summary>
        public Int16 field_2;

        /// <summary>
        /// My image.
        /// </summary>
        public WarImage field_4;
    }

    public class s_MenuLabel
    {
        public s_MenuLabel()
        {

        }

        /// <summary>
        /// Reads Type at +0 and stops on -1. Otherwise it reads PosX at +2, PosY at +4 and a 32-bit
        /// offset at +6, then follows that offset according to Type.
        /// </summary>
        public s_MenuLabel(LocalizationStream stream, Int32 offset)
        {
            this.Type = stream.ReadInt16(offset);
            if (Type == -1)
                return;
            this.PosX = stream.ReadInt16(offset + 2);
            this.PosY = stream.ReadInt16(offset + 4);
            // For Type 4 the offset points at an image, for Type 3 at an Int16 stored into
            // TextOffset, and for any other type at a string key. For example, Type 3 with an
            // offset of 0x200 reads TextOffset from 0x200.
            Int32 textOffset = stream.ReadInt32(offset + 6);
            if (Type == 4)
            {
                Image = new WarImage(stream, textOffset);
            }
            else if (Type == 3)
            {
                TextOffset = stream.ReadInt16(textOffset);
            }
            else
                this.Text = stream.ReadString(textOffset);
        }

        /// <summary>
        /// Type of menu label.
        /// </summary>
        public Int16 Type;

        /// <summary>
        /// X-coordinate.
        /// </summary>
        public Int16 PosX;

        /// <summary>
        /// Y-coordinate.
        /// </summary>
        public Int16 PosY;

        /// <summary>
        /// Image.
        /// </summary>
        public WarImage Image;

        string _text;
        /// <summary>
        /// Text.
        /// </summary>
        public String Text
        {
            // The lookup happens on every read, so the getter returns the selected locale's text
            // for the stored key, not the value that was set.
            get { return LocalizationProvider.SelectedLocal.GetMenu(_text); }
            set { _text = value; }
        }
        
        public Int32 TextOffset;
    }

    public class s_MenuText : IComparable<s_MenuText>
    {
        public Int32 Offset;
        string _text;
        public String Text
        {
            get { return LocalizationProvider.SelectedLocal.GetMenu(_text); }
            set { _text = value; }
        }

        /// <summary>
        /// Orders by Offset alone, so List.Sort puts entries in ascending Offset, and equal offsets
        /// compare as equal.
        /// </summary>
        public Int32 CompareTo(s_MenuText other)
        {
            return this.Offset.CompareTo(other.Offset);
        }
    }

    public class s_MenuResource
    {
        public WarImage Image;
        public s_VideoLayer BackgroundVideoLayer;
        public s_VideoLayer ForegroundVideoLayer;
        public Int16 PosX;
        public Int16 PosY;
        public s_MenuBackground MenuBack;
        public List<s_MenuImage> field_12 = new List<s_MenuImage>();
        public List<s_MenuText> field_16 = new List<s_MenuText>();
        public List<s_MenuText> field_1A = new List<s_MenuText>();
        public List<s_MenuLabel> MenuLabels = new List<s_MenuLabel>();
        public List<ControlBase> Controls = new List<ControlBase>();
        public List<object> field_6;

        /// <summary>
        /// Foreground is layerId and background is layerId + 1, so both indices must exist in
        /// V_VIDEOLAYERS; for example, 10 uses layers 10 and 11.
        /// </summary>
        public void SetVideoLayer(Int32 layerId)
        {
            ForegroundVideoLayer = VideoProc.V_VIDEOLAYERS[layerId];
            BackgroundVideoLayer = VideoProc.V_VIDEOLAYERS[layerId + 1];
        }

        /// <summary>
        /// Hides the menu.
        /// </summary>
        public void w_MenuResource_Close()
        {
            // Both fields come from SetVideoLayer, which has to run first; otherwise they are null
            // here.
            ForegroundVideoLayer.Active = false;
            BackgroundVideoLayer.Active = false;
        }
    }

    public class s_MenuBackground
    {
        public s_MenuImage MainImageOffset;
        public Int16 BtnOKId;
        public Int16 BtnCancelId;
        public Int32 ClickProcId;
        public Int32 BeforeShowId;
        public Int32 SomeProcOffset;
        public Int32 BeforeCloseId;
        public ParamsDelegate ClickProc;
        public MenuDelegate BeforeShow;
        public ParamsBoolDelegate SomeProc;
        public MenuDelegate BeforeClose;

        public s_MenuBackground()
        {
            // Procedure ids of -1 below mark them as unset, and the OK and Cancel ids start at 0.
            BtnOKId = 0;
            BtnCancelId = 0;

            ClickProcId = -1;
            BeforeShowId = -1;
            SomeProcOffset = -1;
            BeforeCloseId = -1;
        }

        public s_MenuBackground(WarStream body, Int32 offset, MenuPanel resources)
        {
            // Parses a 24-byte record: an Int32 image reference at +0 resolved through
            // resources.GetImage, Int16 OK and Cancel ids at +4 and +6, then four Int32 procedure
            // ids at +8, +12, +16 and +20. The delegate fields are left null.
            MainImageOffset = resources.GetImage(body.ReadInt32(offset));
            
            BtnOKId = body.ReadInt16(offset + 4);
            BtnCancelId = body.ReadInt16(offset + 6);
            ClickProcId = body.ReadInt32(offset + 8);
            BeforeShowId = body.ReadInt32(offset + 12);
            SomeProcOffset = body.ReadInt32(offset + 16);
            BeforeCloseId = body.ReadInt32(offset + 20);
        }
    }
}
