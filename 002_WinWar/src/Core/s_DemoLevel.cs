namespace WinWar.Core
{
    /// <summary>
    /// A demo level: the level to play and what runs it.
    /// </summary>
    internal class s_DemoLevel
    {
        public System.Func<bool> ProcessProc;
        public short LevelId;

        public s_DemoLevel(System.Func<bool> processProc, short levelId)
        {
            ProcessProc = processProc;
            LevelId = levelId;
        }
    }
}
