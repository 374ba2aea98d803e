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
    /// <summary>
    /// Draws the battlefield view and routes mouse input over it; drawing targets
    /// VideoProc.V_SCREEN_PAGE, a 320-pixel-wide page, with the map viewport placed at screen
    /// offset (72, 12) and measuring 240x176 pixels.
    /// </summary>
    public class MapControl : BaseInput
    {
        /// <summary>
        /// Maps a direction 0..7 to a sprite frame index: directions 5, 6 and 7 reuse the frames of
        /// 3, 2 and 1, so only five frames per animation step are needed.
        /// </summary>
        private static byte[] word_552A8 = new byte[] { 0, 1, 2, 3, 4, 3, 2, 1 };
        /// <summary>
        /// Indexed by direction: 0..4 draw the frame as stored, 5..7 draw it mirrored, which pairs
        /// with the frame reuse in word_552A8.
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
        internal static void w_ProccessMapScr(int x, WarImage image, s_ImageRectangle rect, int y)
        {
            // Skips the whole redraw when the dirty draw area does not overlap the map rectangle
            // on any side.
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
            // Sub-draws below rely on V_IMAGE_PTR pointing at the screen page.
            ParamsContainer.V_IMAGE_PTR = VideoProc.V_SCREEN_PAGE;
            // Order matters: tiles first, then objects over them, then shadow over both, and the
            // selection frame last so it stays visible under fog.
            w_FlushTilesBufToVideo();
            w_DrawMapObjects();
            // The shadow pass runs only when the SallyShears cheat bit is clear; with it set, fog
            // is not drawn.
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
            WarStream es = VideoProc.V_SCREEN_PAGE.BodyPtr;
            // 3912 = 12 * 320 + 72, the first pixel of the map viewport on the screen page.
            es.Position = 3912;
            // The tile buffer is 256 pixels wide, so the source offset is scrollY*16 rows of 256
            // plus scrollX*16 columns; e.g. scroll (2,1) gives (256+2)*16 = 4128.
            long edx = (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 256 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X) * 16;
            for (int i = 0; i < 176; i++)
            {
                WarStream tiles = MapResources.V_TILES_SCREEN_BUF;
                // Masking with 0xFFFF wraps the offset into the 64 KB tile buffer, so rows can
                // start near its end.
                tiles.Position = (int)(edx + i * 256) & 0xFFFF;
                int cx = 240;
                // A 240-pixel row that runs past the buffer end is split: the tail is copied
                // first, then the rest is taken from offset 0.
                if ((tiles.Position + cx) >= tiles.Size)
                {
                    cx = tiles.Size - tiles.Position;
                    SystemProc.ArrayCopy(tiles, tiles.Position, es, es.Position, cx);
                    es.Position += cx;
                    cx = 240 - cx;
                    tiles.Position = 0;
                }
                SystemProc.ArrayCopy(tiles, tiles.Position, es, es.Position, cx);
                // Steps the destination to the next screen row: 240 copied pixels plus 80 skipped
                // make 320.
                es.Position += 80 + cx;
            }
        }

        /// <summary>
        /// 0058:0278
        /// </summary>
        private static void w_DrawMapObjects()
        {
            s_ImageRectangle dl_debug = new s_ImageRectangle();
            WarImage image = new WarImage();
            int x = 0,    y = 0,    spriteOffset = 0;
            int spriteUnk1 = 0, spriteUnk2 = 0;
            int scrollX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X * 16;
            int scrollY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 16;
            // SortedList ends with a null entry, and objects are drawn in list order, so later
            // entries cover earlier ones.
            for (int sortedIndex = 0; LevelProc.SortedList[sortedIndex] != null; sortedIndex++) //  0058:02CC
            {
                s_Object esi = LevelProc.SortedList[sortedIndex];
                // Unknown_10 is set on every object and cleared only once the object is actually
                // drawn; the frame pass below uses it to skip objects left undrawn.
                esi.Flags |= ObjectFlags.Unknown_10;
                if ((esi.Flags & ObjectFlags.Super_20D) != 0)
                {
                    continue;
                }
                if ((esi.BuildingFlags_old & 0x100) != 0)
                {
                    continue;
                }
                if (esi.InvisibleCounter != 0)
                {
                    // An invisible object is still drawn when it belongs to player 0.
                    if (esi.PlayerId != 0) {
                        continue;
                    }
                }


                int eax = esi.SpriteOffset + word_552A8[esi.Direction];
                MapResources.V_SPRITES_TABLE[esi.SpriteId].sub_3ABB0(image, ref spriteOffset, eax, ref x, ref spriteUnk1, ref spriteUnk2);
                // Screen X of the sprite: map pixel position minus scroll plus the per-type sprite
                // anchor.
                int edi = esi.PosX - scrollX + GameProc.V_SPRITE_SIZE[esi.Type].SizeX;
                // Mirrored directions measure the frame offset from the opposite edge, so the
                // image width is subtracted.
                if (esi.Direction >= 5)
                {
                    eax = spriteUnk1 / 2;
                    eax = eax - spriteOffset;
                    eax = eax - image.SizeX;
                    edi += eax;
                }
                else
                {
                    eax = spriteUnk1 / 2;
                    edi += spriteOffset - eax;
                }
                // Rejects sprites fully right of or below the 240x176 viewport, then those fully
                // left of or above it.
                if (edi >= 240)
                {
                    continue;
                }
                eax = esi.PosY - scrollY - (spriteUnk2 / 2) + x + GameProc.V_SPRITE_SIZE[esi.Type].SizeY;
                if (eax >= 176)
                {
                    continue;
                }
                y = eax;
                if (edi + image.SizeX <= 0)
                {
                    continue;
                }
                if (y + image.SizeY <= 0)
                {
                    continue;
                }
                // A negative edi means the sprite is partly off the left edge; rect.Left then
                // skips those columns and edi moves to 0. The same is done for the top.
                int scrWidth = -edi; // 0053A08C
                s_ImageRectangle rect = new s_ImageRectangle();
                rect.Left = (short)scrWidth;
                if (scrWidth < 0)
                {
                    rect.Left = 0;
                    eax = image.SizeX;
                }
                else
                {
                    edi += scrWidth;
                    eax = image.SizeX - scrWidth;
                }
                rect.Width = (short)eax;
                scrWidth = -y;
                rect.Top = (short)scrWidth;
                if (scrWidth < 0)
                {
                    rect.Top = 0;
                    eax = image.SizeY;
                }
                else
                {
                    y += scrWidth;
                    eax = image.SizeY - scrWidth;
                }
                rect.Height = (short)eax;
                // Trims width and height so the sprite ends at the right and bottom viewport
                // edges.
                eax = 240 - edi;
                if (rect.Width >= eax)
                {
                    rect.Width = (short)(240 - edi);
                }

                eax = 176 - y;
                if (rect.Height >= eax)
                {
                    rect.Height = (short)(176 - y);
                }
                rect.Right = (short)(rect.Left + rect.Width  - 1);
                rect.Bottom = (short)(rect.Top + rect.Height - 1);
                esi.Flags &= ~ObjectFlags.Unknown_10;
                // Coordinates are viewport-relative; +72 and +12 move them to the map's screen
                // position.
                off_55288[esi.Direction](edi + 72, image, rect, y + 12);
                if (esi.Type >= ObjectTypes.Mud && esi is s_Structure)
                {
                    s_Structure ebx = (s_Structure)esi;
                    if (ebx.StructureEffect != null)
                    {
                        // Places the effect at the middle of the structure's footprint (size*8 is
                        // half of size*16 pixels), 16 pixels above centre for Y.
                        ebx.StructureEffect.PosX = (short)(ebx.MapX * 16 + ObjectStats.V_SIZE[ebx.Type].X * 8);
                        ebx.StructureEffect.PosY = (short)(ebx.MapY * 16 + ObjectStats.V_SIZE[ebx.Type].Y * 8 - 16);
                        w_DrawBullet(ebx.StructureEffect, scrollX, scrollY);
                    }
                }
            }

            // Parks the shared fire and smoke effects at -16,-16 after structures are drawn, so
            // they are off-screen when the bullet loop draws them unless placed again.
            LevelProc.V_BUILIDNG_FIRE_EFFECT.PosX = -16;
            LevelProc.V_BUILIDNG_FIRE_EFFECT.PosY = -16;
            LevelProc.V_BUILIDNG_SMOKE_EFFECT.PosX = -16;
            LevelProc.V_BUILIDNG_SMOKE_EFFECT.PosY = -16;
            for (int i = 0; i < GameObjects.BulletsContainer.V_BULLETS_PTR.Lenght; i++) //  0058:05BB
            {
                w_DrawBullet(GameObjects.BulletsContainer.V_BULLETS_PTR[i], scrollX, scrollY);
            }


            // Second pass draws frames over all sprites and bullets, only for objects drawn in the
            // first pass.
            for (int sortedIndex = 0; LevelProc.SortedList[sortedIndex] != null; sortedIndex++)
            {
                s_Object esi = LevelProc.SortedList[sortedIndex];
                if ((esi.Flags & ObjectFlags.Unknown_10) == 0)
                {
                    if (((esi.Flags & ObjectFlags.Selection0) != 0 && !New.Replay.IsSelectionMode())
                        || New.Replay.IsSelected(esi) ||
                        ((LevelProc.byte_5A7C9 != 0 && esi.Type < ObjectTypes.Mud && esi.PlayerId == 0)
                        || ((esi.InvisibleCounter != 0 || esi.UnholyArmorCounter != 0) && esi.PlayerId == 0)))
                    {
                        dl_debug.Left = (short)((esi.PosX - scrollX + GameProc.V_SPRITE_SIZE[esi.Type].SizeX) - 1
                            - (ObjectStats.V_PIXEL_SIZE[esi.Type].X / 2));
                        dl_debug.Top = (short)((esi.PosY - scrollY + GameProc.V_SPRITE_SIZE[esi.Type].SizeY) - 1
                            - (ObjectStats.V_PIXEL_SIZE[esi.Type].Y / 2));
                        dl_debug.Right = (short)(dl_debug.Left + ObjectStats.V_PIXEL_SIZE[esi.Type].X);
                        dl_debug.Bottom = (short)(dl_debug.Top + ObjectStats.V_PIXEL_SIZE[esi.Type].Y);

                        // Pass 0 draws the selection frame (player colour, or 219 for the
                        // byte_5A7C9 case); passes 1 and 2 draw outer spell frames in colours 114
                        // and 116 for invisibility or unholy armour.
                        for (int unk = 0; unk < 3; unk++)
                        {
                            if (dl_debug.Left >= 240 || dl_debug.Right < 0 || dl_debug.Top >= 176
                                || dl_debug.Bottom < 0)
                            {
                                break;
                            }
                            if (unk == 0)
                            {
                                if (((esi.Flags & ObjectFlags.Selection0) != 0 && !New.Replay.IsSelectionMode()) || New.Replay.IsSelected(esi))
                                {
                                    GraphProc.V_DRAW_COLOR = (byte)MinimapProc.V_MINIMAP_COLORS[esi.PlayerId];
                                }
                                else
                                {
                                    if (LevelProc.byte_5A7C9 == 0 || esi.Type < ObjectTypes.Mud)
                                    {
                                        continue;
                                    }
                                    GraphProc.V_DRAW_COLOR = 219;
                                }
                            }
                            else
                            {
                                if (esi.InvisibleCounter == 0 && esi.UnholyArmorCounter == 0)
                                {
                                    break;
                                }
                                if (esi.UnholyArmorCounter != 0 && esi.PlayerId != 0)
                                {
                                    continue;
                                }
                                if (unk == 1)
                                {
                                    // The pass-1 frame appears only while InvisibleCounter is
                                    // above 750 or UnholyArmorCounter is above 250.
                                    if (esi.InvisibleCounter <= 750 && esi.UnholyArmorCounter <= 250)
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
                            // Clips the frame to 0..239 by 0..175 and draws only edges that were
                            // not clipped, so a frame crossing the border stays open on that side.
                            int x1 = dl_debug.Left;
                            if (x1 < 0)
                            {
                                x1 = 0;
                            }
                            int x2 = dl_debug.Right;
                            if (x2 >= 239)
                            {
                                x2 = 239;
                            }

                            int y1 = dl_debug.Top;
                            if (y1 < 0)
                            {
                                y1 = 0;
                            }
                            int y2 = dl_debug.Bottom;
                            if (y2 >= 175)
                            {
                                y2 = 175;
                            }
                            int height = (y2 - y1) + 1;
                            if (height > 0)
                            {
                                if (x1 == dl_debug.Left)
                                {
                                    GraphProc.w_DrawLineVert(x1 + 72, y1 + 12, height);
                                }
                                if (dl_debug.Right == x2)
                                {
                                    GraphProc.w_DrawLineVert(x2 + 72, y1 + 12, height);
                                }
                            }
                            int width = (x2 - x1) + 1; // width = (x2  - x1) + 1
                            if (width > 0)
                            {
                                if (y1 == dl_debug.Top)
                                {
                                    GraphProc.w_DrawLineHor(x1 + 72, y1 + 12, width);
                                }
                                if (y2 == dl_debug.Bottom)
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
        private static void w_DrawBullet(s_Bullet esi, int scrollX, int scrollY)
        {
            // A bullet with either of the two low flag bits set is not drawn.
            if ((esi.Flags & (BulletFlags)0x3) != 0)
            {
                return;
            }

            WarImage image = new WarImage();
            int edi = 0;    //SpriteScrOffsetX?
            int ebx = 0;    //SpriteScrOffsetY?
            int x = 0;
            int y = 0;
            int eax = word_552A8[esi.Direction] + esi.SpriteOffset;
            MapResources.V_BULLET_SPRITES[(int)esi.Type].sub_3ABB0(image, ref edi, eax, ref ebx, ref x, ref y); //  006275E0
            int posx = esi.PosX - scrollX - (x / 2);
            posx = edi + posx;
            if (posx >= 240)
            {
                return;
            }
            int posy = esi.PosY - scrollY - (y / 2);
            posy += ebx;
            if (posy >= 176)
            {
                return;
            }
            if ((posx + image.SizeX <= 0) || (posy + image.SizeY <= 0))
            {
                return;
            }
            s_ImageRectangle dxEbx = new s_ImageRectangle();
            dxEbx.Left = (short)posx;
            // The rectangle always starts at 0,0 with the full image size; posx and posy are
            // passed as they are, so no clipping is done here.
            dxEbx.Left = 0;
            dxEbx.Width = image.SizeX;

            dxEbx.Top = (short)posy;
            dxEbx.Top = 0;
            dxEbx.Height = image.SizeY;
            dxEbx.Right = (short)(dxEbx.Left + dxEbx.Width  - 1);
            dxEbx.Bottom = (short)(dxEbx.Top + dxEbx.Height - 1);
            off_55288[esi.Direction](posx + 72, image, dxEbx, posy + 12);
        }

        /// <summary>
        /// 0058:0468
        /// </summary>
        private static void w_ShowMapShadow()
        {
            // Starts at the viewport origin and shades 15x11 cells of 16 pixels, which covers the
            // 240x176 viewport.
            int edi = 3912;
            for (int ebp = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y; ebp < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + 11; ebp++)
            {
                for (int esi = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X; esi < LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + 15; esi++)
                {
                    // The visibility map is 64 cells wide with two bytes per cell.
                    w_ShowCellShanow(LevelProc.V_MAP_VISIBILITY.ReadUInt16((ebp * 64 + esi) * 2), edi);
                    edi += 16;
                }
                // Moves to the next cell row: 16 pixel rows of 320 minus the 240 pixels already
                // stepped gives 5120-240 = 4880.
                edi += 4880;    //320*15.25
            }
        }

        /// <summary>
        /// 0058:04F1
        /// </summary>
        private static void w_ShowCellShanow(ushort visibility, int videoPtr)
        {
            int esi;
            // Only the low 5 bits choose the shadow pattern; 0 means no shadow and 10 means full
            // black.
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
            // Each pattern has four 16-bit entries, one for each 8x8 quarter of the cell:
            // top-left, top-right, bottom-left, bottom-right.
            esi = visibility * 8;
            visibility = MapResources.dword_5858C.ReadUInt16(esi);
            esi += 2;
            sub_1018F(visibility, videoPtr);

            visibility = MapResources.dword_5858C.ReadUInt16(esi);
            esi += 2;
            sub_1018F(visibility, videoPtr + 8);

            visibility = MapResources.dword_5858C.ReadUInt16(esi);
            esi += 2;
            sub_1018F(visibility, videoPtr + 320 * 8);

            visibility = MapResources.dword_5858C.ReadUInt16(esi);
            sub_1018F(visibility, videoPtr + 8 + 320 * 8);
        }

        /// <summary>
        /// 0058:052B
        /// </summary>
        /// <param name="eax"></param>
        private static void sub_1016A(int eax)
        {
            // Fills a 16x16 block with zeros, writing four 32-bit words per row.
            int ecx = 0;
            while (ecx < 16)
            {
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(eax, 0);
                eax += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(eax, 0);
                eax += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(eax, 0);
                eax += 4;
                VideoProc.V_SCREEN_PAGE.BodyPtr.WriteUInt32(eax, 0);
                eax += 320 - 12;
                ecx++;
            }
        }

        /// <summary>
        /// 0058:057E
        /// </summary>
        private static void sub_1018F(ushort eax, int edx)
        {
            // Bits 5..15 select an 8x8 tile in dword_58570, and an empty selector draws nothing;
            // after doubling, the offset is the selector value * 2, e.g. 0x20 gives 64, one tile.
            int esi = eax & 0xFFE0;
            byte al;
            if (esi == 0)
            {
                return;
            }
            esi = esi * 2;
            // The low two bits choose the flip: 0 draws as stored, 2 mirrors horizontally, 1 flips
            // vertically, and 3 rotates by 180 degrees. Zero bytes are left transparent.
            if ((eax & 0x0003) == 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        al = MapResources.dword_58570.ReadByte(esi);
                        esi++;
                        if (al != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(edx, al);
                        }
                        edx++;
                    }
                    edx = edx + 320 - 8;
                }
                return;
            }
            if ((eax & 0x0001) == 0)
            {                
                esi = esi + 8 - 1;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        al = MapResources.dword_58570.ReadByte(esi);
                        esi--;
                        if (al != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(edx, al);
                        }
                        edx++;
                    }
                    esi += 16;
                    edx = edx + 320 - 8;
                }
                return;
            }
            if ((eax & 0x0002) == 0)
            {
                esi = esi + 8 * 7;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        al = MapResources.dword_58570.ReadByte(esi);
                        esi++;
                        if (al != 0)
                        {
                            VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(edx, al);
                        }
                        edx++;
                    }
                    esi -= 16;
                    edx = edx + 320 - 8;
                }
                return;
            }
            esi = esi + 8 * 8 - 1;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    al = MapResources.dword_58570.ReadByte(esi);
                    esi--;
                    if (al != 0)
                    {
                        VideoProc.V_SCREEN_PAGE.BodyPtr.WriteByte(edx, al);
                    }
                    edx++;
                }
                edx = edx + 320 - 8;
            }
             
        }

        /// <summary>
        /// 0058:0260
        /// </summary>
        /// <param name="eax"></param>
        public static void w_CenterMapRightClick(s_SysEvent eax)
        {
            // Converts the mouse position into a map cell: subtract the viewport origin (72,12),
            // divide by the 16-pixel cell size, and add the scroll position.
            int esi = (MouseProc.V_MOUSE_SCREEN_X - 0x48) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            int edi = (MouseProc.V_MOUSE_SCREEN_Y - 0x0C) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            ScrollProc.w_SetMapCenterScrollPos(esi, edi);
        }

        protected override s_ImageRectangle GetBorders()
        {
            return GraphicStats.V_GAME_MAP_RECT;
        }

        public static ListenerDelegate V_LEFT_CLICK_PROC_TMP;  // 0059D038
        public static ListenerDelegate V_RIGHT_CLICK_PROC_TMP; // 00597020

        public override void MouseMove(Core.WIP.Core.InputHandlers.InputContext context)
        {
            // Outside target and building modes, holding key 29 or 113 switches the left click to
            // frame selection; otherwise the saved click handlers and scroll cursor are restored.
            context.V_RIGHT_CLICK_PROC_PTR = V_RIGHT_CLICK_PROC_TMP;
            if (!w_IsTargetMode() && !w_IsBuidingMode())
            {
                if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.CONTROL] != 0 ||
                    KeyboardProc.V_KEY_PRESSED_STATES[113] != 0)
                {
                    context.V_LEFT_CLICK_PROC_PTR = SelectionFrame.w_SelectWithFrameEvent;
                    context.MouseType = MouseTypes.Selection;
                    return;
                }
            }

            context.V_LEFT_CLICK_PROC_PTR = V_LEFT_CLICK_PROC_TMP;
            context.MouseType = ScrollProc.w_GetMouseType();
        }
    }
}
