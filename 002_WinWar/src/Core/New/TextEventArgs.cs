/*
 * Carries the edited text buffer and a cursor string to input listeners.
 */
namespace WinWar.Core.New
{
    using System;
    using System.Text;
    
    public class TextEventArgs : EventArgs
    {
        public StringBuilder Text;
        public string Cursor;
    }
}
