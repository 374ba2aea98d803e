/*
 * Runs the in-game options dialog over the stored preferences. Run packs five settings, two
 * callbacks and a clock deadline into one list for w_ShowBoxPanel. It copies the edited values
 * back only when the panel returns 0, and re-applies the stored volumes in either case.
 */
using System.Collections.Generic;
using WinWar.Controls;
using WinWar.Game;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.Network.Packets;

namespace WinWar.Core.Controls.GameMenu
{
    public class GameMenuOptions : MenuPageBase
    {
        public GameMenuOptions(NetworkSession session)
            : base(session)
        {
        }

        public override void Run()
        {
            List<object> args = new List<object>();

            w_ShowBoxButtons(true, true);
            args.Add(MainProc.V_PREFERENCES.GameSpeed);
            args.Add(MainProc.V_PREFERENCES.MusicLevel);
            args.Add(MainProc.V_PREFERENCES.SoundLevel);
            args.Add(MainProc.V_PREFERENCES.MouseScrollSpeed);
            args.Add(MainProc.V_PREFERENCES.KeyScrollSpeed);
            args.Add((ParamsDelegate)sub_1A79C);
            args.Add((ParamsBoolDelegate)sub_1A778);
            // Entry 7 is the clock value after which sub_1A778 next applies the volumes. List
            // positions 0 to 7 are fixed and are read back by index.
            args.Add(SystemProc.j___clock_() + 25);

            if (w_ShowBoxPanel(378 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 10, 84, 20, args) == 0)
            {
                MainProc.V_PREFERENCES.GameSpeed = (int)args[0];
                MainProc.V_PREFERENCES.MusicLevel = (int)args[1];
                MainProc.V_PREFERENCES.SoundLevel = (int)args[2];
                MainProc.V_PREFERENCES.MouseScrollSpeed = (int)args[3];
                MainProc.V_PREFERENCES.KeyScrollSpeed = (int)args[4];
            }

            // Applying the stored levels after either outcome also undoes any volume that
            // sub_1A778 previewed before a cancel.
            w_SetVolume(MainProc.V_PREFERENCES.MusicLevel, MainProc.V_PREFERENCES.SoundLevel);
            w_ShowBoxButtons(false, true);
        }

        /// <summary>
        /// Previews the edited music and sound levels at most once per 25 clock ticks, rescheduling
        /// from the current time. It returns false on every path.
        /// </summary>
        private bool sub_1A778(List<object> args)
        {
            int now = SystemProc.j___clock_();
            if (now <= (int)args[7])
                return false;

            w_SetVolume((int)args[1], (int)args[2]);
            args[7] = now + 25;

            return false;
        }

        private void sub_1A79C(List<object> args)
        {
            // For a nonzero current player, entries 1 to 4 are reset to the stored preferences,
            // while entry 0 keeps its edited value.
            if (NetProc.V_CURRENT_PLAYER != 0)
            {
                args[1] = MainProc.V_PREFERENCES.MusicLevel;
                args[2] = MainProc.V_PREFERENCES.SoundLevel;
                args[3] = MainProc.V_PREFERENCES.MouseScrollSpeed;
                args[4] = MainProc.V_PREFERENCES.KeyScrollSpeed;
            }

            if (MainProc.V_CONFIG.MusicType == -1)
                args[1] = 0;

            if (MainProc.V_CONFIG.SoundType == -1)
                args[2] = 0;
        }

        internal static void w_SetVolume(int musicLevel, int soundLevel)
        {
            // A level of 100 gives 127, and 50 gives 63 (6350 / 100, truncated).
            SoundProc.w_SetSoundVolumeImpl(soundLevel * 127 / 100);
            MusicProc.w_SetMusicVolumeImpl(musicLevel * 127 / 100);
        }
    }
}
