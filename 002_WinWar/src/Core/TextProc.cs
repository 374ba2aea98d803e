/*
 * Renders text into the current image with 2-bit glyphs from V_CUR_FONT_PTR and a three-entry
 * colour table, and measures text width. w_PrintString encodes the string with the selected
 * locale's encoding, walks the bytes and handles newline, tab and @ colour escapes. Every other
 * byte goes to w_PrintString_Impl, which draws one glyph at the image stream's Position and
 * returns its width. The font metrics and the pen stream live in static fields shared by all
 * calls, so V_CUR_FONT_PTR must be set before printing.
 */
using System;
using System.Text;
using WinWar.Core.Utils;
using WinWar.New;

namespace WinWar.Core
{
    public class TextProc
    {
        public static s_Font V_CUR_FONT_PTR;
        public static s_Font V_FONT = null;
        public static s_Font V_FONT_2 = null;

        /// <summary>
        /// Colour for each 2-bit pixel value; entry 0 is never read, because value 0 leaves the
        /// pixel untouched.
        /// </summary>
        private static byte[] V_TEXT_COLORS = new byte[4];

        private static int V_TAB_CHAR_SIZE = 8;

        internal static s_Font V_FONT_PTR;
        /// <summary>
        /// Extra pixel rows added between lines at each newline.
        /// </summary>
        internal static int word_5543E = 0;

        private static WarStream V_IMAGE_BODY_FOR_TEXT;
        private static int V_CHAR_BYTES_X;
        private static int V_CHAR_BYTES_Y;
        private static int V_CHAR_BYTE_SIZE;
        private static int V_NEW_LINE_OFFSET_X;
        private static byte V_HIGHLIGHTED_TEXT_COL;
        private static byte V_REGULAR_TEXT_COL;
        private static int V_FONT_FIRST_INDEX;

        /// <summary>
        /// Maps pixel values 1, 2 and 3 to consecutive palette indices, e.g. 100 gives 100, 101 and
        /// 102.
        /// </summary>
        public static void w_SetTextColor(int startIndex)
        {
            V_TEXT_COLORS[1] = (byte)startIndex;
            V_TEXT_COLORS[2] = (byte)(startIndex + 1);
            V_TEXT_COLORS[3] = (byte)(startIndex + 2);
        }

        public static void w_PrintString(int x, int y, string str)
        {
            // Trailing NUL characters are trimmed so they are not drawn; each encoded byte then
            // indexes the font's Chars directly.
            str = str.TrimEnd('\0');
            w_PrintString(x, y, LocalizationProvider.SelectedLocal.GetEncoding().GetBytes(str));
        }

        private static void w_PrintString(int x, int y, byte[] chars)
        {
            int initialX = x;
            int cury = y;
            WarImage ptr = ParamsContainer.V_IMAGE_PTR;
            WarStream imgBody = ptr.BodyPtr;
            V_FONT_FIRST_INDEX = V_CUR_FONT_PTR.FirstCharIndex;
            V_CHAR_BYTES_Y = V_CUR_FONT_PTR.Height;
            V_CHAR_BYTES_X = V_CUR_FONT_PTR.BytesX;
            V_CHAR_BYTE_SIZE = V_CHAR_BYTES_Y * V_CHAR_BYTES_X;
            // A stored glyph row is this many pixels wide, at four pixels per byte;
            // V_NEW_LINE_OFFSET_X moves from the end of such a row to the start of the next image
            // row.
            int startSpaceWidth = V_CHAR_BYTES_X * 4;
            V_NEW_LINE_OFFSET_X = ptr.SizeX - startSpaceWidth;
            int lineStartX = initialX;
            byte ch;
            bool isLineStart = true;
            for (int i = 0; i < chars.Length; i++)
            {
                ch = chars[i];
                // After the start, a newline or a tab, Position is recomputed from cury and x;
                // otherwise it follows on from the previous glyph.
                if (isLineStart)
                {
                    V_IMAGE_BODY_FOR_TEXT = imgBody;
                    V_IMAGE_BODY_FOR_TEXT.Position = ParamsContainer.V_IMAGE_PTR.SizeX * cury + x;
                    isLineStart = false;
                }

                if (ch == 0x0A)
                {
                    cury += V_CUR_FONT_PTR.Height + word_5543E;
                    x = lineStartX;
                    isLineStart = true;
                    continue;
                }

                if (ch == 0x09)
                {
                    // Tab stops are counted from startSpaceWidth: with BytesX 2 that is 8, so x 20
                    // gives 12 % 8 = 4 and x moves to 24.
                    int spaces = x - startSpaceWidth;
                    x += V_TAB_CHAR_SIZE - (spaces % V_TAB_CHAR_SIZE);
                    isLineStart = true;
                    continue;
                }

                // @1 switches to the highlighted colours and @2 to the regular ones, drawing
                // nothing. @@ draws one @. An @ followed by anything else draws @ and leaves the
                // next byte to be handled normally.
                if (ch == '@')
                {
                    ch = chars[i + 1];
                    if (ch == '1')
                    {
                        V_TEXT_COLORS[1] = V_HIGHLIGHTED_TEXT_COL;
                        V_TEXT_COLORS[2] = (byte)(V_HIGHLIGHTED_TEXT_COL + 1);
                        V_TEXT_COLORS[3] = (byte)(V_HIGHLIGHTED_TEXT_COL + 2);
                        i++;
                        if (i >= chars.Length)
                        {
                            return;
                        }

                        continue;
                    }

                    if (ch == '2')
                    {
                        V_TEXT_COLORS[1] = V_REGULAR_TEXT_COL;
                        V_TEXT_COLORS[2] = (byte)(V_REGULAR_TEXT_COL + 1);
                        V_TEXT_COLORS[3] = (byte)(V_REGULAR_TEXT_COL + 2);
                        i++;
                        if (i >= chars.Length)
                        {
                            return;
                        }

                        continue;
                    }

                    if (ch == '@')
                    {
                        i++;
                    }

                    ch = 0x40;
                }

                x += w_PrintString_Impl(ch);
            }
        }

        /// <summary>
        /// Moves current toward aResources by a sixteenth of the gap plus one: from 100 toward 200
        /// it becomes 107, and toward 0 it becomes 93 (-100 / 16 truncates to -6, minus 1). Equal
        /// values stay unchanged. The stepped value is then formatted into name and printed.
        /// </summary>
        internal static void w_PrintResourcesString(string name, int x, int y,
            ref uint current, uint aResources)
        {
            int diff = (int)(aResources - current);
            if (diff > 0)
            {
                current += (uint)((diff / 16) + 1);
            }
            else if (diff < 0)
            {
                current += (uint)((diff / 16) - 1);
            }

            string str = SystemProc.sprintf_(name, current);
            w_PrintString(x, y, str);
        }

        internal static void w_SetTextColors(int highlightedColor, int regularColor)
        {
            V_HIGHLIGHTED_TEXT_COL = (byte)highlightedColor;
            V_REGULAR_TEXT_COL = (byte)regularColor;
        }

        /// <summary>
        /// Returns the pixel width of the widest line, not an offset. Each tab adds a fixed
        /// V_TAB_CHAR_SIZE, colour escapes add nothing, and @@ counts as one @.
        /// </summary>
        internal static int w_GetTextCenterOffset(s_Font font, string str)
        {
            int curOffset = 0;
            int maxOffset = 0;
            byte[] chars = LocalizationProvider.SelectedLocal.GetEncoding().GetBytes(str);
            for (int i = 0; i < chars.Length; i++)
            {
                byte ch = chars[i];
                if (ch == 0x0A)
                {
                    if (curOffset > maxOffset)
                    {
                        maxOffset = curOffset;
                    }

                    curOffset = 0;
                    continue;
                }

                if (ch == 0x09)
                {
                    curOffset += V_TAB_CHAR_SIZE;
                    continue;
                }

                if (ch == '@')
                {
                    ch = chars[i + 1];
                    if (ch == '1' || ch == '2')
                    {
                        i++;
                        continue;
                    }

                    if (ch == '@')
                    {
                        i++;
                    }
                }

                curOffset += font.Chars[chars[i]].Width;
            }

            if (curOffset > maxOffset)
            {
                maxOffset = curOffset;
            }

            return maxOffset;
        }

        /// <summary>
        /// Each glyph row has BytesX bytes, each packing four pixels two bits at a time from the
        /// low bits, and no body byte is read once Width pixels are done. For Width 5 and BytesX 2,
        /// the first byte gives 4 pixels and the second gives 1 while three slots are stepped over;
        /// imgOffset then jumps by V_NEW_LINE_OFFSET_X to the next row.
        /// </summary>
        private static int w_PrintString_Impl(byte ch)
        {
            int imgOffset = V_IMAGE_BODY_FOR_TEXT.Position;
            s_FontChar chDesc = V_CUR_FONT_PTR.Chars[ch];
            int bodyOffset = 0;
            int i = 0;
            int j = 0;
            for (; V_CHAR_BYTES_Y > i; i++)
            {
                j = chDesc.Width;
                for (int k = 0; k < V_CHAR_BYTES_X; k++)
                {
                    if (j != 0)
                    {
                        int curChar = chDesc.Body[bodyOffset];
                        bodyOffset++;
                        for (int m = 0; m < 4; m++)
                        {
                            if (j != 0)
                            {
                                int similar = curChar & 3;
                                if (similar != 0)
                                {
                                    V_IMAGE_BODY_FOR_TEXT.WriteByte(imgOffset,
                                        V_TEXT_COLORS[similar]);
                                }

                                curChar /= 4;
                                j--;
                            }

                            // The offset advances for every slot, drawn or transparent, so each
                            // row always spans BytesX * 4 pixels.
                            imgOffset++;
                        }
                    }
                    else
                    {
                        imgOffset += 4;
                    }
                }

                imgOffset += V_NEW_LINE_OFFSET_X;
            }

            // The pen moves by the glyph width, which can be narrower than the stored row, so the
            // next glyph starts right after the visible pixels.
            V_IMAGE_BODY_FOR_TEXT.Position += chDesc.Width;
            return chDesc.Width;
        }
    }
}
