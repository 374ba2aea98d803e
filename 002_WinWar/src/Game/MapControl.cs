/*
 * Renders the map viewport into the 320-byte-wide screen page and handles mouse input over it. The
 * viewport is 240×176 pixels placed at screen offset (72,12), so every drawer adds 72 and 12, and
 * the start offset 3912 equals 12*320+72. w_ProcessMapScr works in a fixed order, each step
 * painting over the ones before it: copy the scrolled terrain tiles, draw the depth-sorted objects
 * with their structure effects, then bullets, then selection and spell frames, then the fog
 * overlay from the visibility map, and last the drag-selection frame. Scroll positions are counted
 * in 16-pixel cells and read from the shared level data.
 */
using System;
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.Core.WIP.Core.InputHandlers;
using static WinWar.Game.ScreenModes.BuildingMode;
using static WinWar.Game.ScreenModes.TargetMode;

namespace WinWar.Game
{
    public class MapControl : BaseInput
    {
        /// <summary>
        /// Maps each of the eight directions to a frame within a sprite set: directions 0–4 use
        /// frames 0–4, and directions 5–7 reuse frames 3, 2 and 1.
        /// </summary>
        private static byte[] word_552A8 = new byte[] { 0, 1, 2, 3, 4, 3, 2, 1 };
        /// <summary>
        /// Indexed by the same direction; directions 5–7 get the mirrored drawer, so the reused
        /// frames 3, 2 and 1 face the other way.
        /// </summary>
        private static ProcessImageDelegate[] off_55288 = new ProcessImageDelegate[] {
            VideoProc.w_ImageOverImageTrans,
            VideoProc.w_ImageOverImageTrans,
            VideoProc.w_ImageOverImageTrans,
            VideoProc.w_ImageOverImageTrans,
            VideoProc.w_ImageOverImageTrans,
            VideoProc.w_DrawUnitMirr,
            VideoProc.w_DrawUnitMirr,
            VideoProc.w_DrawUnitMirr
        };

        /// <summary>
        /// 0058 - Update Map
        /// </summary>
        /// <param name="x">Part of scroll screen position (current X position of map) HIGH 8 part of ScrollX actually</param>
        /// <param name="image">The images of sprites</param>
        /// <param name="rect">X, Y, cutted sprite width/height</param>
        /// <param name="y">Part of scroll screen position (current Y position of map) HIGH 8 part of ScrollY actually</param>
        internal static void w_ProcessMapScr(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            // Returns without drawing when the current draw area lies wholly left of, right of,
            // above or below the map rectangle.
            if (VideoProc.V_DRAW_AREA.Right < GraphicStats.V_GAME_MAP_RECT.Left)
            {
                return;
            }
            if (VideoProc.V_DRAW_AREA.Left > GraphicStats.V_GAME_MAP_RECT.Right)
            {
                return;
            }

            if (VideoProc.V_DRAW_AREA.Bottom < GraphicStats.V_GAME_MAP_RECT.Top)
            {
                return;
            }
            if (VideoProc.V_DRAW_AREA.Top > GraphicStats.V_GAME_MAP_RECT.Bottom)
            {
                return;
            }
            // Every drawer below writes into the screen page.
            ParamsContainer.V_IMAGE_PTR = VideoProc.V_SCREEN_PAGE;
            w_FlushTilesBufToVideo();
            w_DrawMapObjects();
            // While the SallyShears cheat bit is set the fog overlay is not drawn, so every cell
            // keeps its unshaded tiles.
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_SallyShears) == 0)
            {
                w_ShowMapShadow();
            }
            SelectionFrame.w_ShowSelectionFrame();
        }

        /// <summary>
        /// 0058:0072
        /// </summary>
        private static void w_FlushTilesBufToVideo()
        {
            // The tile buffer has 256-byte rows and a cell is 16 pixels, so the source offset is
            // scrollY*16 rows of 256 bytes plus scrollX*16 bytes; scroll (2,1) gives (256+2)*16 =
            // 4128.
            WarStream screen = VideoProc.V_SCREEN_PAGE.BodyPtr;
            screen.Position = 3912;
            long tilesOffset = (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 256 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X) * 16;
            // Copies 176 lines of 240 bytes; each source line starts 256 bytes further on, and the
            // mask keeps the offset within 64 KB so it wraps.
            for (int i = 0; i < 176; i++)
            {
                WarStream tiles = MapResources.V_TILES_SCREEN_BUF;
                tiles.Position = (int)(tilesOffset + i * 256) & 0xFFFF;
                int count = 240;
                // When a 240-byte line would reach the buffer end, the tail is copied first and
                // the rest is taken from position 0; a line starting 100 bytes before the end
                // copies 100 and then 140 bytes.
                if ((tiles.Position + count) >= tiles.Size)
                {
                    count = tiles.Size - tiles.Position;
                    SystemProc.ArrayCopy(tiles, tiles.Position, screen, screen.Position, count);
                    screen.Position += count;
                    count = 240 - count;
                    tiles.Position = 0;
                }
                SystemProc.ArrayCopy(tiles, tiles.Position, screen, screen.Position, count);
                // Adding 80 to the bytes just copied moves a full 320-byte screen line, since each
                // line copies 240 bytes in total.
                screen.Position += 80 + count;
            }
        }

        /// <summary>
        /// 0058:0278
        /// </summary>
        private static void w_DrawMapObjects()
        {
            s_ImageRectangle frame = new s_ImageRectangle();
            WarImage image = new WarImage();
            int offsetY = 0,    screenY = 0,    offsetX = 0;
            int boxSizeX = 0, boxSizeY = 0;
            int scrollX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X * 16;
            int scrollY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 16;
            // The list ends at its first null entry; drawing in sorted order lets later objects
            // cover earlier ones.
            for (int sortedIndex = 0; LevelProc.SortedList[sortedIndex] != null; sortedIndex++) //  0058:02CC
            {
                s_Object obj = LevelProc.SortedList[sortedIndex];
                // Every object is first marked with Unknown_10, and the mark is cleared only when
                // the object is actually drawn; the frame pass below picks objects whose mark is
                // clear.
                obj.Flags |= ObjectFlags.Unknown_10;
                if ((obj.Flags & ObjectFlags.Super_20D) != 0)
                {
                    continue;
                }
                if ((obj.BuildingFlags_old & 0x100) != 0)
                {
                    continue;
                }
                // Invisible objects are drawn only when PlayerId is 0.
                if (obj.InvisibleCounter != 0)
                {
                    if (obj.PlayerId != 0) {
                        continue;
                    }
                }


                // The frame is SpriteOffset plus the direction's frame; sub_3ABB0 fills in the
                // image, its offset within the box and the box size.
                int eax = obj.SpriteOffset + word_552A8[obj.Direction];
                MapResources.V_SPRITES_TABLE[obj.SpriteId].sub_3ABB0(image, ref offsetX, eax, ref offsetY, ref boxSizeX, ref boxSizeY);
                int screenX = obj.PosX - scrollX + GameProc.V_SPRITE_SIZE[obj.Type].SizeX;
                // Mirrored directions flip the offset around the box centre: the left edge is
                // centre + boxSizeX/2 − offsetX − width instead of centre + offsetX − boxSizeX/2.
                // With box 32, offset 4 and width 20 that is −8 instead of −12.
                if (obj.Direction >= 5)
                {
                    eax = boxSizeX / 2;
                    eax = eax - offsetX;
                    eax = eax - image.SizeX;
                    screenX += eax;
                }
                else
                {
                    eax = boxSizeX / 2;
                    screenX += offsetX - eax;
                }
                // Sprites starting at or past column 240 or row 176, or ending at or before column
                // 0 or row 0, are not drawn.
                if (screenX >= 240)
                {
                    continue;
                }
                eax = obj.PosY - scrollY - (boxSizeY / 2) + offsetY + GameProc.V_SPRITE_SIZE[obj.Type].SizeY;
                if (eax >= 176)
                {
                    continue;
                }
                screenY = eax;
                if (screenX + image.SizeX <= 0)
                {
                    continue;
                }
                if (screenY + image.SizeY <= 0)
                {
                    continue;
                }
                // A negative screenX means the sprite is partly off the left edge; rect.Left then
                // skips those columns and screenX moves to 0. The same is done for the top.
                int offscreen = -screenX; // 0053A08C
                s_ImageRectangle rect = new s_ImageRectangle();
                rect.Left = (short)offscreen;
                if (offscreen < 0)
                {
                    rect.Left = 0;
                    eax = image.SizeX;
                }
                else
                {
                    screenX += offscreen;
                    eax = image.SizeX - offscreen;
                }
                rect.Width = (short)eax;
                offscreen = -screenY;
                rect.Top = (short)offscreen;
                if (offscreen < 0)
                {
                    rect.Top = 0;
                    eax = image.SizeY;
                }
                else
                {
                    screenY += offscreen;
                    eax = image.SizeY - offscreen;
                }
                rect.Height = (short)eax;
                // Width and height are cut to end at column 240 and row 176; a 20-pixel sprite at
                // screenX 230 keeps 10 columns, and one at screenX −5 keeps columns 5 to 19.
                eax = 240 - screenX;
                if (rect.Width >= eax)
                {
                    rect.Width = (short)(240 - screenX);
                }

                eax = 176 - screenY;
                if (rect.Height >= eax)
                {
                    rect.Height = (short)(176 - screenY);
                }
                // Right and Bottom are inclusive, hence the minus one.
                rect.Right = (short)(rect.Left + rect.Width  - 1);
                rect.Bottom = (short)(rect.Top + rect.Height - 1);
                obj.Flags &= ~ObjectFlags.Unknown_10;
                // Screen coordinates are viewport coordinates plus the (72,12) origin.
                off_55288[obj.Direction](screenX + 72, image, rect, screenY + 12);
                // A structure's effect is placed at the footprint's horizontal centre and 16
                // pixels above its vertical centre, since size*8 is half the footprint in pixels,
                // and is drawn right after the structure so it lies on top. A 2×2 structure at
                // cell (10,5) gets (176, 80).
                if (obj.Type >= ObjectTypes.Mud && obj is s_Structure)
                {
                    s_Structure structure = (s_Structure)obj;
                    if (structure.StructureEffect != null)
                    {
                        structure.StructureEffect.PosX = (short)(structure.MapX * 16 + ObjectStats.V_SIZE[structure.Type].X * 8);
                        structure.StructureEffect.PosY = (short)(structure.MapY * 16 + ObjectStats.V_SIZE[structure.Type].Y * 8 - 16);
                        w_DrawBullet(structure.StructureEffect, scrollX, scrollY);
                    }
                }
            }

            // After the object pass the fire and smoke effects are set to (−16,−16), before the
            // bullet pass.
            LevelProc.V_BUILDING_FIRE_EFFECT.PosX = -16;
            LevelProc.V_BUILDING_FIRE_EFFECT.PosY = -16;
            LevelProc.V_BUILDING_SMOKE_EFFECT.PosX = -16;
            LevelProc.V_BUILDING_SMOKE_EFFECT.PosY = -16;
            // Every bullet slot is passed; w_DrawBullet skips the flagged ones.
            for (int i = 0; i < GameObjects.BulletsContainer.V_BULLETS_PTR.Length; i++) //  0058:05BB
            {
                w_DrawBullet(GameObjects.BulletsContainer.V_BULLETS_PTR[i], scrollX, scrollY);
            }


            // Second pass over the sorted list, drawing frames only around objects the first pass
            // drew.
            for (int sortedIndex = 0; LevelProc.SortedList[sortedIndex] != null; sortedIndex++)
            {
                s_Object obj = LevelProc.SortedList[sortedIndex];
                if ((obj.Flags & ObjectFlags.Unknown_10) == 0)
                {
                    // A frame is wanted for objects that are selected, either by their own flag
                    // outside replay selection mode or by the replay; for player-0 objects of a
                    // type below Mud while byte_5A7C9 is set; and for player-0 objects under
                    // invisibility or unholy armor.
                    if (((obj.Flags & ObjectFlags.Selection0) != 0 && !New.Replay.IsSelectionMode())
                        || New.Replay.IsSelected(obj) ||
                        ((LevelProc.byte_5A7C9 != 0 && obj.Type < ObjectTypes.Mud && obj.PlayerId == 0)
                        || ((obj.InvisibleCounter != 0 || obj.UnholyArmorCounter != 0) && obj.PlayerId == 0)))
                    {
                        // The box is centred on the object's position and sized by V_PIXEL_SIZE,
                        // with Right = Left + size; a centre of 100 and size 16 give Left 91 and
                        // Right 107.
                        frame.Left = (short)((obj.PosX - scrollX + GameProc.V_SPRITE_SIZE[obj.Type].SizeX) - 1
                            - (ObjectStats.V_PIXEL_SIZE[obj.Type].X / 2));
                        frame.Top = (short)((obj.PosY - scrollY + GameProc.V_SPRITE_SIZE[obj.Type].SizeY) - 1
                            - (ObjectStats.V_PIXEL_SIZE[obj.Type].Y / 2));
                        frame.Right = (short)(frame.Left + ObjectStats.V_PIXEL_SIZE[obj.Type].X);
                        frame.Bottom = (short)(frame.Top + ObjectStats.V_PIXEL_SIZE[obj.Type].Y);

                        // Up to three passes draw the same box: pass 0 for selection, passes 1 and
                        // 2 for spell counters in colours 114 and 116.
                        for (int pass = 0; pass < 3; pass++)
                        {
                            // The box does not change between passes, so a box wholly outside the
                            // viewport ends all passes at once.
                            if (frame.Left >= 240 || frame.Right < 0 || frame.Top >= 176
                                || frame.Bottom < 0)
                            {
                                break;
                            }
                            if (pass == 0)
                            {
                                // Selected objects get their owner's minimap colour; otherwise
                                // pass 0 draws only when byte_5A7C9 is set and the type is Mud or
                                // above, in colour 219.
                                if (((obj.Flags & ObjectFlags.Selection0) != 0 && !New.Replay.IsSelectionMode()) || New.Replay.IsSelected(obj))
                                {
                                    GraphProc.V_DRAW_COLOR = (byte)MinimapProc.V_MINIMAP_COLORS[obj.PlayerId];
                                }
                                else
                                {
                                    if (LevelProc.byte_5A7C9 == 0 || obj.Type < ObjectTypes.Mud)
                                    {
                                        continue;
                                    }
                                    GraphProc.V_DRAW_COLOR = 219;
                                }
                            }
                            else
                            {
                                // For passes 1 and 2, an object with neither counter ends the
                                // loop, and unholy armor on an object of a player other than 0
                                // skips the pass.
                                if (obj.InvisibleCounter == 0 && obj.UnholyArmorCounter == 0)
                                {
                                    break;
                                }
                                if (obj.UnholyArmorCounter != 0 && obj.PlayerId != 0)
                                {
                                    continue;
                                }
                                if (pass == 1)
                                {
                                    // Pass 1 is drawn only while the invisibility counter is above
                                    // 750 or the unholy armor counter is above 250.
                                    if (obj.InvisibleCounter <= 750 && obj.UnholyArmorCounter <= 250)
                                    {
                                        continue;
                                    }
                                    GraphProc.V_DRAW_COLOR = 114;
                                }
                                else
                                {
                                    GraphProc.V_DRAW_COLOR = 116;
                                }
                            }
                            // Edges are clamped to columns 0–239 and rows 0–175, and a side is
                            // drawn only when its edge was not clamped, so a partly hidden box
                            // stays open on that side. With Left −3, x1 becomes 0, no left line is
                            // drawn, and the top and bottom lines start at column 0.
                            int x1 = frame.Left;
                            if (x1 < 0)
                            {
                                x1 = 0;
                            }
                            int x2 = frame.Right;
                            if (x2 >= 239)
                            {
                                x2 = 239;
                            }

                            int y1 = frame.Top;
                            if (y1 < 0)
                            {
                                y1 = 0;
                            }
                            int y2 = frame.Bottom;
                            if (y2 >= 175)
                            {
                                y2 = 175;
                            }
                            // The vertical sides span y1 to y2, and the horizontal sides span x1
                            // to x2.
                            int height = (y2 - y1) + 1;
                            if (height > 0)
                            {
                                if (x1 == frame.Left)
                                {
                                    GraphProc.w_DrawLineVert(x1 + 72, y1 + 12, height);
                                }
                                if (frame.Right == x2)
                                {
                                    GraphProc.w_DrawLineVert(x2 + 72, y1 + 12, height);
                                }
                            }
                            int width = (x2 - x1) + 1; // width = (x2  - x1) + 1
                            if (width > 0)
                            {
                                if (y1 == frame.Top)
                                {
                                    GraphProc.w_DrawLineHor(x1 + 72, y1 + 12, width);
                                }
                                if (y2 == frame.Bottom)
                                {
                                    GraphProc.w_DrawLineHor(x1 + 72, y2 + 12, width);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 0058:0627
        /// </summary>
        private static void w_DrawBullet(s_Bullet bullet, int scrollX, int scrollY)
        {
            // Returns when either the Inactive or the Active flag is set, so only bullets with
            // neither flag are drawn.
            if ((bullet.Flags & (BulletFlags.Inactive | BulletFlags.Active)) != 0)
            {
                return;
            }

            WarImage image = new WarImage();
            int offsetX = 0;
            int offsetY = 0;
            int boxSizeX = 0;
            int boxSizeY = 0;
            // Same direction-to-frame lookup as for objects, with the sprite set chosen by the
            // bullet Type.
            int frame = word_552A8[bullet.Direction] + bullet.SpriteOffset;
            MapResources.V_BULLET_SPRITES[(int)bullet.Type].sub_3ABB0(image, ref offsetX, frame, ref offsetY, ref boxSizeX, ref boxSizeY); //  006275E0
            // The bullet is centred on PosX and PosY by subtracting half the box and adding the
            // image offset; unlike objects, no mirror adjustment is made.
            int posx = bullet.PosX - scrollX - (boxSizeX / 2);
            posx = offsetX + posx;
            if (posx >= 240)
            {
                return;
            }
            int posy = bullet.PosY - scrollY - (boxSizeY / 2);
            posy += offsetY;
            if (posy >= 176)
            {
                return;
            }
            // Returns when the image ends at or before column 0 or row 0.
            if ((posx + image.SizeX <= 0) || (posy + image.SizeY <= 0))
            {
                return;
            }
            // The rectangle starts at (0,0) and spans the whole image.
            s_ImageRectangle rect = new s_ImageRectangle();
            rect.Left = (short)posx;
            rect.Left = 0;
            rect.Width = image.SizeX;

            rect.Top = (short)posy;
            rect.Top = 0;
            rect.Height = image.SizeY;
            rect.Right = (short)(rect.Left + rect.Width  - 1);
            rect.Bottom = (short)(rect.Top + rect.Height - 1);
            // Drawn with the direction's drawer, mirrored for directions 5–7, at viewport
            // coordinates plus (72,12).
            off_55288[bullet.Direction](posx + 72, image, rect, posy + 12);
        }

        /// <summary>
        /// 0058:0468
        /// </summary>
        private static void w_ShowMapShadow()
        {
            // Starts at the viewport's top-left corner; 11 rows of 15 cells cover the 240×176
            // viewport.
            int videoPtr = 3912;
            for (int mapY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y; mapY < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + 11; mapY++)
            {
                for (int mapX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X; mapX < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + 15; mapX++)
                {
                    // The visibility map is 64 cells wide with 2 bytes per cell.
                    w_ShowCellShadow(LevelProc.V_MAP_VISIBILITY.ReadUInt16((mapY * 64 + mapX) * 2), videoPtr);
                    videoPtr += 16;
                }
                // After 15 cells, or 240 bytes, this jumps to the next cell row: 16 lines of 320
                // bytes minus the 240 already advanced.
                videoPtr += 4880;    //320*15.25
            }
        }

        /// <summary>
        /// 0058:04F1
        /// </summary>
        private static void w_ShowCellShadow(ushort visibility, int videoPtr)
        {
            int patternOffset;
            // Only the low 5 bits count. 0 leaves the cell unshaded, 0x0A fills it through
            // sub_1016A, and any other value picks an 8-byte entry of dword_5858C holding four
            // 16-bit patterns, one per 8×8 quadrant.
            visibility &= 0x001F;
            if (visibility == 0x0000)
            {
                return;
            }
            if (visibility == 0x000A)
            {
                sub_1016A(videoPtr);
                return;
            }
            // A value of 3, for example, reads words at 24, 26, 28 and 30 for the top-left,
            // top-right, bottom-left (8 lines down) and bottom-right quadrants.
            patternOffset = visibility * 8;
            visibility = MapResources.dword_5858C.ReadUInt16(patternOffset);
            patternOffset += 2;
            sub_1018F(visibility, videoPtr);

            visibility = MapResources.dword_5858C.ReadUInt16(patternOffset);
            patternOffset += 2;
            sub_1018F(visibility, videoPtr + 8);

            visibility = MapResources.dword_5858C.ReadUInt16(patternOffset);
            patternOffset += 2;
            sub_1018F(visibility, videoPtr + 320 * 8);

            visibility = MapResources.dword_5858C.ReadUInt16(patternOffset);
            sub_1018F(visibility, videoPtr + 8 + 320 * 8);
        }

        /// <summary>
        /// 0058:052B
        /// </summary>
        /// <param name="videoPtr"></param>
        private static void sub_1016A(int videoPtr)
        {
            // Fills 16 lines of 16 bytes with zero using four 32-bit writes per line; the last
            // step is 320−12 because only 12 bytes were added before the final write, which lands
            // on the next line's start.
            int row = 0;
            while (row < 16)
            {
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(videoPtr, 0);
                videoPtr += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(videoPtr, 0);
                videoPtr += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(videoPtr, 0);
                videoPtr += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(videoPtr, 0);
                videoPtr += 320 - 12;
                row++;
            }
        }

        /// <summary>
        /// 0058:057E
        /// </summary>
        private static void sub_1018F(ushort pattern, int videoPtr)
        {
            // Bits 5 and up pick an 8×8 source tile whose byte offset is (pattern & 0xFFE0)*2, a
            // multiple of 64. Bits 0–1 pick the orientation, and zero source pixels are skipped so
            // the screen shows through. A tile value of 0 draws nothing.
            int tileOffset = pattern & 0xFFE0;
            byte pixel;
            if (tileOffset == 0)
            {
                return;
            }
            tileOffset = tileOffset * 2;
            // Low bits 0: rows are copied as stored.
            if ((pattern & 0x0003) == 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        pixel = MapResources.dword_58570.ReadByte(tileOffset);
                        tileOffset++;
                        if (pixel != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(videoPtr, pixel);
                        }
                        videoPtr++;
                    }
                    videoPtr = videoPtr + 320 - 8;
                }
                return;
            }
            // Low bits 2: each row is read right to left. Starting at byte 7, eight decrements
            // reach −1, and adding 16 lands on 15, the end of the next row.
            if ((pattern & 0x0001) == 0)
            {                
                tileOffset = tileOffset + 8 - 1;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        pixel = MapResources.dword_58570.ReadByte(tileOffset);
                        tileOffset--;
                        if (pixel != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(videoPtr, pixel);
                        }
                        videoPtr++;
                    }
                    tileOffset += 16;
                    videoPtr = videoPtr + 320 - 8;
                }
                return;
            }
            // Low bits 1: rows are read bottom to top. Starting at row 7 (byte 56), one row of
            // reads reaches 64, and subtracting 16 lands on row 6 at 48.
            if ((pattern & 0x0002) == 0)
            {
                tileOffset = tileOffset + 8 * 7;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        pixel = MapResources.dword_58570.ReadByte(tileOffset);
                        tileOffset++;
                        if (pixel != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(videoPtr, pixel);
                        }
                        videoPtr++;
                    }
                    tileOffset -= 16;
                    videoPtr = videoPtr + 320 - 8;
                }
                return;
            }
            // Low bits 3: the whole tile is read backwards from byte 63, mirrored both ways.
            tileOffset = tileOffset + 8 * 8 - 1;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    pixel = MapResources.dword_58570.ReadByte(tileOffset);
                    tileOffset--;
                    if (pixel != 0)
                    {
                        VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(videoPtr, pixel);
                    }
                    videoPtr++;
                }
                videoPtr = videoPtr + 320 - 8;
            }
             
        }

        /// <summary>
        /// 0058:0260
        /// </summary>
        /// <param name="sysEvent"></param>
        public static void w_CenterMapRightClick(s_SysEvent sysEvent)
        {
            // Converts the mouse position to a map cell by subtracting the viewport origin
            // (72,12), dividing by the 16-pixel cell size and adding the scroll. Mouse (120,60)
            // with scroll (10,5) gives cell (13,8), which becomes the new map centre.
            int mapX = (MouseProc.V_MOUSE_SCREEN_X - 0x48) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            int mapY = (MouseProc.V_MOUSE_SCREEN_Y - 0x0C) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            ScrollProc.w_SetMapCenterScrollPos(mapX, mapY);
        }

        /// <summary>
        /// The map rectangle is the screen area this input handler covers.
        /// </summary>
        protected override s_ImageRectangle GetBorders()
        {
            return GraphicStats.V_GAME_MAP_RECT;
        }

        /// <summary>
        /// Saved click handlers, put back on every mouse move unless frame selection takes over the
        /// left click.
        /// </summary>
        public static ListenerDelegate V_LEFT_CLICK_PROC_TMP;  // 0059D038
        public static ListenerDelegate V_RIGHT_CLICK_PROC_TMP; // 00597020

        public override void MouseMove(Core.WIP.Core.InputHandlers.InputContext context)
        {
            // Outside target and building modes, holding control or key 113 switches the left click
            // to frame selection; otherwise the saved click handlers and scroll cursor are restored.
            context.V_RIGHT_CLICK_PROC_PTR = V_RIGHT_CLICK_PROC_TMP;
            if (!w_IsTargetMode() && !w_IsBuildingMode())
            {
                if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.CONTROL] != 0 ||
                    KeyboardProc.V_KEY_PRESSED_STATES[113] != 0)
                {
                    context.V_LEFT_CLICK_PROC_PTR = SelectionFrame.w_SelectWithFrameEvent;
                    context.MouseType = MouseTypes.Selection;
                    return;
                }
            }

            // The right click handler is always restored above; here the left one is restored too,
            // and the scroll code picks the cursor.
            context.V_LEFT_CLICK_PROC_PTR = V_LEFT_CLICK_PROC_TMP;
            context.MouseType = ScrollProc.w_GetMouseType();
        }
    }
}
