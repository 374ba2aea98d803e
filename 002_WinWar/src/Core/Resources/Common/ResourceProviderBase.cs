/*
 * Decodes a font resource from the selected localization into an s_Font. Four header bytes come
 * first, followed by a table of three-byte entries, each a two-byte offset and a one-byte width.
 * There is one entry per character from FirstCharIndex upward, and each offset points at that
 * glyph's bytes within the same data.
 */
namespace WinWar.Core.Resources.Common
{
    using System;

    using WinWar.Core.Api;
    using WinWar.Core.Api.Interfaces;
    using WinWar.Core.Api.New;
    using WinWar.New;

    public class ResourceProviderBase : Api.Interfaces.IResourcesProvider
    {
        private WarFile _file;

        public ResourceProviderBase(WarFile file)
        {
            this._file = file;
        }

        public s_Font w_ExtractFont(Int32 resourceId)
        {
            s_Font font = new s_Font();

            WarStream str = LocalizationProvider.SelectedLocal.GetResource(resourceId);

            font.FirstCharIndex = str.Body[0];
            font.BytesX = str.Body[1];
            font.Height = str.Body[2];
            font.field_3 = str.Body[3];

            WarStream fontChars = new WarStream(str, 4);

            for (int i = font.FirstCharIndex; i < 256; i++)
            {
                ushort offset = fontChars.ReadUInt16((i - font.FirstCharIndex) * 3);
                byte width = fontChars.ReadByte((i - font.FirstCharIndex) * 3 + 2);

                // A zero offset ends the table and leaves all later characters unset.
                if (offset == 0)
                {
                    break;
                }

                // n is the width divided by 4, rounded up: width 9 gives 9>>2 = 2, plus 1 for the
                // remainder, so 3, and the glyph takes Height*3 bytes.
                Int32 n = width >> 2;
                if ((width & 3) != 0)
                {
                    n++;
                }

                Byte[] charData = new Byte[font.Height * n];

                for (int j = 0; j < charData.Length && j < fontChars.Size - 4; j++)
                {
                    // Do not remove first condition!
                    if (offset + j >= fontChars.Size - 4)
                    {
                        // A glyph that runs past the readable data ends decoding, and the font is
                        // returned with only the characters read so far.
                        return font;
                    }
                    charData[j] = fontChars.ReadByte(offset + j);
                }

                font.Chars[i] = new s_FontChar() { Offset = offset, Width = width, Body = charData };
            }

            return font;
        }
    }
}
