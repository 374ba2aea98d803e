/*
 * Turns a menu button into an inline editor for the text of the control that follows it in the
 * parent's list. A click loads that control's text into a shared buffer, and w_EditText then reads
 * one event per pass until Enter, Esc or an abort flag ends it. Each keystroke changes the buffer,
 * and w_DrawTextBox redraws it. Only Enter writes the buffer back to the neighbour control. Both
 * outcomes clear and redraw the control's text and refresh the screen.
 */
using System;
using System.Text;
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.New;
using WinWar.Core.VideoSystem;
using WinWar.Network;

namespace WinWar.Controls
{
    /// <summary>
    /// A button that edits the text of the control directly after it in the parent's list. When
    /// ClosesMenu is set, a confirmed edit also closes the menu cycle with PressedId as the pressed
    /// id.
    /// </summary>
    public class ControlUnknown7 : ControlButton
    {
	    /// <summary>
	    /// Read only after a confirmed edit; when set, the edit ends FormBase's menu loop and
	    /// PressedId becomes the value that w_ShowBoxPanel returns.
	    /// </summary>
	    protected bool ClosesMenu;
	    protected int PressedId;
        /// <summary>
        /// Holds the text being edited; w_EditText fills and changes it, w_DrawTextBox prints it,
        /// and it is cleared again whenever an edit ends.
        /// </summary>
        private readonly StringBuilder V_TEXT_BOX_STR = new StringBuilder();

        public ControlUnknown7(WarStream stream, int offset, MenuPanel resources)
            : base(stream, offset, resources)
        {
		
	    }
        public ControlUnknown7(MenuPanel parent) : base(parent) { }

        internal override void w_ProcessMenuButtonClick()
        {
            // The input handler gets the same buffer that w_EditText is about to refill.
            TextInputHandler.EnterInput(V_TEXT_BOX_STR);

            // Needs a control after this one in Parent.Controls; that neighbour's text is the
            // value that gets edited.
            var nextBoxPanel = Parent.Controls[Parent.Controls.IndexOf(this) + 1];
            var nextBoxText = nextBoxPanel.Text.Text;
            ParamsContainer.V_IMAGE_PTR = Parent.Image;
            // The same local is passed as both the initial text and the result, so it keeps its
            // old value unless Enter confirms. The neighbour's BtnId is used as the maximum text
            // length.
            if (w_EditText(Parent, nextBoxPanel, ref nextBoxText, ref nextBoxText, nextBoxPanel.BtnId))
            {
                // The old text is cleared while it is still set on the control, and only then is
                // the new value stored and drawn.
                w_Control_ClearText();
                nextBoxPanel.Text.Text = nextBoxText;
                if (ClosesMenu)
                {
                    // Stops w_MainMenuCycle after its current pass, so the panel closes with
                    // PressedId as its result.
                    FormBase.V_MENU_CYCLE_ALIVE = false;
                    FormBase.V_BUTTON_PRESSED_ID = PressedId;
                }
                w_Control_DrawText();
                VideoProc.w_ProcessScreenImages();
            }
            else
            {
                w_Control_ClearText();
                w_Control_DrawText();
                VideoProc.w_ProcessScreenImages();
            }
        }

        /// <summary>
        /// Accepts only codes 32 to 126 inclusive; for example, 31 and 127 are both rejected.
        /// </summary>
        private static bool w_CharKeyValidation(byte ch)
        {
            if (ch < 32 || ch >= 127)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A public static hook, so other code can replace which characters the editor accepts.
        /// </summary>
        public static CharValidationDelegate V_INPUT_KEY_VALIDATION = w_CharKeyValidation;

        /// <summary>
        /// Returns true only when the loop ends on Enter (13). Only in that case is result set, to
        /// the buffer contents.
        /// </summary>
        private bool w_EditText(MenuPanel panel, ControlBase textControl, ref string result, ref string initialText, int textLength)
        {
            s_SysEvent sysEvent = new s_SysEvent();
            bool replaceOnType = true;

            V_TEXT_BOX_STR.Clear();
            const string emptySlot = "[empty slot]";
            // The placeholder text starts the edit with an empty buffer rather than with the
            // placeholder itself.
            if (initialText == emptySlot)
            {
                V_TEXT_BOX_STR.Clear();
            }
            else
            {
                V_TEXT_BOX_STR.Append(initialText);
            }
            s_ImageRectangle rect = new s_ImageRectangle();
            // Example: a control at PosX 50 on a panel 200 wide gives Left 47, Right 199 and Width
            // 153. The box is one font height tall.
            rect.Left = (short)(textControl.PosX - 3);
            rect.Top = textControl.PosY;
            rect.Right = (short)(panel.MenuBack.MainImageOffset.field_4.SizeX - 1);
            rect.Bottom = (short)(rect.Top + TextProc.V_CUR_FONT_PTR.Height - 1);
            rect.Width = (short)(rect.Right - rect.Left + 1);
            rect.Height = (short)(rect.Bottom - rect.Top + 1);
            // The mouse pointer layer is hidden for the whole edit and is only reactivated after
            // the loop.
            VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].Active = false;
            w_DrawTextBox(rect, true);
            panel.ForegroundVideoLayer.w_ExtendDrawAreaIfNeeded();
            VideoProc.w_ProcessScreenImages();

            bool editing = true;

            while (editing)
            {
                // Each pass handles at most one event, and the screen is refreshed at the end of
                // every pass whether or not an event arrived.
                bool hasEvent = false;
                // When connected, events come from the session sync.
                if (NetProc.V_NET_IS_CONNECTED)
                {
                    if (NetProc.V_NET_IS_SERVER)
                    {
                        hasEvent = NetProc.Session.w_SyncEventServer(ref sysEvent);
                    }
                    else
                    {
                        hasEvent = NetProc.Session.w_SyncEventClient(ref sysEvent);
                    }
                }
                else
                {
                    hasEvent = EventProc.Instance.w_GetSysEvent(ref sysEvent);
                }
                // The abort flag ends the edit with Char 0, so the method returns false and erases
                // the box instead of keeping the text.
                if (FormBase.word_5176A)
                {
                    sysEvent.Char = 0;
                    break;
                }

                // Listener slot 9 runs on every pass, even when no event arrived.
                if (EventProc.Instance.V_INPUT_LISTENERS[9] != null)
                {
                    EventProc.Instance.V_INPUT_LISTENERS[9].Invoke(null);
                }
                if (hasEvent)
                {
                    KeyboardProc.w_KeyToChar(ref sysEvent);
                    // Only events with SenderId 128 change the text; any other event just leads to
                    // a screen refresh.
                    if (sysEvent.SenderId == 128)
                    {
                        switch (sysEvent.Char)
                        {
                            case (byte)'L': // Numpad5
                                sysEvent.Char = (byte)'5';
                                break;
                            case (byte)'P': // Numpad2
                                sysEvent.Char = (byte)'2';
                                break;
                            case (byte)'Q': // Numpad3
                                sysEvent.Char = (byte)'3';
                                break;
                            case (byte)'R': // Numpad0
                                sysEvent.Char = (byte)'0';
                                break;
                            case (byte)'M': // Numpad6
                                sysEvent.Char = (byte)'6';
                                break;
                            case (byte)'O': // Numpad1
                                sysEvent.Char = (byte)'1';
                                break;
                            case (byte)'H': // Numpad8
                                sysEvent.Char = (byte)'8';
                                break;
                            case (byte)'I': // Numpad9
                                sysEvent.Char = (byte)'9';
                                break;
                            case (byte)'K': // Numpad4
                                sysEvent.Char = (byte)'4';
                                break;
                            case (byte)'G': // Numpad7
                                sysEvent.Char = (byte)'7';
                                break;
                        }

                        // Events with a nonzero field_B listed here never reach the typing branch;
                        // 0x52 and 0x7e only switch off replace mode.
                        switch (sysEvent.field_B)
                        {
                            case 0x76:
                            case 0x47:
                            case 0x7b:
                            case 0x4f:
                            case 0x7a:
                            case 0x4d:
                            case 0x7f:
                            case 0x53:
                                break;//nothing

                            case 0x52:
                            case 0x7e:
                                replaceOnType = false;
                                break;

                            case 0x79:
                            case 0x4b:
                                break;//nothing

                            default:
                                if (sysEvent.Char == 13 || sysEvent.Char == 27) // Enter or Esc
                                {
                                    editing = false;
                                }
                                else if (sysEvent.Char == 8) // Backspace
                                {
                                    replaceOnType = false;
                                    if (V_TEXT_BOX_STR.Length > 0)
                                    {
                                        V_TEXT_BOX_STR.Remove(V_TEXT_BOX_STR.Length - 1, 1);
                                    }
                                }
                                else if (sysEvent.field_B == 0)
                                {
                                    if (V_INPUT_KEY_VALIDATION(sysEvent.Char))
                                    {
                                        // The first accepted key replaces the preloaded text, but
                                        // a space is appended to it instead. Backspace, 0x52 and
                                        // 0x7e also end replace mode, so later keys append.
                                        if (replaceOnType)
                                        {
                                            replaceOnType = false;
                                            if (sysEvent.Char != 32)
                                            {
                                                V_TEXT_BOX_STR.Clear();
                                            }
                                        }
                                        // textLength caps the length; for example, with textLength
                                        // 3 and "abc" in the buffer, further keys are dropped.
                                        if (textLength > V_TEXT_BOX_STR.Length)
                                        {
                                            V_TEXT_BOX_STR.Append((char)sysEvent.Char);
                                        }
                                    }
                                }
                                break;
                        }
                        w_DrawTextBox(rect, true);
                        panel.ForegroundVideoLayer.w_ExtendDrawAreaIfNeeded();
                    }
                }

                VideoProc.w_ProcessScreenImages();
            }

            MouseProc.w_ActivateMouse();
            DrawAreaProc.sub_328C0(rect);
            // On Enter the final text is redrawn without a cursor; otherwise the box is filled
            // with color 0, which erases it.
            if (sysEvent.Char == 13)
            {
                w_DrawTextBox(rect, false);
            }
            else
            {
                GraphProc.V_DRAW_COLOR = 0;
                GraphProc.w_DrawRectFill(rect.Left, rect.Top, rect.Width, rect.Height);
            }

            panel.ForegroundVideoLayer.w_ExtendDrawAreaIfNeeded();
            if (sysEvent.Char == 13)
            {
                result = V_TEXT_BOX_STR.ToString();
            }
            // Cleared so the next edit does not start with stale text.
            V_TEXT_BOX_STR.Clear();
            
            return sysEvent.Char == 13;
        }

        /// <summary>
        /// Fills the rectangle, prints the buffer 3 pixels in from the left, and optionally draws a
        /// vertical cursor. The cursor sits at Left + 3 + the offset measured for the whole text −
        /// 1, with cursorShift fixed at 0.
        /// </summary>
        private void w_DrawTextBox(s_ImageRectangle rect, bool showCursor)
        {
            GraphProc.V_DRAW_COLOR = 0;
            GraphProc.w_DrawRectFill(rect.Left, rect.Top, rect.Width, rect.Height);
            TextProc.w_SetTextColor(243);
            string text = V_TEXT_BOX_STR.ToString();
            TextProc.w_PrintString(rect.Left + 3, rect.Top, text);
            if (showCursor)
            {
                GraphProc.V_DRAW_COLOR = 246;
                int textOffset = TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, text);
                int cursorShift = 0;
                GraphProc.w_DrawLineVert(rect.Left + 3 + textOffset - cursorShift - 1, rect.Top, rect.Height - 2);
            }
            DrawAreaProc.sub_328C0(rect);
        }

    }
}
