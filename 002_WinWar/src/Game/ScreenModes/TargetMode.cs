/*
 * Tracks, for each of four players, whether the next map or minimap click picks a target for the
 * selection. w_EnterTargetMode and w_LeaveTargetMode flip the current player's flag only on a
 * change. For local player 0 outside replay selection, they also install or restore the message,
 * click handlers, cursor, scrolling and action menu. Both click handlers turn the click into map
 * coordinates and pass them to w_SetTarget, which sends them through NetProc.w_NetSendCommand9.
 */
namespace WinWar.Game.ScreenModes {
    using WinWar.Core;
    using WinWar.Core.Core;
    using WinWar.Core.Core.Events;
    using WinWar.Game.ActionMenus;
    using WinWar.Network;
    using WinWar.New;
    using WinWar.WIP.Game;

    public class TargetMode {
        /// <summary>
        /// Indexed by NetProc.V_CURRENT_PLAYER.
        /// </summary>
        private static bool[] V_IS_TARGET_MODE = new bool[4];

        public static bool w_IsTargetMode() {
            return V_IS_TARGET_MODE[NetProc.V_CURRENT_PLAYER];
        }

        internal static void w_EnterTargetMode() {
            // The guard keeps repeated entry from calling Selection.sub_20CC0 again. Leaving is
            // guarded the same way, so the two calls pair up.
            if (V_IS_TARGET_MODE[NetProc.V_CURRENT_PLAYER] == false) {
                V_IS_TARGET_MODE[NetProc.V_CURRENT_PLAYER] = true;
                if (NetProc.V_CURRENT_PLAYER == 0 && !Replay.IsSelectionMode()) {
                    MapFrameProc.w_PrepareMessage("Select target", 0);
                    MinimapProc.V_MINIMAP_CLICK_PROC_TMP = w_TargetModeMinimapClick;
                    MapControl.V_LEFT_CLICK_PROC_TMP = w_TargetModeMapClick;
                    MapControl.V_RIGHT_CLICK_PROC_TMP = NetProc.w_NetSendCommand8;
                    Selection.V_ACTION_MOUSE_CURSOR = MouseTypes.TargetYellow;
                    ScrollProc.w_SetTargetScroll(true);
                    ActionMenuProc.w_SetMenuForSelection(57);
                }
                Selection.sub_20CC0();
            }
        }

        /// <summary>
        /// Clears every player's flag without restoring the click handlers or running the leave
        /// steps.
        /// </summary>
        internal static void w_ResetTargetMode() {
            for (int i = 0; i < V_IS_TARGET_MODE.Length; i++) {
                V_IS_TARGET_MODE[i] = false;
            }
        }

        internal static void w_LeaveTargetMode() {
            if (V_IS_TARGET_MODE[NetProc.V_CURRENT_PLAYER]) {
                V_IS_TARGET_MODE[NetProc.V_CURRENT_PLAYER] = false;
                if (NetProc.V_CURRENT_PLAYER == 0 && !Replay.IsSelectionMode()) {
                    MapFrameProc.w_PrepareMessage(null, 0);
                    MinimapProc.V_MINIMAP_CLICK_PROC_TMP = MinimapProc.sub_1EFA4;
                    MapControl.V_LEFT_CLICK_PROC_TMP = InputHandler.sub_1B448;
                    MapControl.V_RIGHT_CLICK_PROC_TMP = MapControl.w_CenterMapRightClick;
                    Selection.V_ACTION_MOUSE_CURSOR = MouseTypes.Arrow;
                    ScrollProc.w_SetTargetScroll(false);
                    ActionMenuProc.w_Cancel(0);
                }
                Selection.sub_20C6C();
            }
        }

        internal static void w_SetTarget(int x, int y, s_Object activeObject) {
            // NetProc.w_NetSendCommand9 takes x, the object and y in that order.
            NetProc.w_NetSendCommand9(x, activeObject, y);
            if (NetProc.V_CURRENT_PLAYER == 0) {
                GameProc.w_MakeConfirmationSound(Selection.w_GetFirstSelectedObject());
            }
        }

        public static void w_TargetModeMinimapClick(s_SysEvent evt) {
            // Minimap targets carry no object; MinimapProc.w_AdjustPositionToMinimap turns the
            // click position into map coordinates.
            MinimapProc.w_SetMinimapMode(0);
            int x = evt.MouseX;
            int y = evt.MouseY;
            MinimapProc.w_AdjustPositionToMinimap(ref x, ref y);
            InputHandler.w_RestoreGameMouse(MouseTypes.Arrow);
            w_SetTarget(x, y, null);
        }

        public static void w_TargetModeMapClick(s_SysEvent sysEvent) {
            // Same tile conversion as the building frame: shift by 72 and 12, divide by 16, add
            // the scroll. The object under the cursor is sent too, and neither handler leaves
            // target mode itself.
            int x = (sysEvent.MouseX - 72) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            int y = (sysEvent.MouseY - 12) / 16 + LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            InputHandler.w_RestoreGameMouse(MouseTypes.Arrow);
            w_SetTarget(x, y, ScrollProc.V_OBJ_UNDER_CURSOR);
        }
    }
}
