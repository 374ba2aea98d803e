/*
 * Composites up to 32 layers into a 320 by 200 screen page of one byte per pixel and copies the
 * changed part to MainProc.Display. Each layer slot holds a position, size, image and draw
 * callback. Changes grow the dirty rectangle V_DRAW_AREA; w_ProcessScreenImages clips it, draws
 * active layers from 31 down to 0 into V_SCREEN_PAGE, sends that span to the display in 4-byte
 * steps and then resets it. Every blit writes into ParamsContainer.V_IMAGE_PTR, so code swaps that
 * target in and restores it around drawing. w_InitScreen2 must run first so that the buffers and
 * slots exist.
 */
namespace WinWar.Core.VideoSystem
{
    using System;

    using WinWar.Core.Animation;
    using VideoSystem.Classic;


    public class VideoProc: WinWar.Core.Api.Interfaces.Video.IMainVideoSystem
    {
        /// <summary>
        /// When false, the layer numbered MouseProc.V_MOUSE_VIDEOLAYER is skipped during
        /// compositing.
        /// </summary>
        public static Boolean ShowMouse = true;
        
        /// <summary>
        /// Holds the page pixels under layer 0 while that layer is drawn; w_InitScreen gives it 256
        /// bytes.
        /// </summary>
        internal static WarImage V_CURSOR_BUF = new WarImage();
        /// <summary>
        /// Off-screen page that layers are composited into before the dirty span is copied to the
        /// display.
        /// </summary>
        public static WarImage V_SCREEN_PAGE = new WarImage();
        internal static s_Cursor V_CURSOR_CUR = new s_Cursor();
        internal static s_Cursor V_CURSOR_2 = new s_Cursor();
        /// <summary>
        /// Dirty rectangle in screen coordinates. In its empty state Left and Top are 32767 and
        /// Right and Bottom are large negatives, so the first merge in sub_33A30 takes the new
        /// edges as they are.
        /// </summary>
        internal static s_ImageRectangle V_DRAW_AREA = new s_ImageRectangle();
        /// <summary>
        /// Rectangle around layer 0 used by w_CursorToBuf; w_CursorFromBuf reuses its Width and
        /// Height.
        /// </summary>
        private static s_ImageRectangle V_CURSOR_RECT = new s_ImageRectangle();
        /// <summary>
        /// Fixed 32 slots indexed by layer id; higher ids are drawn first, so lower ids end up on
        /// top.
        /// </summary>
        internal static s_VideoLayer[] V_VIDEOLAYERS = new s_VideoLayer[32];

        private ClassicVideoSystemDescriptor _videoDescriptor = new ClassicVideoSystemDescriptor();


        /// <summary>
        /// Allocates the buffers, then resets the draw area and all layer slots; this must run
        /// before any layer is registered or drawn.
        /// </summary>
        public void w_InitScreen2()
        {
            w_InitScreen();
            sub_3B3A0();
        }

        private void w_InitScreen()
        {
            V_SCREEN_PAGE.SizeX = _videoDescriptor.ScreenWidth;
            V_SCREEN_PAGE.SizeY = _videoDescriptor.ScreenHeight;
            // 64000 bytes is 320*200, one byte for each pixel of the full page.
            V_SCREEN_PAGE.BodyPtr = MemoryProc.w_AllocMemoryBuf(64000);
            V_CURSOR_BUF.BodyPtr = MemoryProc.w_AllocMemoryBuf(256);
        }

        private void sub_3B3A0()
        {
            // Left and Top start at the largest short value and Right and Bottom at the smallest,
            // so any min/max merge replaces them.
            V_DRAW_AREA.Left = 32767;
            V_DRAW_AREA.Top = 32767;
            V_DRAW_AREA.Right = -32768;
            V_DRAW_AREA.Bottom = -32768;
            V_DRAW_AREA.Width = 0;
            V_DRAW_AREA.Height = 0;

            // Every slot gets a fresh layer object, which drops any earlier registration.
            for (int i = 0; i < V_VIDEOLAYERS.Length; i++)
            {
                V_VIDEOLAYERS[i] = new s_VideoLayer();
            }
        }

        internal static void w_RegisterScreenImage(ref WarImage image, int layerId, int resourceId, s_ImageRectangle rect, ProcessImageDelegate aProcessProc)
        {
            // A resourceId of -1 means no resource: the image gets a zeroed buffer of
            // rect.Width*rect.Height bytes, and since the Trans copy routines skip 0 bytes it
            // starts fully transparent.
            if (resourceId != -1)
            {
                ResourceProc.w_ReadResourceHeader(resourceId, 0);
                ResourceProc.w_ExtractImage(ref image, null);
            }
            else
            {
                image.SizeX = rect.Width;
                image.SizeY = rect.Height;
                image.BodyPtr = MemoryProc.w_AllocMemoryBuf(rect.Width * rect.Height);
                SystemProc.memset_(image.BodyPtr, rect.Width * rect.Height, 0);
            }

            // Placement and size always come from rect, even when the image was loaded from a
            // resource with its own size.
            V_VIDEOLAYERS[layerId].PosX = rect.Left;
            V_VIDEOLAYERS[layerId].PosY = rect.Top;
            V_VIDEOLAYERS[layerId].SizeX = rect.Width;
            V_VIDEOLAYERS[layerId].SizeY = rect.Height;
            V_VIDEOLAYERS[layerId].ImagePtr = image;
            V_VIDEOLAYERS[layerId].ProcessProc = aProcessProc;
            V_VIDEOLAYERS[layerId].Active_old = 1;

            // Called after every field is set so that it works with the new position and size.
            V_VIDEOLAYERS[layerId].w_ExtendDrawArea();
        }

        internal static void sub_187D4(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            // Rows above y 40 are cut off so drawing starts at row 40; with y 30, diff is 10,
            // y becomes 40 and the image's first 10 rows are skipped.
            Int32 diff = 40 - y;

            if (diff > 0)
            {
                y += diff;
                rect.Top += (short)diff;
            }

            // Height runs from y down to row 167 inclusive: y 40 gives 167 - 40 + 1 = 128 rows.
            rect.Height = (short)(167 - y + 1);
            // Bottom is recomputed from the possibly shifted Top so that the rectangle stays
            // consistent.
            rect.Bottom = (short)(rect.Top + rect.Height - 1);

            w_ImageOverImageTrans(x, image, rect, y);
        }

        /// <summary>
        /// Grows V_DRAW_AREA to the union of itself and the given edges, then rederives Width and
        /// Height. Merging 10,10,19,19 into 0,0,9,9 gives 0,0,19,19, which is 20 by 20.
        /// </summary>
        internal static void sub_33A30(short left, short top, short right, short bottom)
        {
            if (left < V_DRAW_AREA.Left)
            {
                V_DRAW_AREA.Left = left;
            }
            if (top < V_DRAW_AREA.Top)
            {
                V_DRAW_AREA.Top = top;
            }
            if (right > V_DRAW_AREA.Right)
            {
                V_DRAW_AREA.Right = right;
            }
            if (bottom > V_DRAW_AREA.Bottom)
            {
                V_DRAW_AREA.Bottom = bottom;
            }

            V_DRAW_AREA.Width = (short)(V_DRAW_AREA.Right - V_DRAW_AREA.Left + 1);
            V_DRAW_AREA.Height = (short)(V_DRAW_AREA.Bottom - V_DRAW_AREA.Top + 1);
        }

        /// <summary>
        /// Draws the whole image opaquely at x,y into V_IMAGE_PTR, using a rectangle from 0 to
        /// SizeX-1 by 0 to SizeY-1.
        /// </summary>
        internal static void w_DrawImageOverImage(int x, WarImage image, int y)
        {
            s_ImageRectangle rect = new s_ImageRectangle();

            rect.Left = 0;
            rect.Top = 0;
            rect.Width = image.SizeX;
            rect.Right = (short)(image.SizeX - 1);
            rect.Height = image.SizeY;
            rect.Bottom = (short)(image.SizeY - 1);

            w_ImageOverImage(x, image, rect, y);
        }

        /// <summary>
        /// Mirrored transparent draw: the source window is taken from the opposite side of the
        /// image, starting at column SizeX - Left - Width, and sub_400E4 reads each row from right
        /// to left. For a 16-wide image with clipped Left 2 and Width 10, columns 13 down to 4 are
        /// copied.
        /// </summary>
        internal static void w_DrawUnitMirr(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            s_ImageRectangle rect2 = new s_ImageRectangle();
            s_ImageRectangle rect3 = new s_ImageRectangle();

            WarImage tmpImage = image;

            rect2.Left = rect.Left;
            rect2.Top = rect.Top;
            rect2.Width = rect.Width;
            rect2.Height = rect.Height;
            rect2.Right = rect.Right;
            rect2.Bottom = rect.Bottom;

            // Width and Height are replaced with the image size because w_AdjustRectangles reads
            // them as the source bounds and overwrites them with the clipped size.
            rect2.Width = image.SizeX;
            rect2.Height = image.SizeY;

            // The destination holds the target point in Left/Top and the bounds of V_IMAGE_PTR in
            // Width/Height, which are used for clipping.
            rect3.Left = (short)x;
            rect3.Top = (short)y;
            rect3.Width = ParamsContainer.V_IMAGE_PTR.SizeX;
            rect3.Height = ParamsContainer.V_IMAGE_PTR.SizeY;

            if (w_AdjustRectangles(rect2, rect3) == 0)
            {
                Int32 len = tmpImage.SizeX - rect2.Left - rect2.Width;

                tmpImage.BodyPtr.Position = tmpImage.SizeX * rect2.Top + len;
                ParamsContainer.V_IMAGE_PTR.BodyPtr.Position = ParamsContainer.V_IMAGE_PTR.SizeX * rect3.Top + rect3.Left;

                // sub_400E4 ends each row one byte before the window start, so adding SizeX +
                // Width lands on the window's last column in the next row.
                int t = tmpImage.SizeX + rect2.Width;

                sub_400E4(tmpImage.BodyPtr, ParamsContainer.V_IMAGE_PTR.BodyPtr, t, ParamsContainer.V_IMAGE_PTR.SizeX - rect2.Width, rect2.Width, rect2.Height);
            }
        }

        /// <summary>
        /// Draws the rect part of the image at x,y into V_IMAGE_PTR, keeping destination pixels
        /// wherever the source byte is 0. Nothing is drawn when w_AdjustRectangles finds no
        /// overlap.
        /// </summary>
        public static void w_ImageOverImageTrans(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            s_ImageRectangle rect2 = new s_ImageRectangle();
            s_ImageRectangle rect3 = new s_ImageRectangle();

            WarImage tmpImage = image;

            rect2.Left = rect.Left;
            rect2.Top = rect.Top;
            rect2.Width = rect.Width;
            rect2.Height = rect.Height;
            rect2.Right = rect.Right;
            rect2.Bottom = rect.Bottom;

            rect2.Width = image.SizeX;
            rect2.Height = image.SizeY;

            rect3.Left = (short)x;
            rect3.Top = (short)y;
            rect3.Width = ParamsContainer.V_IMAGE_PTR.SizeX;
            rect3.Height = ParamsContainer.V_IMAGE_PTR.SizeY;

            if (w_AdjustRectangles(rect2, rect3) == 0)
            {
                // Both streams are set to the clipped top-left corner. The skips move from the end
                // of one copied row to the start of the next: a 320-wide page with a 16-wide copy
                // skips 304.
                tmpImage.BodyPtr.Position = tmpImage.SizeX * rect2.Top + rect2.Left;
                ParamsContainer.V_IMAGE_PTR.BodyPtr.Position = ParamsContainer.V_IMAGE_PTR.SizeX * rect3.Top + rect3.Left;

                w_CopyVideoBytesTrans(tmpImage.BodyPtr, ParamsContainer.V_IMAGE_PTR.BodyPtr,
                    tmpImage.SizeX - rect2.Width, ParamsContainer.V_IMAGE_PTR.SizeX - rect2.Width, rect2.Width, rect2.Height);
            }
        }

        /// <summary>
        /// Opaque counterpart of w_ImageOverImageTrans with the same clipping; here rect3 is the
        /// source and rect2 the destination.
        /// </summary>
        internal static void w_ImageOverImage(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            s_ImageRectangle rect2 = new s_ImageRectangle();
            s_ImageRectangle rect3 = new s_ImageRectangle();

            WarImage tmpImage = image;
            Int32 tmpX = x;

            rect3.Left = rect.Left;
            rect3.Top = rect.Top;
            rect3.Right = rect.Right;
            rect3.Bottom = rect.Bottom;

            rect3.Width = image.SizeX;
            rect3.Height = image.SizeY;

            rect2.Left = (short)tmpX;
            rect2.Top = (short)y;
            rect2.Width = ParamsContainer.V_IMAGE_PTR.SizeX;
            rect2.Height = ParamsContainer.V_IMAGE_PTR.SizeY;

            if (w_AdjustRectangles(rect3, rect2) == 0)
            {
                tmpImage.BodyPtr.Position = tmpImage.SizeX * rect3.Top + rect3.Left;
                ParamsContainer.V_IMAGE_PTR.BodyPtr.Position = ParamsContainer.V_IMAGE_PTR.SizeX * rect2.Top + rect2.Left;

                w_CopyVideoBytes(tmpImage.BodyPtr, ParamsContainer.V_IMAGE_PTR.BodyPtr,
                    tmpImage.SizeX - rect3.Width, ParamsContainer.V_IMAGE_PTR.SizeX - rect3.Width,
                    rect3.Width, rect3.Height);
            }
        }

        /// <summary>
        /// Like sub_187D4, but shifts by a fixed 40 whenever y is below 40: y 30 becomes 70 and Top
        /// grows by 40, so the height is 167 - 70 + 1 = 98.
        /// </summary>
        internal static void sub_1C0D0(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            if (40 > y)
            {
                y += 40;
                rect.Top += 40;
            }

            rect.Height = (Int16)(167 - y + 1);
            rect.Bottom = (Int16)(rect.Top + rect.Height - 1);

            w_ImageOverImageTrans(x, image, rect, y);
        }

        /// <summary>
        /// Nothing happens when the dirty area starts right of column 319 or below row 199, which
        /// covers the empty state where Left is 32767.
        /// </summary>
        internal static void w_ProcessScreenImages()
        {
            s_ImageRectangle rect = new s_ImageRectangle();

            if (V_DRAW_AREA.Left < 320 && V_DRAW_AREA.Top < 200)
            {
                // The area is clamped to the 320 by 200 screen before its size is derived.
                if (V_DRAW_AREA.Left < 0)
                {
                    V_DRAW_AREA.Left = 0;
                }
                if (V_DRAW_AREA.Top < 0)
                {
                    V_DRAW_AREA.Top = 0;
                }
                if (V_DRAW_AREA.Right >= 320)
                {
                    V_DRAW_AREA.Right = 319;
                }
                if (V_DRAW_AREA.Bottom >= 200)
                {
                    V_DRAW_AREA.Bottom = 199;
                }

                V_DRAW_AREA.Width = (short)(V_DRAW_AREA.Right - V_DRAW_AREA.Left + 1);
                V_DRAW_AREA.Height = (short)(V_DRAW_AREA.Bottom - V_DRAW_AREA.Top + 1);

                // Areas one pixel wide or tall, or inverted ones, are not drawn and keep their
                // bounds for a later call.
                if (V_DRAW_AREA.Width > 1 && V_DRAW_AREA.Height > 1)
                {
                    // V_IMAGE_PTR is pointed at the screen page for the layer callbacks and
                    // restored at the end, so callers keep their own target.
                    WarImage _IMG_PTR_OLD_ = ParamsContainer.V_IMAGE_PTR;

                    ParamsContainer.V_IMAGE_PTR = V_SCREEN_PAGE;
                    rect.Width = V_DRAW_AREA.Width;
                    rect.Height = V_DRAW_AREA.Height;

                    // Drawing goes from 31 down to 0, so lower ids paint over higher ones.
                    for (int i = 31; i >= 0; i--)
                    {
                        if (ShowMouse == true || i != MouseProc.V_MOUSE_VIDEOLAYER)
                        {
                            s_VideoLayer pLayer = V_VIDEOLAYERS[i];

                            if (pLayer.Active_old != 0)
                            {
                                // rect is the draw area in the layer's own coordinates: an area at
                                // 100,50 over a layer at 96,40 starts at 4,10 in the layer image.
                                rect.Left = (short)(V_DRAW_AREA.Left - pLayer.PosX);
                                rect.Top = (short)(V_DRAW_AREA.Top - pLayer.PosY);
                                rect.Right = (short)(rect.Left + rect.Width - 1);
                                rect.Bottom = (short)(rect.Top + rect.Height - 1);
                                // The page pixels under layer 0 are saved just before that layer
                                // paints over them.
                                if (i == 0)
                                {
                                    w_CursorToBuf();
                                }

                                //Вывод слоёв на экран
                                pLayer.ProcessProc(V_DRAW_AREA.Left, pLayer.ImagePtr, rect, V_DRAW_AREA.Top);
                            }
                        }

                    }

                    // Aligns the area to 4 bytes and copies it to the display while layer 0 is
                    // still on the page.
                    w_AdjustDrawAreaHoriz();

                    // Restores the saved pixels, so the page no longer holds layer 0 while the
                    // display still shows it.
                    if (V_VIDEOLAYERS[0].Active_old != 0)
                    {
                        w_CursorFromBuf();
                    }

                    // Resets the area to its empty state so the next change starts a fresh
                    // rectangle.
                    V_DRAW_AREA.Left = 32767;
                    V_DRAW_AREA.Top = 32767;
                    V_DRAW_AREA.Right = -32767;
                    V_DRAW_AREA.Bottom = -32767;
                    V_DRAW_AREA.Width = 0;
                    V_DRAW_AREA.Height = 0;
                    ParamsContainer.V_IMAGE_PTR = _IMG_PTR_OLD_;
                }
            }
        }

        /// <summary>
        /// Widens the area to whole 4-byte units for the Int32 copies in w_BytesToVideo. Left 6
        /// with Width 9 becomes Left 4 with Width 11, then Width 12, so Right is 15.
        /// </summary>
        internal static void w_AdjustDrawAreaHoriz()
        {
            int remainder = V_DRAW_AREA.Left & 3;
            if (remainder != 0)
            {
                V_DRAW_AREA.Width += (short)remainder;
                V_DRAW_AREA.Left -= (short)remainder;
            }

            remainder = V_DRAW_AREA.Width & 3;
            if (remainder != 0)
            {
                V_DRAW_AREA.Width = (short)(V_DRAW_AREA.Width + (4 - remainder));
            }

            V_DRAW_AREA.Right = (short)(V_DRAW_AREA.Left + V_DRAW_AREA.Width - 1);
            w_BytesToVideo();
        }

        /// <summary>
        /// Fills all SizeX*SizeY bytes of V_IMAGE_PTR with color.
        /// </summary>
        internal static void w_ClearImage(Byte color)
        {
            SystemProc.memset_(ParamsContainer.V_IMAGE_PTR.BodyPtr, ParamsContainer.V_IMAGE_PTR.SizeX * ParamsContainer.V_IMAGE_PTR.SizeY, color);
        }

        /// <summary>
        /// Turns the layer into a 320 by 200 fill with no image. Unlike w_RegisterScreenImage, it
        /// does not extend V_DRAW_AREA.
        /// </summary>
        internal static void w_ClearScreenImage(Int32 layerId)
        {
            V_VIDEOLAYERS[layerId].PosX = 0;
            V_VIDEOLAYERS[layerId].PosY = 0;
            V_VIDEOLAYERS[layerId].SizeX = 320;
            V_VIDEOLAYERS[layerId].SizeY = 200;
            V_VIDEOLAYERS[layerId].ImagePtr = null;
            V_VIDEOLAYERS[layerId].ProcessProc = w_DrawClearImage;
            V_VIDEOLAYERS[layerId].Active_old = 1;
        }

        /// <summary>
        /// Clips a source rectangle, whose Width/Height hold the source image size on entry,
        /// against its own image and against a destination whose Left/Top are the target point and
        /// whose Width/Height are the destination size. Returns 1 when nothing overlaps. Otherwise
        /// it returns 0, with the source Left/Top/Width/Height set to the visible part and the
        /// destination Left/Top set to where that part lands.
        /// </summary>
        private static Int32 w_AdjustRectangles(s_ImageRectangle lSourceRect, s_ImageRectangle lDestRect)
        {
            if (lSourceRect.Left >= lSourceRect.Width ||
                lSourceRect.Top >= lSourceRect.Height ||
                lSourceRect.Right < 0 ||
                lSourceRect.Bottom < 0)
            {
                return 1;
            }

            // A negative source Left pushes the target right by the same amount: Left -3 moves the
            // destination from x to x+3 and starts the source at 0.
            if (lSourceRect.Left < 0)
            {
                lDestRect.Left -= lSourceRect.Left;
                lSourceRect.Left = 0;
            }

            if (lSourceRect.Right >= lSourceRect.Width)
            {
                lSourceRect.Right = (short)(lSourceRect.Width - 1);
            }

            if (lSourceRect.Top < 0)
            {
                lDestRect.Top -= lSourceRect.Top;
                lSourceRect.Top = 0;
            }

            if (lSourceRect.Bottom >= lSourceRect.Height)
            {
                lSourceRect.Bottom = (short)(lSourceRect.Height - 1);
            }

            // A target left of the destination shifts the source instead: destination Left -5
            // starts the source 5 columns in.
            if (lDestRect.Left < 0)
            {
                lSourceRect.Left -= lDestRect.Left;
                lDestRect.Left = 0;
            }
            else if (lDestRect.Left >= lDestRect.Width)
            {
                return 1;
            }

            if (lDestRect.Top < 0)
            {
                lSourceRect.Top -= lDestRect.Top;
                lDestRect.Top = 0;
            }
            else if (lDestRect.Top >= lDestRect.Height)
            {
                return 1;
            }

            // Right and Bottom first become the far edge of the copied block and are then turned
            // into the overflow past the last column and row.
            lDestRect.Right = (Int16)(lDestRect.Left + lSourceRect.Right - lSourceRect.Left);
            lDestRect.Bottom = (Int16)(lDestRect.Top + lSourceRect.Bottom - lSourceRect.Top);

            if (lDestRect.Right < 0)
            {
                return 1;
            }

            // With destination width 320, Left 310 and source 0..19, Right is 329 and the overflow
            // is 329 - 319 = 10, so source Right drops to 9 and 10 columns are copied.
            lDestRect.Right = (short)(lDestRect.Right - (lDestRect.Width - 1));

            if (lDestRect.Right > 0)
            {
                lSourceRect.Right = (short)(lSourceRect.Right - lDestRect.Right);
            }

            lDestRect.Bottom = (short)(lDestRect.Bottom - (lDestRect.Height - 1));
            if (lDestRect.Bottom > 0)
            {
                lSourceRect.Bottom = (short)(lSourceRect.Bottom - lDestRect.Bottom);
            }

            // The final Width and Height are the clipped copy size that callers loop over.
            lSourceRect.Height = (short)(lSourceRect.Bottom - lSourceRect.Top + 1);
            lSourceRect.Width = (short)(lSourceRect.Right - lSourceRect.Left + 1);

            return 0;
        }

        /// <summary>
        /// Reads each source row from right to left, starting at the window's last column, while
        /// writing left to right, so the image comes out mirrored; 0 bytes leave the destination
        /// pixel unchanged. Both do-while loops run once before testing, so width and height need
        /// to be at least 1.
        /// </summary>
        private static void sub_400E4(WarStream src, WarStream dst, Int32 srcSkip, Int32 dstSkip, Int32 width, Int32 height)
        {
            src.Position += width - 1;

            do
            {
                Int32 counter = width;
                do
                {
                    byte tmp = src.PeekByte();
                    // Stepping back after each peek moves the read position one byte to the left
                    // per pixel.
                    src.Position--;
                    if (tmp != 0)
                    {
                        dst.WriteByte(tmp);
                    }
                    else
                    {
                        dst.Position++;
                    }

                    counter--;
                } while (counter != 0);

                src.Position += srcSkip;
                dst.Position += dstSkip;

                height--;
            } while (height != 0);

        }

        /// <summary>
        /// Copies a width by height block row by row, skipping 0 bytes so that the destination
        /// shows through; zero width or height copies nothing.
        /// </summary>
        private static void w_CopyVideoBytesTrans(WarStream src, WarStream dst, Int32 srcSkip, Int32 dstSkip, Int32 width, Int32 height)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Byte source = src.ReadByte();
                    if (source != 0)
                    {
                        dst.WriteByte(source);
                    }
                    else
                    {
                        dst.Position++;
                    }
                }
                src.Position += srcSkip;
                dst.Position += dstSkip;
            }
        }

        /// <summary>
        /// Opaque block copy: each row is copied in pairs of bytes plus one more byte when the
        /// width is odd, so width 5 copies two pairs and then one byte.
        /// </summary>
        private static void w_CopyVideoBytes(WarStream src, WarStream dst, Int32 srcSkip, Int32 dstSkip, Int32 width, Int32 height)
        {
            for (int y = 0; y < height; y++)
            {
                if (width % 2 == 0)
                {
                    for (int x = 0; x < width / 2; x++)
                    {
                        dst.WriteByte(src.ReadByte());
                        dst.WriteByte(src.ReadByte());
                    }
                }
                else
                {
                    for (int x = 0; x < width / 2; x++)
                    {
                        dst.WriteByte(src.ReadByte());
                        dst.WriteByte(src.ReadByte());
                    }
                    dst.WriteByte(src.ReadByte());
                }
                src.Position += srcSkip;
                dst.Position += dstSkip;
            }
        }

        /// <summary>
        /// Copies the aligned area from the page to the display four bytes at a time, using the
        /// offset Top*320 + Left in both since both are treated as 320 bytes per row. The width
        /// must be a positive multiple of 4, which w_AdjustDrawAreaHoriz ensures.
        /// </summary>
        private static void w_BytesToVideo()
        {
            V_SCREEN_PAGE.BodyPtr.Position = V_DRAW_AREA.Top * 320 + V_DRAW_AREA.Left;
            MainProc.Display.Position = V_SCREEN_PAGE.BodyPtr.Position;
            // tmp1 moves from the end of a copied span to the same column on the next row: Width
            // 12 gives 308.
            Int32 tmp1 = 320 - V_DRAW_AREA.Width;
            Int32 tmp2 = V_DRAW_AREA.Width / 4;
            Int32 height = V_DRAW_AREA.Height;

            do
            {
                Int32 counter = tmp2;
                do
                {
                    MainProc.Display.WriteInt32(MainProc.Display.Position, V_SCREEN_PAGE.BodyPtr.ReadInt32(V_SCREEN_PAGE.BodyPtr.Position));
                    MainProc.Display.Position += 4;
                    V_SCREEN_PAGE.BodyPtr.Position += 4;
                    counter--;
                } while (counter != 0);

                MainProc.Display.Position += tmp1;
                V_SCREEN_PAGE.BodyPtr.Position += tmp1;
                height--;
            } while (height != 0);
        }

        /// <summary>
        /// Draws the saved pixels back at layer 0's position. V_CURSOR_RECT spans the whole buffer,
        /// using the sizes set by w_CursorToBuf, and V_IMAGE_PTR is left pointing at the page.
        /// </summary>
        private static void w_CursorFromBuf()
        {
            V_CURSOR_RECT.Left = 0;
            V_CURSOR_RECT.Top = 0;
            V_CURSOR_RECT.Right = (short)(V_CURSOR_RECT.Width - 1);
            V_CURSOR_RECT.Bottom = (short)(V_CURSOR_RECT.Height - 1);
            ParamsContainer.V_IMAGE_PTR = V_SCREEN_PAGE;
            w_ImageOverImage(V_VIDEOLAYERS[0].PosX, V_CURSOR_BUF, V_CURSOR_RECT, V_VIDEOLAYERS[0].PosY);
        }

        /// <summary>
        /// Copies the page region under layer 0 into V_CURSOR_BUF by making the buffer the target
        /// at 0,0 and the page the source clipped to layer 0's rectangle. It then points
        /// V_IMAGE_PTR back at the page for the remaining layers.
        /// </summary>
        private static void w_CursorToBuf()
        {
            V_CURSOR_RECT.Left = V_VIDEOLAYERS[0].PosX;
            V_CURSOR_RECT.Top = V_VIDEOLAYERS[0].PosY;
            V_CURSOR_RECT.Width = V_VIDEOLAYERS[0].SizeX;
            V_CURSOR_BUF.SizeX = V_VIDEOLAYERS[0].SizeX;
            V_CURSOR_RECT.Height = V_VIDEOLAYERS[0].SizeY;
            V_CURSOR_BUF.SizeY = V_VIDEOLAYERS[0].SizeY;
            V_CURSOR_RECT.Right = (short)(V_CURSOR_RECT.Left + V_CURSOR_RECT.Width - 1);
            V_CURSOR_RECT.Bottom = (short)(V_CURSOR_RECT.Top + V_CURSOR_RECT.Height - 1);
            ParamsContainer.V_IMAGE_PTR = V_CURSOR_BUF;
            w_ImageOverImage(0, V_SCREEN_PAGE, V_CURSOR_RECT, 0);
            ParamsContainer.V_IMAGE_PTR = V_SCREEN_PAGE;
        }

        /// <summary>
        /// Ignores its arguments and fills the current draw area with color 0, leaving
        /// GraphProc.V_DRAW_COLOR at 0 afterwards.
        /// </summary>
        private static void w_DrawClearImage(Int32 x, WarImage image, s_ImageRectangle rect, Int32 y)
        {
            GraphProc.V_DRAW_COLOR = 0;
            GraphProc.w_DrawRectFill(V_DRAW_AREA.Left, V_DRAW_AREA.Top, V_DRAW_AREA.Width, V_DRAW_AREA.Height);
        }

        /// <summary>
        /// Point test against the layer's rectangle that does not check whether the layer is
        /// active.
        /// </summary>
        public static Boolean InLayer(Int32 x, Int32 y, Int32 layerId)
        {
            s_VideoLayer layer = V_VIDEOLAYERS[layerId];
            // The last column and row inside are PosX + SizeX - 1 and PosY + SizeY - 1.
            return x >= layer.PosX && y >= layer.PosY && x < layer.PosX + layer.SizeX && y < layer.PosY + layer.SizeY;
        }
    }
}
