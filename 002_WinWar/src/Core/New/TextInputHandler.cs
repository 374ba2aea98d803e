/*
 * Raises the static OnInputEnter event with a text buffer and a cursor string, which defaults to
 * empty. The sender is null, and nothing is raised when no handler is attached.
 */
namespace WinWar.Core.New
{
    using System;
    using System.Text;

    public class TextInputHandler
    {
        public static event EventHandler<TextEventArgs> OnInputEnter;

        internal static void EnterInput(StringBuilder text)
        {
            TextInputHandler.EnterInput(text, String.Empty);
        }

        internal static void EnterInput(StringBuilder text, string cursor)
        {
            if (OnInputEnter != null)
            {
                OnInputEnter(null, new TextEventArgs() { Text = text, Cursor = cursor });
            }
        }
    }
}
