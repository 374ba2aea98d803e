namespace WinWar.Core
{
    /// <summary>
    /// A line of intro text and the time it appears at; -1 ends the list.
    /// </summary>
    public class s_TitleLine
    {
        public int Time;
        public string TextPointer;

        public s_TitleLine(int time, string textPointer)
        {
            Time = time;
            TextPointer = textPointer;
        }
    }
}
