/*
 * Draws the left-side panel for the current selection and handles its input. The panel shows a
 * portrait, name and health, mana or build-progress bars, and up to six action buttons plus a
 * game-menu button, all drawn into an off-screen image on video layer 19. Selecting goes through
 * static fields: w_SelectObject3 stages an object in V_LEFTBAR_PREV_OBJ, and the next
 * w_ShowLeftBar commits it to V_LEFTBAR_CUR_OBJECT and redraws. Mouse moves run a hover test that
 * sets V_ACTIVE_BTN and its rectangle. A left click then installs listeners that track the press
 * and fire the button's OnClick on release. Hotkeys take a separate path through sub_29354.
 */
namespace WinWar.Game {
  using WIP.Game;
  using Core;
  using Core.VideoSystem;
  using System;
  using ActionMenus;
  using Network;
  using Core.Core.Events;
  using Core.WIP.Core.InputHandlers;

  public class LeftBarProc : BaseInput {

    /// <summary>
    /// Screen rectangles of the six action-button slots in a 2×3 grid, indexed by
    /// s_ActionMenuItem.ButtonIndex. They are in screen coordinates, so drawing code subtracts 72
    /// (the top of V_LEFT_MENU_IMG_RECT) to get image-relative rows.
    /// </summary>
    private static s_ImageRectangle[] stru_514E4 = new s_ImageRectangle[6]{
    new s_ImageRectangle(2, 116, 33, 138, 32, 23),
    new s_ImageRectangle(36,116, 67, 138, 32, 23),
    new s_ImageRectangle( 2,139, 33, 161, 32, 23),
    new s_ImageRectangle(36,139, 67, 161, 32, 23),
    new s_ImageRectangle( 2,162, 33, 184, 32, 23),
    new s_ImageRectangle(36,162, 67, 184, 32, 23)};
    /// <summary>
    /// Source rectangle of the game-menu button image, passed to w_ImageOverImage when drawing that
    /// button.
    /// </summary>
    private static s_ImageRectangle V_GAME_MENU_BTN_RECT = new s_ImageRectangle(0, 0, 64, 10, 65, 11);
    private static WarImage V_MENU_BTN_IMG = new WarImage();
    private static WarImage V_MENU_BTN_PRESSED_IMG = new WarImage();
    private static WarImage V_BUTTON_FRAME_IMG = new WarImage();
    private static WarImage V_BUTTON_PRESSED_FRAME_IMG = new WarImage();
    private static WarImage V_GOLD_BTN_IMG = new WarImage();
    private static WarImage V_LUMBER_BTN_IMG = new WarImage();
    private static WarImage V_LEFT_BORDER_IMG = new WarImage();
    private static WarImage V_COMPLETE_PERCENT_IMG = new WarImage();
    private static WarImage V_LEFT_MENU_IMG = new WarImage();
    /// <summary>
    /// Screen area covered by the panel image: columns 0–71 and rows 72–199, which is 72×128.
    /// </summary>
    private static s_ImageRectangle V_LEFT_MENU_IMG_RECT = new s_ImageRectangle( 0,   72,   71,  199,   72,  128);
    /// <summary>
    /// Forces one redraw in w_ShowLeftBar even when the object and selection count are unchanged.
    /// That method clears it after use.
    /// </summary>
    internal static bool V_REFRESH_LEFTBAR;
    /// <summary>
    /// Indexed by object Type. Entries 0–31 are units and 32 onward are structures, which is why
    /// checks like Type &lt;= 31 separate the two. Several types share an icon or name.
    /// </summary>
    public static s_UnitIcon[] V_ICON_IDEXES = new s_UnitIcon[]{
    new s_UnitIcon(0, 0, Strings.aFootman), new s_UnitIcon(1, 0, Strings.aGrunt_0), new s_UnitIcon(4, 0, Strings.aPeasant_0), new s_UnitIcon(5, 0, Strings.aPeon_0),
    new s_UnitIcon(6, 0, Strings.aCatapult), new s_UnitIcon(7, 0, Strings.aCatapult), new s_UnitIcon(8, 0, Strings.aKnight_0), new s_UnitIcon(9, 0, Strings.aRaider_0),
    new s_UnitIcon(10, 0, Strings.aArcher), new s_UnitIcon(11, 0, Strings.aSpearman), new s_UnitIcon(2, 1, Strings.aConjurer), new s_UnitIcon(3, 1, Strings.aWarlock),
    new s_UnitIcon( 12, 1, Strings.aCleric), new s_UnitIcon(13, 1, Strings.aNecrolyte), new s_UnitIcon(54, 0, Strings.aMedivh), new s_UnitIcon(53, 0, Strings.aLothar),
    new s_UnitIcon(10, 0, Strings.aWounded), new s_UnitIcon(56, 0, Strings.aGriselda), new s_UnitIcon(55, 0, Strings.aGarona), new s_UnitIcon(44, 0, Strings.aOgre),
    new s_UnitIcon(44, 0, Strings.aDragon), new s_UnitIcon(45, 1, Strings.aSpider), new s_UnitIcon(46, 0, Strings.aSlime), new s_UnitIcon(47, 0, Strings.aElemental),
    new s_UnitIcon(48, 1, Strings.aScorpion), new s_UnitIcon(58, 0, Strings.aBrigand), new s_UnitIcon(49, 1, Strings.aSkeleton), new s_UnitIcon(50, 0, Strings.aSkeleton),
    new s_UnitIcon(51, 1, Strings.aDaemon), new s_UnitIcon(44, 0, Strings.aDragon), new s_UnitIcon(44, 0, Strings.aDragon), new s_UnitIcon(52, 1, Strings.aElemental),
    new s_UnitIcon(14, 0, Strings.aFarm), new s_UnitIcon(15, 0, Strings.aFarm), new s_UnitIcon(16, 0, Strings.aBarracks), new s_UnitIcon(17, 0, Strings.aBarracks),
    new s_UnitIcon(28, 0, Strings.aChurch), new s_UnitIcon(29, 0, Strings.aTemple), new s_UnitIcon(18, 0, Strings.aTower), new s_UnitIcon(19, 0, Strings.aTower),
    new s_UnitIcon(20, 0, Strings.aTownHall), new s_UnitIcon(21, 0, Strings.aTownHall), new s_UnitIcon(22, 0, Strings.aMill), new s_UnitIcon(23, 0, Strings.aMill),
    new s_UnitIcon(24, 0, Strings.aStables), new s_UnitIcon(25, 0, Strings.aKennel), new s_UnitIcon(26, 0, Strings.aBlacksmith), new s_UnitIcon(27, 0, Strings.aBlacksmith),
    new s_UnitIcon(31, 0, Strings.aStormwind), new s_UnitIcon(32, 0, Strings.aBlackRock), new s_UnitIcon(30, 0, Strings.aGoldMine), new s_UnitIcon(26, 0, Strings.aBlacksmith)};
    private static ActionMenuProc _actionMenuContainer = new ActionMenuProc();
    /// <summary>
    /// Indexed by TrainingId and appended to "training a". The leading "n" in "n archer" yields
    /// "training an archer".
    /// </summary>
    private static string[] V_TRAINING_MSG = new string[14]{" footman", " grunt", " peasant", " peon", " catapult crew", " catapult crew", " knight", " raider",
      "n archer", " spearman", " conjurer", "  warlock", " cleric", " necrolyte" };
    /// <summary>
    /// Status text for a structure whose current action is an upgrade, indexed by its TrainingId.
    /// </summary>
    private static string[] V_UPGRADE_MSG = new string[10]{"researching weaponry", "researching weaponry", "breeding better stock", "researching new spell",
      "researching new spell", "researching new spell", "researching new spell", "researching new spell", "researching new spell", "researching armor"};
    /// <summary>
    /// Pairs of (minimum health percent, bar color) scanned by w_DrawHealthBar. The colors 223, 221
    /// and 222 match Green, Yellow and Red in e_Colors.
    /// </summary>
    private static byte[] V_SYSTEM_COLORS = new byte[8]{75, 223, 50, 221, 0, 222, 0, 0};
    internal static int word_5A2D6;
    internal static int V_SELECTED_MENU;
    private static int V_SELECTED_CNT_PREV;
    /// <summary>
    /// The object the panel is currently drawn for. It only changes inside w_ShowLeftBar, which
    /// copies it from V_LEFTBAR_PREV_OBJ.
    /// </summary>
    public static s_Object V_LEFTBAR_CUR_OBJECT;
    private static bool V_IS_MENU_BTN_PRESSED;
    /// <summary>
    /// Screen rectangle of the game-menu button. Its top of 188 minus 72 gives the 116 row used
    /// when drawing it into the panel image.
    /// </summary>
    private static s_ImageRectangle V_MENU_BTN_RECT = new s_ImageRectangle(3, 188, 67, 198,  65,  10);
    private static ActionMenus.s_ActionMenuItem V_ACTIVE_BTN;
    /// <summary>
    /// The object most recently passed to w_SelectObject3, waiting to be committed by
    /// w_ShowLeftBar.
    /// </summary>
    private static s_Object V_LEFTBAR_PREV_OBJ;
    internal static string V_LEFT_BAR_MSG;
    private static WarStream V_ICON_SPRITES_PTR;
    private static WarStream V_ICON_SPRITES_PTR2;
    private static int word_5A2D2;
    private static int word_5A2DA;
    private static byte byte_5A2E2;
    private static s_ImageRectangle V_ACTIVE_BTN_RECT_PTR;
    internal static int word_5A420;
    internal static int word_5A422;
    internal static int word_5A424;

    /// <summary>
    /// Resets panel state and loads every sprite sheet and image the panel draws. It then registers
    /// the panel image as a screen image on layer 19 and paints the border once, so the first
    /// w_ShowLeftBar has a background.
    /// </summary>
    internal void w_LeftBarProc_Init() {
      word_5A2D2 = 0;
      V_SELECTED_MENU = -1;
      word_5A2D6 = 0;
      V_LEFTBAR_CUR_OBJECT = null;
      V_LEFTBAR_PREV_OBJ = null;
      ResourceProc.w_ReadResourceHeader(363, 0);
      V_ICON_SPRITES_PTR = ResourceProc.w_ExtractResource(null, 0);
      // The icon-background sheet and, below, the border image are picked by offsetting a resource
      // number with the player's race.
      ResourceProc.w_ReadResourceHeader(362 - LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 0);
      V_ICON_SPRITES_PTR2 = ResourceProc.w_ExtractResource(null, 0);
      ResourceProc.w_ReadResourceHeader(364, 0);
      ResourceProc.w_ExtractImage(ref V_MENU_BTN_IMG, null);
      ResourceProc.w_ReadResourceHeader(365, 0);
      ResourceProc.w_ExtractImage(ref V_MENU_BTN_PRESSED_IMG, null);
      ResourceProc.w_ReadResourceHeader(366, 0);
      ResourceProc.w_ExtractImage(ref V_BUTTON_FRAME_IMG, null);
      ResourceProc.w_ReadResourceHeader(367, 0);
      ResourceProc.w_ExtractImage(ref V_BUTTON_PRESSED_FRAME_IMG, null);
      ResourceProc.w_ReadResourceHeader(410, 0);
      ResourceProc.w_ExtractImage(ref V_GOLD_BTN_IMG, null);
      ResourceProc.w_ReadResourceHeader(411, 0);
      ResourceProc.w_ExtractImage(ref V_LUMBER_BTN_IMG, null);
      ResourceProc.w_ReadResourceHeader(228 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 0);
      ResourceProc.w_ExtractImage(ref V_LEFT_BORDER_IMG, null);
      ResourceProc.w_ReadResourceHeader(412, 0);
      ResourceProc.w_ExtractImage(ref V_COMPLETE_PERCENT_IMG, null);
      VideoProc.w_RegisterScreenImage(ref V_LEFT_MENU_IMG, 19, -1, V_LEFT_MENU_IMG_RECT, new ProcessImageDelegate(VideoProc.w_ImageOverImage));
      // Drawing calls that follow target the image stored here, so every drawing block in this
      // class sets it to V_LEFT_MENU_IMG first.
      ParamsContainer.V_IMAGE_PTR = V_LEFT_MENU_IMG;
      VideoProc.w_DrawImageOverImage(0, V_LEFT_BORDER_IMG, 0);
      VideoProc.V_VIDEOLAYERS[19].w_ExtendDrawAreaIfNeeded();
    }

    /// <summary>
    /// Publishes the panel's hover message and click handlers to the input context. The message
    /// copied here is whatever the previous hover test left, because sub_28E88 runs after the copy.
    /// </summary>
    public override void MouseMove(Core.WIP.Core.InputHandlers.InputContext context) {
      // The left-bar message and mode are only pushed when MapFrameProc.word_5951C is zero.
      if (MapFrameProc.word_5951C == 0) {
        context.MessageText = V_LEFT_BAR_MSG;
        context.MessageMode = word_5A420;
      }
      context.V_LEFT_CLICK_PROC_PTR = w_LeftBar_LeftClick;
      context.V_RIGHT_CLICK_PROC_PTR = w_LeftBar_RightClick;
      sub_28E88(MouseProc.V_MOUSE_SCREEN_X, MouseProc.V_MOUSE_SCREEN_Y);
      ScrollProc.w_GetScrollMouseType(false);
      context.MouseType = MouseTypes.Arrow;
    }

    protected override s_ImageRectangle GetBorders() {
      return Core.Core.GraphicStats.V_LEFT_BAR_RECT;
    }

    /// <summary>
    /// Redraws the panel only when something changed: a newly staged object, the menu's ProcessProc
    /// returning true, a different selected-unit count, or V_REFRESH_LEFTBAR. Nothing happens while
    /// word_5A2D6 is non-zero.
    /// </summary>
    internal void w_ShowLeftBar() {
      int prevSelectedMenu = V_SELECTED_MENU;
      if (word_5A2D6 == 0) {
        if (V_LEFTBAR_CUR_OBJECT == V_LEFTBAR_PREV_OBJ) {
          if (V_LEFTBAR_CUR_OBJECT == null) {
            return;
          }
          // A true result from the menu's ProcessProc forces a redraw. Otherwise the panel is
          // skipped if the selection count and refresh flag are unchanged.
          if (!_actionMenuContainer.V_ACTION_MENUS[V_LEFTBAR_CUR_OBJECT.MenuItem].ProcessProc()) {
            if (V_SELECTED_CNT_PREV == WIP.Game.Selection.V_SELECTED_CNT[0] && !V_REFRESH_LEFTBAR) {
              return;
            }
            V_REFRESH_LEFTBAR = false;
          }
        }
        // The caller's draw area is copied field by field so it can be restored exactly after this
        // redraw.
        s_ImageRectangle savedDrawArea = new s_ImageRectangle();
        savedDrawArea.Left = VideoProc.V_DRAW_AREA.Left;
        savedDrawArea.Top = VideoProc.V_DRAW_AREA.Top;
        savedDrawArea.Right = VideoProc.V_DRAW_AREA.Right;
        savedDrawArea.Bottom = VideoProc.V_DRAW_AREA.Bottom;
        savedDrawArea.Width = VideoProc.V_DRAW_AREA.Width;
        savedDrawArea.Height = VideoProc.V_DRAW_AREA.Height;
        // An inverted empty box: minimums at 32767 and maximums at -32767. Drawing in this redraw
        // starts from no area rather than the caller's.
        VideoProc.V_DRAW_AREA.Left = 32767;
        VideoProc.V_DRAW_AREA.Top = 32767;
        VideoProc.V_DRAW_AREA.Right = -32767;
        VideoProc.V_DRAW_AREA.Bottom = -32767;
        VideoProc.V_DRAW_AREA.Width = 0;
        VideoProc.V_DRAW_AREA.Height = 0;
        ParamsContainer.V_IMAGE_PTR = V_LEFT_MENU_IMG;
        VideoProc.w_DrawImageOverImage(0, V_LEFT_BORDER_IMG, 0);
        VideoProc.sub_33A30(0, 72,   71,  199);
        V_SELECTED_CNT_PREV = WIP.Game.Selection.V_SELECTED_CNT[0];
        // Commits the staged object. V_SELECTED_MENU follows it, and -1 means no menu.
        V_LEFTBAR_CUR_OBJECT = V_LEFTBAR_PREV_OBJ;
        if (V_LEFTBAR_CUR_OBJECT != null) {
          V_SELECTED_MENU = V_LEFTBAR_CUR_OBJECT.MenuItem;
          // Snapshots the health and mana of the selection once the new object is committed.
          sub_287F0();
        } else {
          V_SELECTED_MENU = -1;
        }
        if (word_5A2DA != 0) {
          // A press in progress is abandoned if the menu changed or the pressed action button is
          // no longer visible. The game-menu button is exempt from the visibility check.
          if (prevSelectedMenu != V_SELECTED_MENU || V_ACTIVE_BTN != _actionMenuContainer.M_MENU_BTN[0] && !w_CheckObjButtonVisibility(V_ACTIVE_BTN)) {
            word_5A2DA = 0;
            Core.Core.InputHandler.sub_1A328(null);
          }
        }
        w_PrepareObjectMsg();
        w_DrawObjBar();
        VideoProc.w_ProcessScreenImages();
        VideoProc.V_DRAW_AREA.Left = savedDrawArea.Left;
        VideoProc.V_DRAW_AREA.Top = savedDrawArea.Top;
        VideoProc.V_DRAW_AREA.Right = savedDrawArea.Right;
        VideoProc.V_DRAW_AREA.Bottom = savedDrawArea.Bottom;
        VideoProc.V_DRAW_AREA.Width = savedDrawArea.Width;
        VideoProc.V_DRAW_AREA.Height = savedDrawArea.Height;
      }
    }

    /// <summary>
    /// Clears word_5A2D6, which sub_2941C reads and which blocks w_ShowLeftBar, hotkeys and left
    /// clicks while non-zero.
    /// </summary>
    internal static void sub_29410() {
      word_5A2D6 = 0;
    }

    /// <summary>
    /// Copies each selected object's Health and Mana into ActionMenuProc.word_5A2B8 and word_5A260
    /// in selection-iterator order, starting at index 0.
    /// </summary>
    private static void sub_287F0() {
      s_Object obj = Selection.w_GetFirstSelectedObject();
      int i = 0;
      while (obj != null) {
        ActionMenuProc.word_5A2B8[i] = obj.Health;
        ActionMenuProc.word_5A260[i] = obj.Mana;
        obj = Selection.w_GetNextSelectedObject();
        i++;
      }
    }

    /// <summary>
    /// Draws the portrait area. resNumber picks the background sprite from V_ICON_SPRITES_PTR2 and,
    /// with it, the layout. Values of 3 and above mean a group view of selection count plus one.
    /// Values below 3 mean a single-object view: 0 for another player's object, 2 for an unfinished
    /// or busy structure, otherwise the table's ResourcesId.
    /// </summary>
    private void w_DrawObjBar() {
      if (V_LEFTBAR_CUR_OBJECT == null) {
        return;
      }
      if (V_ICON_IDEXES[V_LEFTBAR_CUR_OBJECT.Type].IconIndex == -1) {
        return;
      }
      int resNumber = V_ICON_IDEXES[V_LEFTBAR_CUR_OBJECT.Type].ResourcesId;
      // Example: three selected units give resNumber 4. That draws icons at (4,1), (38,1) and
      // (4,23) with health bars at rows 17, 17 and 39, over a frame sprite 4+3=7 drawn at (3,16).
      if (WIP.Game.Selection.V_SELECTED_CNT[0] > 1 && !New.Replay.IsSelectionMode()) {
        resNumber = WIP.Game.Selection.V_SELECTED_CNT[0] + 1;
      } else if (V_LEFTBAR_CUR_OBJECT.PlayerId != 0 && !New.Replay.IsSelectionMode()) {
        resNumber = 0;
      } else if (V_LEFTBAR_CUR_OBJECT.Type >= ObjectTypes.Mud) {
        if ((V_LEFTBAR_CUR_OBJECT.Flags & ObjectFlags.AlreadyProduced) == 0 || (V_LEFTBAR_CUR_OBJECT.BuildingFlags & BuildingFlags.Building) != 0) {
          resNumber = 2;
        }
      }
      WarImage img = new WarImage();
      // The group view walks the selection iterator in the same order across several blocks: two
      // icons, then the third and fourth icons. It then restarts with w_GetFirstSelectedObject for
      // the health bars. Reordering these blocks would pair icons and health bars with the wrong
      // objects.
      if (resNumber >= 3) {
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR2, img, resNumber);
        VideoProc.w_DrawImageOverImage(2, img, 0);
        s_Object selectedAtom = WIP.Game.Selection.w_GetFirstSelectedObject();
        int iconIndex = V_ICON_IDEXES[selectedAtom.Type].IconIndex;
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, img, iconIndex);
        VideoProc.w_DrawImageOverImage(4, img, 1);
        selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        iconIndex = V_ICON_IDEXES[selectedAtom.Type].IconIndex;
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, img, iconIndex);
        VideoProc.w_DrawImageOverImage(38, img, 1);
      } else {
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR2, img, resNumber);
        VideoProc.w_DrawImageOverImage(2, img, 0);
      }
      if (resNumber >= 4) {
        s_Object selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        int iconIndex = V_ICON_IDEXES[selectedAtom.Type].IconIndex;
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, img, iconIndex);
        VideoProc.w_DrawImageOverImage(4, img, 23);
      }
      if (resNumber == 5) {
        s_Object selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        int iconIndex = V_ICON_IDEXES[selectedAtom.Type].IconIndex;
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, img, iconIndex);
        VideoProc.w_DrawImageOverImage(38, img, 23);
      }
      if (resNumber >= 3) {
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR2, img, resNumber + 3);
        img.w_DrawImage(3, 16);
        s_Object selectedAtom = WIP.Game.Selection.w_GetFirstSelectedObject();
        w_DrawHealthBar(4, selectedAtom, 17);
        selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        w_DrawHealthBar(38, selectedAtom, 17);
      }
      if (resNumber >= 4) {
        s_Object selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        w_DrawHealthBar(4, selectedAtom, 39);
      }
      if (resNumber == 5) {
        s_Object selectedAtom = WIP.Game.Selection.w_GetNextSelectedObject();
        w_DrawHealthBar(38, selectedAtom, 39);
      }
      // Single-object view: icon at (6,4), localized name at (6,26) and health bar at (37,20).
      // resNumber 2 adds build progress and resNumber 1 adds a mana bar.
      if (resNumber < 3) {
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, img, V_ICON_IDEXES[V_LEFTBAR_CUR_OBJECT.Type].IconIndex);
        VideoProc.w_DrawImageOverImage(6, img, 4);
        TextProc.V_CUR_FONT_PTR = TextProc.V_FONT_2;
        TextProc.w_SetTextColor(243);
        string text = V_ICON_IDEXES[V_LEFTBAR_CUR_OBJECT.Type].Name;
        TextProc.w_PrintString(6, 26, New.LocalizationProvider.SelectedLocal.GetInterface(text));
        if (resNumber == 2) {
          w_DrawBuildProgress();
        }
        if (resNumber == 1) {
          w_DrawManaBar();
        }
        w_DrawHealthBar(37, V_LEFTBAR_CUR_OBJECT, 20);
      }
      // Refreshes the health and mana snapshot and, for a structure, caches its field_4E in
      // byte_5A2E2.
      if (V_LEFTBAR_CUR_OBJECT != null) {
        sub_287F0();
        if (V_LEFTBAR_CUR_OBJECT.Type >= ObjectTypes.Mud) {
          byte_5A2E2 = ((s_Structure)V_LEFTBAR_CUR_OBJECT).field_4E;
        }
      }
      if (resNumber < 3) {
        // Types 2 and 3 are the peasant and peon entries of V_ICON_IDEXES. Bit 32 of
        // ResourcesFlag_old marks a carried load, and bit 128 picks gold over lumber.
        if (V_LEFTBAR_CUR_OBJECT.Type == 2 || V_LEFTBAR_CUR_OBJECT.Type == 3) {
          if ((V_LEFTBAR_CUR_OBJECT.ResourcesFlag_old & 32) != 0) {
            if ((V_LEFTBAR_CUR_OBJECT.ResourcesFlag_old & 128) != 0) {
              V_GOLD_BTN_IMG.w_DrawImage(42, 3);
            } else {
              V_LUMBER_BTN_IMG.w_DrawImage(42, 3);
            }
          }
        }
      }
      // In replay selection mode the panel prints the object's offset instead of buttons. Buttons
      // are otherwise drawn only for player 0's objects or type 50, the gold-mine entry.
      if (New.Replay.IsSelectionMode()) {
        TextProc.w_PrintString(5, 64, V_LEFTBAR_CUR_OBJECT.GetOffset().ToString());
      } else if (V_LEFTBAR_CUR_OBJECT.PlayerId == 0 || V_LEFTBAR_CUR_OBJECT.Type == 50) {
        w_DrawObjButtons(_actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU]);
      }
    }

    /// <summary>
    /// Mana is scaled onto a 27-pixel bar: Mana 128 gives 128*27/255 = 13 pixels. Any non-zero mana
    /// that rounds to 0 still shows 1 pixel.
    /// </summary>
    private static void w_DrawManaBar() {
      if (V_LEFTBAR_CUR_OBJECT.Mana == 0) {
        return;
      }
      int width = V_LEFTBAR_CUR_OBJECT.Mana * 27 / 255;
      if (width > 255) {
        width = 255;
      }
      if (width == 0) {
        width = 1;
      }
      GraphProc.V_DRAW_COLOR = (byte)e_Colors.e_Colors_Green;
      GraphProc.w_DrawRectFill(37, 9, width, 3);
    }

    /// <summary>
    /// BuildProgress is scaled onto 62 pixels: 128 gives 31 pixels. The completion-percent image is
    /// then drawn over the bar at (15,37).
    /// </summary>
    private static void w_DrawBuildProgress() {
      if (((s_Structure)V_LEFTBAR_CUR_OBJECT).BuildProgress == 0) {
        return;
      }
      int width = ((s_Structure)V_LEFTBAR_CUR_OBJECT).BuildProgress * 62 / 255;
      if (width > 255) {
        width = 255;
      }
      if (width == 0) {
        width = 1;
      }
      GraphProc.V_DRAW_COLOR = (byte)e_Colors.e_Colors_Green;
      GraphProc.w_DrawRectFill(4, 37, width, 5);
      V_COMPLETE_PERCENT_IMG.w_DrawImage(15, 37);
    }

    /// <summary>
    /// Draws a 27-pixel-wide, 3-pixel-tall health bar whose color depends on the health percentage.
    /// Example: Health 30 of max 60 gives 50%, which fails the 75 threshold and passes 50, so the
    /// color is 221. The width is 30*27/60 = 13.
    /// </summary>
    private static void w_DrawHealthBar(int x, s_Object obj, int y) {
      int esi = obj.Health;
      int percent = esi * 100 / ObjectStats.V_HEALTH_MAX[obj.Type];
      // Zero percent draws no bar at all. This also guarantees the color scan below stops at the 0
      // threshold.
      if (percent != 0) {
        int index = 0;
        // V_SYSTEM_COLORS holds (threshold, color) pairs checked in order. The first pair whose
        // threshold is at or below the health percentage supplies the color: 75% and above uses
        // 223, 50–74% uses 221, and anything lower stops at the 0 threshold and uses 222. The scan
        // ends at that 0 entry only because percent is non-zero here; the 0 threshold also keeps
        // the index inside the array.
        while (percent < V_SYSTEM_COLORS[index]) {
          index += 2;
        }
        GraphProc.V_DRAW_COLOR = V_SYSTEM_COLORS[index + 1];
        // The width is computed from raw health rather than the rounded percent. A non-zero result
        // of 0 becomes 1 so a living object always shows a bar.
        esi = esi * 27 / ObjectStats.V_HEALTH_MAX[obj.Type];
        if (esi > 255) {
          esi = 255;
        }
        if (esi == 0) {
          esi++;
        }
        GraphProc.w_DrawRectFill(x, y, esi, 3);
      }
    }

    /// <summary>
    /// Handles a key event against the panel's buttons and returns true when a button consumed it.
    /// The game-menu button is tried first, even with nothing selected. Action items follow, and
    /// only for player 0's object when a menu with items is active.
    /// </summary>
    internal bool sub_29354(s_SysEvent sysEvent) {
      if (word_5A2D6 != 0) {
        return false;
      }
      // Keys are matched as KeyboardStateEx*256 + KeyboardState. For example, Ex 1 and state 32
      // give 288.
      int hotkey = sysEvent.KeyboardStateEx * 256 + sysEvent.KeyboardState;
      if (_actionMenuContainer.M_MENU_BTN[0].Hotkey == hotkey) {
        _actionMenuContainer.M_MENU_BTN[0].OnClick(_actionMenuContainer.M_MENU_BTN[0].Param);
        return true;
      }
      if (V_SELECTED_MENU == -1) {
        return false;
      }
      if (_actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU].ItemsPtr == null) {
        return false;
      }
      if (V_LEFTBAR_CUR_OBJECT.PlayerId != 0) {
        return false;
      }
      for (int i = 0; i < _actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU].ItemsCount; i++) {
        ActionMenus.s_ActionMenuItem item = _actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU].ItemsPtr[i];
        // Only visible items can fire, and the first visible item with a matching hotkey wins.
        if (w_CheckObjButtonVisibility(item))
        if (item.Hotkey == hotkey) {
          item.OnClick(item.Param);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Draws every item of the menu. An item looks pressed only while a press is active (word_5A2DA
    /// set), it is the active button, and the pointer is still over it.
    /// </summary>
    private void w_DrawObjButtons(s_ActionMenu menu) {
      for (int i = 0; i < menu.ItemsCount; i++) {
        bool isPressed = true;
        if (word_5A2DA == 0 || V_ACTIVE_BTN != menu.ItemsPtr[i] || !V_IS_MENU_BTN_PRESSED) {
          isPressed = false;
        }
        w_DrawObjButton(menu.ItemsPtr[i], isPressed);
      }
      // The menu's AdditionalProc runs only for objects already produced.
      if (menu.AdditionalProc != null && (V_LEFTBAR_CUR_OBJECT.Flags & ObjectFlags.AlreadyProduced) != 0) {
        menu.AdditionalProc();
      }
    }

    /// <summary>
    /// The game-menu button is drawn from its own image pair at (3,116). Action items are drawn
    /// only if visible: a frame, then the icon inset by 2 pixels, and one pixel lower when pressed.
    /// </summary>
    private void w_DrawObjButton(ActionMenus.s_ActionMenuItem menuItem, bool isPressed) {
      if (menuItem == _actionMenuContainer.M_MENU_BTN[0]) {
        if (isPressed) {
          VideoProc.w_ImageOverImage(3, V_MENU_BTN_PRESSED_IMG, V_GAME_MENU_BTN_RECT, 116);
        } else {
          VideoProc.w_ImageOverImage(3, V_MENU_BTN_IMG, V_GAME_MENU_BTN_RECT, 116);
        }
      } else if (w_CheckObjButtonVisibility(menuItem)) {
        short x = stru_514E4[menuItem.ButtonIndex].Left;
        // Example: ButtonIndex 3 has screen top 139, so the frame goes at (36,67) and the icon at
        // (38,69), or (38,70) when pressed.
        int y = stru_514E4[menuItem.ButtonIndex].Top - 72;
        WarImage imgPtr = null;
        if (isPressed) {
          imgPtr = V_BUTTON_PRESSED_FRAME_IMG;
        } else {
          imgPtr = V_BUTTON_FRAME_IMG;
        }
        VideoProc.w_DrawImageOverImage(x, imgPtr, y);
        int iconX = x + 2;
        y += 2;
        if (isPressed) {
          y++;
        }
        WarImage iconImage = new WarImage();
        ResourceProc.w_FillImageWithSprite(V_ICON_SPRITES_PTR, iconImage, menuItem.IconId);
        VideoProc.w_DrawImageOverImage(iconX, iconImage, y);
      }
    }

    /// <summary>
    /// Decides whether an action item is shown for the current object by comparing IsAllowProc
    /// against known delegates.
    /// </summary>
    private static bool w_CheckObjButtonVisibility(ActionMenus.s_ActionMenuItem menuItem) {
      // An object not yet produced shows only items whose predicate is w_DenyMenu.
      if ((V_LEFTBAR_CUR_OBJECT.Flags & ObjectFlags.AlreadyProduced) == 0) {
        return menuItem.IsAllowProc == ActionMenuProc.w_DenyMenu;
      }
      // While bit 16 of BuildingFlags_old is set, only the two cancel items and sub_281AC remain
      // eligible.
      if ((V_LEFTBAR_CUR_OBJECT.BuildingFlags_old & 16) != 0 && menuItem.IsAllowProc != ActionMenuProc.w_CanCancelTraining
          && menuItem.IsAllowProc != ActionMenuProc.w_IsCancelUpgAllowed && menuItem.IsAllowProc != ActionMenuProc.sub_281AC) {
        return false;
      }
      // Otherwise the item's own predicate decides, told whether the object's type is in the unit
      // range 0–31.
      return menuItem.IsAllowProc(V_LEFTBAR_CUR_OBJECT.Type <= 31);
    }

    internal static int sub_2941C() {
      return word_5A2D6;
    }

    /// <summary>
    /// Stages an object for the panel. Any button press in progress is dropped first so it cannot
    /// fire against the new selection.
    /// </summary>
    internal static void w_SelectObject3(s_Object obj) {
      if (word_5A2DA != 0) {
        word_5A2DA = 0;
        Core.Core.InputHandler.sub_1A328(null);
      }
      V_LEFTBAR_PREV_OBJ = obj;
    }

    /// <summary>
    /// A right click over the panel leaves target mode or building mode through the network command
    /// helpers, or otherwise calls ActionMenuProc.w_Cancel(0).
    /// </summary>
    internal static void w_LeftBar_RightClick(s_SysEvent sysEvent) {
      if (ScreenModes.TargetMode.w_IsTargetMode()) {
        NetProc.w_NetSendCommand8(null);
      } else if (ScreenModes.BuildingMode.w_IsBuildingMode()) {
        NetProc.w_NetSendCommand5(null);
      } else {
        ActionMenuProc.w_Cancel(0);
      }
    }

    /// <summary>
    /// Starts a press on the button found by the last hover test; nothing happens if there was
    /// none. Listener slots 5 and 7 get sub_28600 and slot 3 gets w_DrawLeftMenu, and slot 9 is
    /// cleared. word_5A2DA marks the press as active.
    /// </summary>
    internal void w_LeftBar_LeftClick(s_SysEvent sysEvent) {
      if (word_5A2D6 != 0) {
        return;
      }
      if (V_ACTIVE_BTN == null) {
        return;
      }
      EventProc.Instance.V_INPUT_LISTENERS[5] = sub_28600;
      EventProc.Instance.V_INPUT_LISTENERS[7] = sub_28600;
      EventProc.Instance.V_INPUT_LISTENERS[3] = w_DrawLeftMenu;
      EventProc.Instance.V_INPUT_LISTENERS[9] = null;
      MouseProc.w_SetMouseCursor(MouseTypes.Arrow);
      word_5A2DA = 1;
      // The pressed look depends on whether the click point is inside the active button's
      // rectangle, bounds inclusive.
      if (sysEvent.MouseX < V_ACTIVE_BTN_RECT_PTR.Left || sysEvent.MouseX > V_ACTIVE_BTN_RECT_PTR.Right || sysEvent.MouseY < V_ACTIVE_BTN_RECT_PTR.Top || sysEvent.MouseY > V_ACTIVE_BTN_RECT_PTR.Bottom) {
        V_IS_MENU_BTN_PRESSED = false;
      } else {
        V_IS_MENU_BTN_PRESSED = true;
      }
      ParamsContainer.V_IMAGE_PTR = V_LEFT_MENU_IMG;
      w_DrawObjButton(V_ACTIVE_BTN, V_IS_MENU_BTN_PRESSED);
      DrawAreaProc.sub_328C0(V_ACTIVE_BTN_RECT_PTR);
    }

    /// <summary>
    /// Ends a press. It redraws for the final pointer position, calls InputHandler.sub_1A328 and
    /// clears word_5A2DA. OnClick fires only if the pointer is still over the button, after that
    /// button is redrawn released and the screen images are processed.
    /// </summary>
    private void sub_28600(s_SysEvent sysEvent) {
      w_DrawLeftMenu(sysEvent);
      Core.Core.InputHandler.sub_1A328(sysEvent);
      word_5A2DA = 0;
      if (V_IS_MENU_BTN_PRESSED) {
        w_DrawObjButton(V_ACTIVE_BTN, false);
        DrawAreaProc.sub_328C0(V_ACTIVE_BTN_RECT_PTR);
        VideoProc.w_ProcessScreenImages();
        V_ACTIVE_BTN.OnClick(V_ACTIVE_BTN.Param);
      }
    }

    /// <summary>
    /// While a press is active, toggles the active button between pressed and released as the
    /// pointer enters or leaves its rectangle. It redraws only when the state flips.
    /// </summary>
    private void w_DrawLeftMenu(s_SysEvent sysEvent) {
      ParamsContainer.V_IMAGE_PTR = V_LEFT_MENU_IMG;
      if (sysEvent.MouseX < V_ACTIVE_BTN_RECT_PTR.Left || sysEvent.MouseX > V_ACTIVE_BTN_RECT_PTR.Right || sysEvent.MouseY < V_ACTIVE_BTN_RECT_PTR.Top || sysEvent.MouseY > V_ACTIVE_BTN_RECT_PTR.Bottom) {
        if (!V_IS_MENU_BTN_PRESSED) {
          return;
        }
        V_IS_MENU_BTN_PRESSED = false;
        w_DrawObjButton(V_ACTIVE_BTN, false);
      } else {
        if (V_IS_MENU_BTN_PRESSED) {
          return;
        }
        V_IS_MENU_BTN_PRESSED = true;
        w_DrawObjButton(V_ACTIVE_BTN, true);
      }
      DrawAreaProc.sub_328C0(V_ACTIVE_BTN_RECT_PTR);
    }

    /// <summary>
    /// Hover test for pointer (x, y). It sets V_ACTIVE_BTN, its rectangle and the panel message.
    /// The game-menu button is checked before the visible action items of player 0's current menu.
    /// </summary>
    internal void sub_28E88(int x, int y) {
      w_PrepareObjectMsg();
      string text = string.Empty;
      if (x >= V_MENU_BTN_RECT.Left && x <= V_MENU_BTN_RECT.Right && y >= V_MENU_BTN_RECT.Top && y <= V_MENU_BTN_RECT.Bottom) {
        V_ACTIVE_BTN = _actionMenuContainer.M_MENU_BTN[0];
        V_ACTIVE_BTN_RECT_PTR = V_MENU_BTN_RECT;
        text = _actionMenuContainer.M_MENU_BTN[0].MsgText;
      } else {
        if (V_SELECTED_MENU != -1 && V_LEFTBAR_CUR_OBJECT.PlayerId == 0) {
          for (int i = 0; i < _actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU].ItemsCount; i++) {
            ActionMenus.s_ActionMenuItem checkedItem = _actionMenuContainer.V_ACTION_MENUS[V_SELECTED_MENU].ItemsPtr[i];
            // The active button and rectangle are assigned for each item checked, hit or not. Only
            // V_ACTIVE_BTN is reset to null afterwards if nothing was hit.
            V_ACTIVE_BTN_RECT_PTR = stru_514E4[checkedItem.ButtonIndex];
            V_ACTIVE_BTN = checkedItem;
            if (w_CheckObjButtonVisibility(checkedItem)) {
              if (x >= V_ACTIVE_BTN_RECT_PTR.Left && x <= V_ACTIVE_BTN_RECT_PTR.Right && y >= V_ACTIVE_BTN_RECT_PTR.Top && y <= V_ACTIVE_BTN_RECT_PTR.Bottom) {
                sub_19F80(checkedItem.MsgText);
                // This assignment must follow sub_19F80, because that call resets word_5A420 to 0.
                word_5A420 = V_ACTIVE_BTN.field_D;
                if (V_ACTIVE_BTN.field_D == 1) {
                  // Mode 1 shows building costs: table values are multiplied by 10. Mode 2 shows
                  // the upgrade's gold cost from w_MakeUpgrade with no lumber.
                  word_5A422 = BuildingProc.V_GOLD_COST[V_ACTIVE_BTN.Param] * 10;
                  word_5A424 = BuildingProc.V_LUMBER_COST[V_ACTIVE_BTN.Param] * 10;
                } else if (word_5A420 == 2) {
                  word_5A424 = 0;
                  int upgradeParam = 0;
                  word_5A422 = UpgradeProc.w_MakeUpgrade(V_LEFTBAR_CUR_OBJECT.PlayerId, V_ACTIVE_BTN.Param, ref upgradeParam);
                }
                return;
              }
            }
          }
        }
        V_ACTIVE_BTN = null;
      }
      sub_19F80(text);
    }

    /// <summary>
    /// Stores the localized form of str as the panel message and resets the message mode to 0.
    /// </summary>
    private void sub_19F80(string str) {
      V_LEFT_BAR_MSG = New.LocalizationProvider.SelectedLocal.GetInterface(str);
      word_5A420 = 0;
    }

    /// <summary>
    /// Builds the status line for player 0's current object and stores it in
    /// MapFrameProc.V_OBJECT_MSG. With no object or another player's object, the line is empty.
    /// </summary>
    private static void w_PrepareObjectMsg() {
      if (V_LEFTBAR_CUR_OBJECT == null || V_LEFTBAR_CUR_OBJECT.PlayerId != 0) {
        MapFrameProc.V_OBJECT_MSG = string.Empty;
        return;
      }
      string text = string.Empty;
      if (V_LEFTBAR_CUR_OBJECT.Type >= ObjectTypes.Mud) {
        if ((V_LEFTBAR_CUR_OBJECT.BuildingFlags & BuildingFlags.Building) != 0) {
          s_Structure structure = (s_Structure)V_LEFTBAR_CUR_OBJECT;
          if (structure.CurrentAction == e_Action.e_Action_Train) {
            if (structure.TrainingId <= 31) {
              MapFrameProc.V_OBJECT_MSG = text;
              text = "training a" + V_TRAINING_MSG[structure.TrainingId];
            } else if (structure.TrainingId == 53) {
              text = "building a wall";
            }
          } else if (structure.CurrentAction == e_Action.e_Action_Upgrade) {
            text = V_UPGRADE_MSG[structure.TrainingId];
          }
        }
        int missingHealth = ObjectStats.V_HEALTH_MAX[V_LEFTBAR_CUR_OBJECT.Type] - V_LEFTBAR_CUR_OBJECT.Health;
        if (string.IsNullOrEmpty(text) && missingHealth != 0) {
          MapFrameProc.V_OBJECT_MSG = text;
          // Repairs are offered only when no training or upgrade text was set. Example: 20 missing
          // health gives 20/8+1 = 3 gold and lumber.
          text = string.Format("full repairs will cost {0} gold & lumber", missingHealth / 8 + 1);
        }
      } else {
        // Units only get a line when they are peasants or peons carrying a load, using the same
        // bits as the panel's gold and lumber icon.
        if (V_LEFTBAR_CUR_OBJECT.Type == 2 || V_LEFTBAR_CUR_OBJECT.Type == 3) {
          if ((V_LEFTBAR_CUR_OBJECT.ResourcesFlag_old & 32) != 0) {
            if ((V_LEFTBAR_CUR_OBJECT.ResourcesFlag_old & 128) != 0) {
              text = "carrying gold";
            } else {
              text = "carrying lumber";
            }
          }
        }
      }
      MapFrameProc.V_OBJECT_MSG = text;
    }

    internal static void w_FreeLeftMenuImages() {
    }

    private enum e_Colors {

      e_Colors_Black = 0,

      e_Colors_Gray = 219,

      e_Colors_Yellow = 221,

      e_Colors_Red = 222,

      e_Colors_Green = 223,

    };

    /// <summary>
    /// One V_ICON_IDEXES entry: IconIndex is a sprite in V_ICON_SPRITES_PTR. ResourcesId is the
    /// single-object background in V_ICON_SPRITES_PTR2, where 1 adds a mana bar. Name is localized
    /// before printing.
    /// </summary>
    public class s_UnitIcon {

      public int IconIndex;

      public int ResourcesId;

      public string Name;

      public s_UnitIcon(int iconIndex, int resourcesId, string name) {
        this.IconIndex = iconIndex;
        this.ResourcesId = resourcesId;
        this.Name = name;
      }
    };
  };
}
