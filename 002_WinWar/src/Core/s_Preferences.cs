using System.IO;

namespace WinWar.Core
{
    /// <summary>
    /// The player's settings, saved with every game and kept between runs in their own file.
    /// Total size: 24 bytes.
    /// </summary>
    public class s_Preferences : WarStream
    {
        private const string PrefsFile = "PREFS.WAR";

        public s_Preferences(int size) : base(size) {}

        public s_Preferences(int gameSpeed, int musicLevel, int soundLevel, int mouseScrollSpeed, int keyScrollSpeed) : base(24)
        {
            GameSpeed = gameSpeed;
            MusicLevel = musicLevel;
            SoundLevel = soundLevel;
            MouseScrollSpeed = mouseScrollSpeed;
            KeyScrollSpeed = keyScrollSpeed;
            V_IS_RUN_FIRST_TIME = 1;
        }

        public int GameSpeed { get { return ReadInt32(0); } set { WriteInt32(0, value); } }
        public int MusicLevel { get { return ReadInt32(4); } set { WriteInt32(4, value); } }
        public int SoundLevel { get { return ReadInt32(8); } set { WriteInt32(8, value); } }
        public int MouseScrollSpeed { get { return ReadInt32(12); } set { WriteInt32(12, value); } }
        public int KeyScrollSpeed { get { return ReadInt32(16); } set { WriteInt32(16, value); } }
        public int V_IS_RUN_FIRST_TIME { get { return ReadInt32(20); } set { WriteInt32(20, value); } }

        /// <summary>
        /// Reads the settings the last run saved; without them the defaults stay, and this is the
        /// first run.
        /// </summary>
        internal void w_OpenPrefs()
        {
            FileProc.w_FileReadAll(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, PrefsFile), Size, Size, this, 0);
        }

        /// <summary>
        /// Writes the settings back on exit, marked as no longer the first run.
        /// </summary>
        internal void w_SavePrefs(int exitCode)
        {
            V_IS_RUN_FIRST_TIME = 0;
            using (var file = FileProc.w_FileOpen(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, PrefsFile), "wb"))
            {
                if (file != null)
                {
                    file.Write(Body, 0, Size);
                }
            }
        }
    }
}
