namespace WinWar.Core
{
    /// <summary>
    /// The player's settings, saved with every game. Total size: 24 bytes.
    /// </summary>
    public class s_Preferences : WarStream
    {
        public s_Preferences(int size) : base(size) {}

        public s_Preferences(int gameSpeed, int musicLevel, int soundLevel, int anonymous_2, int anonymous_3) : base(24)
        {
            GameSpeed = gameSpeed;
            MusicLevel = musicLevel;
            SoundLevel = soundLevel;
            this.anonymous_2 = anonymous_2;
            this.anonymous_3 = anonymous_3;
            V_IS_RUN_FIRST_TIME = 1;
        }

        public int GameSpeed { get { return ReadInt32(0); } set { WriteInt32(0, value); } }
        public int MusicLevel { get { return ReadInt32(4); } set { WriteInt32(4, value); } }
        public int SoundLevel { get { return ReadInt32(8); } set { WriteInt32(8, value); } }
        public int anonymous_2 { get { return ReadInt32(12); } set { WriteInt32(12, value); } }
        public int anonymous_3 { get { return ReadInt32(16); } set { WriteInt32(16, value); } }
        public int V_IS_RUN_FIRST_TIME { get { return ReadInt32(20); } set { WriteInt32(20, value); } }

        internal void w_OpenPrefs()
        {
            throw new System.NotImplementedException();
        }

        internal void w_SavePrefs(int exitCode)
        {
            throw new System.NotImplementedException();
        }
    }
}
