/*
 * Lets a player pick a map tile for a new structure, cobbled road or wall, and then places it.
 * w_EnterBuildingMode calls w_PayForBuilding with true and records the type per player. For local
 * player 0 outside replay selection, it also draws a tile-sized frame into video layer 20 and
 * swaps the map click handlers. w_ShowBuildingFrame moves that frame under the mouse and marks it
 * with a cross and a red palette while w_CheckBuildError reports an error. A map click only sends
 * the tile through NetProc, and w_NetAct_BuildStructure checks it again, leaves the mode and
 * places the object.
 */
using System;

namespace WinWar.Game.ScreenModes {
    using WinWar.Core;
    using WinWar.Core.Core;
    using WinWar.Core.Core.Events;
    using WinWar.Core.VideoSystem;
    using WinWar.Game.ActionMenus;
    using WinWar.Game.GameObjects;
    using WinWar.Network;
    using WinWar.WIP.Game;
    using WinWar.New;

    public class BuildingMode {
        /// <summary>
        /// Per-player flag and type, indexed by NetProc.V_CURRENT_PLAYER. w_BuilidngModeLeave
        /// clears only the flag, so the type stays readable after leaving, which
        /// w_NetAct_BuildStructure and w_PlaceBuilding rely on.
        /// </summary>
        private static byte[] V_BUILDING_MODE = new byte[2];
        private static byte[] V_BUILDING_TYPE = new byte[2];
        private static WarImage V_BUILDING_FRAME_IMG = new WarImage();
        /// <summary>
        /// Last error code drawn into the frame; w_ShowBuildingFrame redraws the cross only when
        /// the code changes.
        /// </summary>
        private static int V_PREV_BUILDING_ERR;

        /// <summary>
        /// Index 0 means no error and is never shown; the check methods return 1 to 5 to select a
        /// message.
        /// </summary>
        private static String[] V_BUILD_ERROR_MSG = { 
                                                        String.Empty, 
                                             "You cannot build off the map", 
                                                "You cannot build there", 
                                    "You must build near cobbled road", 
                                        "You must build near your buildings", 
                                                 "You must explore there first" };

        /// <summary>
        /// Palette animation tables for colour 218: the grey one while the spot is valid, the red
        /// one while an error is shown.
        /// </summary>
        private static Byte[] V_FRAME_PALETTE_GREY = {
            19, 19, 19, 22, 22, 22, 24, 24, 24, 27, 27, 27, 30, 30, 30, 33, 33, 33, 36, 36, 36, 
            39, 39, 39, 42, 42, 42, 45, 45, 45, 48, 48, 48, 51, 51, 51, 54, 54, 54, 57, 57, 57, 
            60, 60, 60, 63, 63, 63, 63, 63, 63, 60, 60, 60, 57, 57, 57, 54, 54, 54, 51, 51, 51, 
            48, 48, 48, 45, 45, 45, 42, 42, 42, 39, 39, 39, 36, 36, 36, 33, 33, 33, 30, 30, 30, 
            27, 27, 27, 24, 24, 24, 22, 22, 22, 19, 19, 19 };

        private static Byte[] V_FRAME_PALETTE_RED = {
            19, 15, 15, 22, 16, 16, 24, 17, 17, 27, 17, 17, 30, 17, 17, 33, 17, 
            17, 36, 17, 17, 39, 16, 16, 42, 15, 15, 45, 14, 14, 48, 12, 12, 51, 
            10, 10, 54, 7, 7, 57, 5, 5, 60, 2, 2, 63, 0, 0, 63, 0, 0, 60, 2, 2, 
            57, 5, 5, 54, 7, 7, 51, 10, 10, 48, 12, 12, 45, 14, 14, 42, 15, 15, 
            39, 16, 16, 36, 17, 17, 33, 17, 17, 30, 17, 17, 27, 17, 17, 24, 17, 
            17, 22, 16, 16, 19, 15, 15 };

        /// <summary>
        /// Inits.
        /// </summary>
        internal static void w_BuildingMode_Init() {
            // w_EnterBuildingMode draws the frame at 16 pixels per tile into this buffer, so width
            // times height in pixels must fit in 2304 bytes; a 3 by 3 tile building takes 48 × 48
            // = 2304.
            V_BUILDING_FRAME_IMG.BodyPtr = MemoryProc.w_AllocMemoryBuf(2304);
            // Layer 20 starts at zero size; it is sized and enabled only when local player 0
            // enters the mode.
            VideoProc.V_VIDEOLAYERS[20].PosX = 0;
            VideoProc.V_VIDEOLAYERS[20].PosY = 0;
            VideoProc.V_VIDEOLAYERS[20].SizeX = 0;
            VideoProc.V_VIDEOLAYERS[20].SizeY = 0;
            VideoProc.V_VIDEOLAYERS[20].ImagePtr = V_BUILDING_FRAME_IMG;
            VideoProc.V_VIDEOLAYERS[20].ProcessProc = VideoProc.w_ImageOverImageTrans;
            V_BUILDING_MODE[0] = 0;
            V_BUILDING_MODE[1] = 0;
        }

        /// <summary>
        /// Frees the building frame image.
        /// </summary>
        internal static void w_BuildingMode_Free() {
            if (V_BUILDING_FRAME_IMG.BodyPtr != null) {
                MemoryProc.w_FreeMemory(V_BUILDING_FRAME_IMG.BodyPtr);
                V_BUILDING_FRAME_IMG.BodyPtr = null;
            }
        }

        /// <summary>
        /// Enters the building mode.
        /// </summary>
        /// <param name="type">The type.</param>
        internal static void w_EnterBuildingMode(byte type) {
            // An active mode returns early so w_PayForBuilding is not called a second time. A
            // selected object is also needed to act as the builder.
            if (V_BUILDING_MODE[NetProc.V_CURRENT_PLAYER] != 0) {
                return;
            }
            if (Selection.w_GetFirstSelectedObject() == null) {
                return;
            }
            // A non-empty string from this call is shown as an error and nothing changes. On
            // success, the matching false call comes in w_BuilidngModeLeave.
            var msg_error = BuildingProc.w_PayForBuilding(NetProc.V_CURRENT_PLAYER, true, type);
            if (!String.IsNullOrEmpty(msg_error)) {
                if (NetProc.V_CURRENT_PLAYER == 0) {
                    MapFrameProc.w_PrepareMessage(msg_error, 36);
                }
                return;
            }
            V_BUILDING_TYPE[NetProc.V_CURRENT_PLAYER] = type;
            V_BUILDING_MODE[NetProc.V_CURRENT_PLAYER] = 1;
            Selection.sub_20CC0();
            // Only local player 0 outside replay selection gets the frame, menu and handlers;
            // other players keep just the flag and type.
            if (NetProc.V_CURRENT_PLAYER != 0 || Replay.IsSelectionMode()) {
                return;
            }
            ActionMenuProc.w_SetMenuForSelection(58);
            // Zero matches the frame about to be drawn with a clear interior, so the first
            // w_ShowBuildingFrame draws the cross only if the spot has an error.
            V_PREV_BUILDING_ERR = 0;
            LevelProc.byte_5A7C9 = (byte)(LevelProc.byte_5A7C9 | 1);
            // V_SIZE is in tiles. For example, a 2 by 2 building gets a 32 by 32 image: the
            // interior is filled with colour 0 and outlined in colour 218.
            Point v = ObjectStats.V_SIZE[type].Clone();
            V_BUILDING_FRAME_IMG.SizeX = (short)(v.X * 16);
            V_BUILDING_FRAME_IMG.SizeY = (short)(v.Y * 16);
            ParamsContainer.V_IMAGE_PTR = V_BUILDING_FRAME_IMG;
            GraphProc.V_DRAW_COLOR = 0;
            GraphProc.w_DrawRectFill(1, 1, v.X * 16 - 2, v.Y * 16 - 2);
            GraphProc.V_DRAW_COLOR = 218;
            GraphProc.w_DrawRect(0, 0, v.X * 16, v.Y * 16);
            VideoProc.V_VIDEOLAYERS[20].SizeX = (short)(v.X * 16);
            VideoProc.V_VIDEOLAYERS[20].SizeY = (short)(v.Y * 16);
            VideoProc.V_VIDEOLAYERS[20].Active_old = 1;
            // Left clicks now send a placement and right clicks go to NetProc.w_NetSendCommand5;
            // w_BuilidngModeLeave restores the default handlers.
            MapControl.V_LEFT_CLICK_PROC_TMP = w_BuildingModeMapClick;
            MapControl.V_RIGHT_CLICK_PROC_TMP = NetProc.w_NetSendCommand5;
            ScrollProc.w_SetTargetScroll(true);
            MapFrameProc.w_PrepareMessage("Select location", 0);
            // Palette animation slot 15 starts on the grey table; w_ShowBuildingFrame swaps in the
            // red one while an error is shown.
            LevelProc.V_LEVEL_DATA.Heap.sub_34860(15, 1, 218, 218, V_FRAME_PALETTE_GREY, 32);
            LevelProc.V_LEVEL_DATA.Heap.w_EnablePaletteAnimation(15);
            w_ShowBuildingFrame();
            Selection.V_ACTION_MOUSE_CURSOR = MouseTypes.Arrow;
        }

        /// <summary>
        /// Determines whether the current player is in building mode.
        /// </summary>
        /// <returns></returns>
        public static bool w_IsBuildingMode() {
            return V_BUILDING_MODE[NetProc.V_CURRENT_PLAYER] != 0;
        }

        /// <summary>
        /// Leaves the building mode.
        /// </summary>
        internal static void w_BuilidngModeLeave() {
            // Returning here keeps the false w_PayForBuilding call from running without a matching
            // entry.
            if (V_BUILDING_MODE[NetProc.V_CURRENT_PLAYER] == 0) {
                return;
            }
            V_BUILDING_MODE[NetProc.V_CURRENT_PLAYER] = 0;
            Selection.sub_20C6C();
            BuildingProc.w_PayForBuilding(NetProc.V_CURRENT_PLAYER, false, V_BUILDING_TYPE[NetProc.V_CURRENT_PLAYER]);
            // The UI reset mirrors the set-up in w_EnterBuildingMode and is skipped for the same
            // players.
            if (NetProc.V_CURRENT_PLAYER != 0 || Replay.IsSelectionMode()) {
                return;
            }
            ActionMenuProc.w_Cancel(0);
            LevelProc.byte_5A7C9 = (byte)(LevelProc.byte_5A7C9 & (~ 1));
            LevelProc.V_LEVEL_DATA.Heap.w_DisablePaletteAnimation(15);
            VideoProc.V_VIDEOLAYERS[20].Active_old = 0;
            MapControl.V_LEFT_CLICK_PROC_TMP = InputHandler.sub_1B448;
            MapControl.V_RIGHT_CLICK_PROC_TMP = MapControl.w_CenterMapRightClick;
            ScrollProc.w_SetTargetScroll(false);
            MapFrameProc.w_PrepareMessage(null, 0);
            Selection.V_ACTION_MOUSE_CURSOR = MouseTypes.Arrow;
        }

        /// <summary>
        /// Shows the building frame.
        /// </summary>
        internal static void w_ShowBuildingFrame() {
            // Reads slot 0 only, since only local player 0 has a frame to show.
            if (V_BUILDING_MODE[0] != 0) {
                // Mouse coordinates are shifted by 72 and 12. Positions outside 0..239 by 0..175
                // hide the frame.
                int x = (MouseProc.V_MOUSE_SCREEN_X - 72);
                int y = (MouseProc.V_MOUSE_SCREEN_Y - 12);
                if (x >= 240 || y >= 176 || x < 0 || y < 0) {
                    VideoProc.V_VIDEOLAYERS[20].Active_old = 0;
                }
                else {
                    // Adds the scroll position to get a map tile, at 16 pixels per tile.
                    int mapX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + x / 16;
                    int mapY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + y / 16;
                    int editError = w_CheckBuildError(mapX, mapY, V_BUILDING_TYPE[0]);
                    // Colour 0 erases the cross when the spot becomes valid, and colour 218 draws
                    // it when an error appears. Both diagonals run from pixel 1 to size minus 2,
                    // inside the outline.
                    if (editError != V_PREV_BUILDING_ERR) {
                        V_PREV_BUILDING_ERR = editError;
                        Point size = ObjectStats.V_SIZE[V_BUILDING_TYPE[0]].Clone();
                        if (editError == 0) {
                            GraphProc.V_DRAW_COLOR = 0;
                        }
                        else {
                            GraphProc.V_DRAW_COLOR = 218;
                        }
                        ParamsContainer.V_IMAGE_PTR = V_BUILDING_FRAME_IMG;
                        w_DrawLineNo(1, 1, (UInt16)(size.X * 16 - 2), (UInt16)(size.Y * 16 - 2));
                        w_DrawLineNo((UInt16)(size.X * 16 - 2), 1, 1, (UInt16)(size.Y * 16 - 2));
                    }
                    // The table is swapped only while slot 15 has TimerCnt 1 and anonymous_4 0.
                    s_PaletteAnimation h = LevelProc.V_LEVEL_DATA.Heap.stru_628A0[15];
                    if (h.TimerCnt == 1 && h.anonymous_4 == 0) {
                        h.field_7 = (V_PREV_BUILDING_ERR == 0) ? V_FRAME_PALETTE_GREY: V_FRAME_PALETTE_RED;
                    }
                    // x & 0xf0 clears the low four bits, which snaps to the tile grid because x is
                    // below 240. Example: mouse X 110 gives x 38, then 38 & 0xf0 = 32, so PosX is
                    // 104, over map column scroll X + 2.
                    VideoProc.V_VIDEOLAYERS[20].PosX = (short)((x & 0xf0) + 72);
                    VideoProc.V_VIDEOLAYERS[20].PosY = (short)((y & 0xf0) + 12);
                    VideoProc.V_VIDEOLAYERS[20].Active_old = 1;
                }
            }
        }

        /// <summary>
        /// Handles a map click while a building location is being selected.
        /// </summary>
        /// <param name="args">The event.</param>
        private static void w_BuildingModeMapClick(s_SysEvent args) {
            // Clicks right of or below the shown range are ignored. The tile is handed to
            // NetProc.w_NetSendCommand6 rather than placed here.
            int x = args.MouseX - 72;
            if (x >= 240) {
                return;
            }
            int y = args.MouseY - 12;
            if (y >= 176) {
                return;
            }
            x = x / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            y = y / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            NetProc.w_NetSendCommand6((UInt16)x, (UInt16)y);
            InputHandler.w_RestoreGameMouse(MouseTypes.Arrow);
        }

        /// <summary>
        /// Nets the act_ build structure.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        internal static void w_NetAct_BuildStructure(int x, int y) {
            // A placement that arrives after the mode was left, such as a second click sent before
            // the first came back, places nothing.
            if (!w_IsBuildingMode()) {
                return;
            }
            // The type stored on entry for the current player.
            byte building_type = V_BUILDING_TYPE[NetProc.V_CURRENT_PLAYER];
            int editError = w_CheckBuildError(x, y, building_type);
            // A failed check keeps the mode active, so another tile can be picked.
            if (editError != 0) {
                if (NetProc.V_CURRENT_PLAYER == 0) {
                    MapFrameProc.w_PrepareMessage(V_BUILD_ERROR_MSG[editError], 36);
                }
                return;
            }
            // Leaving makes the false w_PayForBuilding call before the true call that follows a
            // successful placement. A missing builder then returns with the mode already left and
            // nothing placed.
            w_BuilidngModeLeave();
            s_Object selectedUnit = Selection.w_GetFirstSelectedObject();
            if (selectedUnit == null) {
                return;
            }
            // For builder types 2 and 3, its tile is reset before the placement and set again
            // afterwards. This is the same bracket w_CheckBuildError uses, so placement sees the
            // map as it was checked.
            if (selectedUnit.Type == 2 || selectedUnit.Type == 3) {
                LevelProc.V_LOGIC_MAP_PTR.ResetActive(selectedUnit.MapX, selectedUnit.MapY);
            }
            bool place_result = false;
            // Types up to 50 are structures, 52 roads and 53 walls. Any other type leaves
            // place_result false and returns before the true call.
            if (building_type <= 50) {
                place_result = w_PlaceBuilding(selectedUnit, x, y);
            }
            else if (building_type == 52) {
                place_result = BuildingProc.w_BuildRoad(x, y);
            }
            else if (building_type == 53) {
                place_result = BuildingProc.w_BuildWall(selectedUnit, x, y);
            }
            if (selectedUnit.Type == 2 || selectedUnit.Type == 3) {
                LevelProc.V_LOGIC_MAP_PTR.SetActive(selectedUnit.MapX, selectedUnit.MapY);
            }
            if (!place_result) {
                return;
            }
            BuildingProc.w_PayForBuilding(NetProc.V_CURRENT_PLAYER, true, building_type);
            // After a road, another true call tests whether a further road can be paid for. On
            // success it is undone with false, and w_EnterBuildingMode(52) re-enters road mode
            // with its own true call, so roads can be laid one after another.
            if (building_type != 52) {
                return;
            }
            if (String.IsNullOrEmpty(BuildingProc.w_PayForBuilding(NetProc.V_CURRENT_PLAYER, true, building_type))) {
                BuildingProc.w_PayForBuilding(NetProc.V_CURRENT_PLAYER, false, building_type);
                w_EnterBuildingMode(52);
            }
        }

        /// <summary>
        /// Checks the build error.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private static int w_CheckBuildError(int x, int y, byte type) {
            // Called by both w_ShowBuildingFrame and w_NetAct_BuildStructure. Unlike
            // w_NetAct_BuildStructure, every type other than 52 and 53 goes to the structure
            // check.
            int result = 0;
            s_Object selectedUnit = Selection.w_GetFirstSelectedObject();
            if (selectedUnit != null) {
                // For a selected object of type 2 or 3, its own tile is reset on the logic map
                // during the check and set again afterwards.
                if (selectedUnit.Type == 2 || selectedUnit.Type == 3) {
                    LevelProc.V_LOGIC_MAP_PTR.ResetActive(selectedUnit.MapX, selectedUnit.MapY);
                }
            }
            if (type == 52) {
                result = w_CheckRoadBuilding(x, y);
            }
            else if (type == 53) {
                result = w_CheckWallBuilding(x, y);
            }
            else {
                result = w_CheckStructureBuilding(x, y, type);
            }
            if (selectedUnit != null) {
                if (selectedUnit.Type == 2 || selectedUnit.Type == 3) {
                    LevelProc.V_LOGIC_MAP_PTR.SetActive(selectedUnit.MapX, selectedUnit.MapY);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the road building.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        private static int w_CheckRoadBuilding(int x, int y) {
            // The map is 64 tiles wide with a 16-bit visibility word per tile; tile (3,2) is read
            // at byte (2 × 64 + 3) × 2 = 262. Any bit of this player's pattern set gives code 5,
            // unless the SallyShears cheat is on.
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_SallyShears) == 0
                     && (LevelProc.V_MAP_VISIBILITY.ReadUInt16((y * 64 + x) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[NetProc.V_CURRENT_PLAYER]) != 0) {
                return 5;
            }
            // A tile already holding cobbled road gives 2. Otherwise one of the four neighbours,
            // checked only inside 0..63, must carry this player's road terrain bits.
            if (LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y, LogicTypes.CobbledRoad)) {
                return 2;
            }
            LogicTypes roadTerrain = RoadEntity.word_51DCA[NetProc.V_CURRENT_PLAYER];
            if (x > 0 && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x - 1, y, roadTerrain)) {
                return 0;
            }
            if (y > 0 && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y - 1, roadTerrain)) {
                return 0;
            }
            if (x < 63 && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x + 1, y, roadTerrain)) {
                return 0;
            }
            if (y < 63 && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y + 1, roadTerrain)) {
                return 0;
            }
            return 3;
        }

        /// <summary>
        /// Checks the wall building.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        private static int w_CheckWallBuilding(int x, int y) {
            // Uses the same visibility test as roads. A wall only needs the tile not to hold a
            // wall already, with no adjacency rule.
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_SallyShears) == 0
                     && (LevelProc.V_MAP_VISIBILITY.ReadUInt16((y * 64 + x) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[NetProc.V_CURRENT_PLAYER]) != 0) {
                return 5;
            }
            if (LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(x, y, LogicTypes.Wall)) {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Places the building.
        /// </summary>
        /// <param name="builderUnit">The builder unit.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        internal static bool w_PlaceBuilding(s_Object builderUnit, int x, int y) {
            // The unit is created at pixel coordinates, 16 per tile, with the type still kept in
            // V_BUILDING_TYPE after leaving the mode.
            s_Object placedUnit = ObjectsContainer.w_CreateUnit(x * 16, y * 16, V_BUILDING_TYPE[NetProc.V_CURRENT_PLAYER], NetProc.V_CURRENT_PLAYER);
            if (placedUnit == null) {
                if (NetProc.V_CURRENT_PLAYER == 0) {
                    MapFrameProc.w_PrepareMessage("Unable to create unit.", 36);
                }
                return false;
            }
            if (NetProc.V_CURRENT_PLAYER == 0) {
                GameProc.w_MakeConfirmationSound(null);
            }
            // The builder is given a repair action on the new object; true is returned once that
            // plan is issued.
            ActionProc.w_PerformActionPlan(builderUnit, 0, placedUnit, 0, e_Action.e_Action_Repair);
            return true;
        }

        /// <summary>
        /// Checks the structure building.
        /// </summary>
        /// <param name="aX">A x.</param>
        /// <param name="aY">A y.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private static int w_CheckStructureBuilding(int aX, int aY, byte type) {
            // The whole footprint must fit the 64 by 64 map: a 2 by 2 building at (63,10) gives 63
            // + 2 > 64 and returns 1.
            Point size = ObjectStats.V_SIZE[type].Clone();
            if (aX < 0 || aY < 0 || aX + size.X > 64 || aY + size.Y > 64) {
                return 1;
            }
            LogicTypes totalField = LogicTypes.Nothing;
            LogicTypes footprintField = LogicTypes.Nothing;
            // The scan covers the footprint plus two tiles on each side. Loop indices 2..size+1
            // are the footprint, and 1..size+2 add a one-tile ring. Example: a 2 by 2 building at
            // (10,10) scans tiles 8..13, tests walls and visibility on 10..11, and looks for road
            // terrain on 9..12.
            aY = aY - 2;
            aX = aX - 2;
            for (int y = 0; y < size.Y + 4; y++) {
                for (int x = 0; x < size.X + 4; x++) {
                    int x_fly = aX + x;
                    int y_fly = aY + y;
                    // Tiles off the map are skipped, so near an edge the rings are cut short.
                    if (x_fly >= 0 && y_fly >= 0 && x_fly < 64 && y_fly < 64) {
                        LogicTypes fieldType = LevelProc.V_LOGIC_MAP_PTR[x_fly, y_fly];
                        // footprintField collects the footprint plus a one-tile ring, for the road
                        // rule below.
                        if (x >= 1 && x < size.X + 3 && y >= 1 && y < size.Y + 3) {
                            footprintField |= fieldType;
                        }
                        totalField |= fieldType;
                        // Wall and visibility errors return on the first footprint tile that has
                        // them, before the building and road rules are tested.
                        if (x >= 2 && x < size.X + 2 && y >= 2 && y < size.Y + 2) {
                            if ((fieldType & LogicTypes.Wall) != 0) {
                                return 2;
                            }
                            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_SallyShears) == 0
                                  && (LevelProc.V_MAP_VISIBILITY.ReadUInt16((y_fly * 64 + x_fly) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[NetProc.V_CURRENT_PLAYER]) != 0) {
                                return 5;
                            }
                        }
                    }
                }
            }
            // Needs one of this player's object bits anywhere within two tiles, else 4. Then it
            // needs road terrain within one tile, else 3.
            if ((LevelProc.V_LOGIC_MAP_PTR.V_PLAYER_OBJECT_BITS[NetProc.V_CURRENT_PLAYER] & totalField) == 0) {
                return 4;
            }
            if ((RoadEntity.word_51DCA[NetProc.V_CURRENT_PLAYER] & footprintField) == 0) {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// Draws a line into the current image.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        private static void w_DrawLineNo(Int32 x1, Int32 y1, UInt16 x2, UInt16 y2) {
            // Writes straight into ParamsContainer.V_IMAGE_PTR's body at offset y × SizeX + x, so
            // the caller must set V_IMAGE_PTR and GraphProc.V_DRAW_COLOR first, as
            // w_ShowBuildingFrame does.
            UInt16 deltaX;
            if (x1 > x2) {
                deltaX = (UInt16)(x1 - x2);
            }
            else {
                deltaX = (UInt16)(x2 - x1);
            }
            Int32 deltaY;
            if (y1 > y2) {
                deltaY = (y1 - y2);
            }
            else {
                deltaY = (y2 - y1);
            }
            // A line with no horizontal extent goes to GraphProc.w_DrawLineVert, starting at the
            // smaller y.
            if (deltaX == 0) {
                if (y1 >= y2) {
                    y1 = y2;
                }
                GraphProc.w_DrawLineVert(x1, y1, (ushort)deltaY);
            }
            else if (deltaY != 0) {
                // Steps one pixel along the longer axis. It moves the other axis by b, +1 or −1
                // following the x direction, whenever the accumulator fX exceeds that axis's
                // delta.
                Int32 addrX;
                WarStream addr = ParamsContainer.V_IMAGE_PTR.BodyPtr;
                sbyte b = -1;
                if (x1 <= x2) {
                    b = 1;
                }
                Int32 fX = 0;
                if (deltaX > deltaY) {
                    while (x1 <= x2) {
                        if (fX > deltaX) {
                            fX -= deltaX;
                            y1 += b;
                        }
                        addrX = y1 * ParamsContainer.V_IMAGE_PTR.SizeX + x1;
                        addr.WriteByte(addrX, GraphProc.V_DRAW_COLOR);
                        fX += deltaX;
                        x1++;
                    }
                }
                else {
                    while (y1 <= y2) {
                        if (fX > deltaY) {
                            fX -= deltaY;
                            x1 += b;
                        }
                        addrX = y1 * ParamsContainer.V_IMAGE_PTR.SizeX + x1;
                        addr.WriteByte(addrX, GraphProc.V_DRAW_COLOR);
                        fX += deltaX;
                        y1++;
                    }
                }
            }
        }
    }
}
