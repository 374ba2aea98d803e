/*
 * Records and replays games as .w1r files. At game start, Init loads the file named by FileName
 * when State is Preparing and writes its settings into the game globals. When recording, whether
 * set explicitly or started from Idle by AutoRecording, Init instead snapshots those same globals.
 * While recording, AddReplayAction stores command packets with their player and game cycle. During
 * playback, GetReplayAction returns each stored command once its cycle has been reached. Open must
 * read fields in exactly the order Stop writes them.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using WinWar.Core;
using WinWar.Core.Interfaces.Resources;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using static WinWar.Network.NetProc;

namespace WinWar.New
{
    public class Replay
    {
        private const byte _versionMaj = 0;
        private const byte _versionMin = 5;

        public static bool AutoRecording = false;
        public static ReplayState State;
        public static string FileName;

        private static List<ReplayAction> _replayActions = new List<ReplayAction>();

        private static uint _rndSeed;
        private static bool _isServer;
        private static short _mapType;
        private static short _mapId;
        private static short _playerRace;
        private static short _opponentRace;
        private static int _gameSpeed;
        private static short _packetSpeed;
        private static int[] _armies = new int[14];

        /// <summary>
        /// Writes the file only when recording. Any other state just returns to Idle, which also
        /// ends playback, and the session Open marked as connected is closed again.
        /// </summary>
        public static void Stop()
        {
            if (State == ReplayState.Recording)
            {
                var content = new List<byte>();

                // The layout is "W1R", major and minor version bytes, then seed (4 bytes), server
                // flag (1), map type, map id, player race and opponent race (2 each), game speed
                // (4), packet speed (2). That is 24 bytes before the army values.
                content.AddRange(Encoding.ASCII.GetBytes("W1R"));
                content.Add(_versionMaj);
                content.Add(_versionMin);
                content.AddRange(BitConverter.GetBytes(_rndSeed));
                content.AddRange(BitConverter.GetBytes(_isServer));
                content.AddRange(BitConverter.GetBytes(_mapType));
                content.AddRange(BitConverter.GetBytes(_mapId));
                content.AddRange(BitConverter.GetBytes(_playerRace));
                content.AddRange(BitConverter.GetBytes(_opponentRace));
                content.AddRange(BitConverter.GetBytes(_gameSpeed));
                content.AddRange(BitConverter.GetBytes(_packetSpeed));

                for (int i = 0; i < GameProc.dword_51660.Length; i++)
                {
                    content.AddRange(BitConverter.GetBytes(_armies[i]));
                }

                // Each record is a 4-byte player id, a 2-byte game cycle and the full command
                // body, with no count stored. Open reads records until the end of the file.
                for (int i = 0; i < _replayActions.Count; i++)
                {
                    content.AddRange(BitConverter.GetBytes(_replayActions[i].PlayerId));
                    content.AddRange(BitConverter.GetBytes(_replayActions[i].GameCycles));
                    content.AddRange(_replayActions[i].Command.Body);
                }

                try
                {
                    var dir = Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "REPLAYS");

                    if (!Directory.Exists(dir)) { Directory.CreateDirectory(dir); }

                    // The file is named from the local time to the second. Any write failure is
                    // swallowed, the recording is lost and State still returns to Idle.
                    File.WriteAllBytes(Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmss") + ".w1r"), content.ToArray());
                }
                catch { }
            }
            else if (IsSelectionMode())
            {
                NetProc.Session.w_Net_CloseSession();
            }

            State = ReplayState.Idle;
        }

        internal static void Init()
        {
            if (State == ReplayState.Preparing)
            {
                Open();
            }
            else if (State == ReplayState.Recording || (AutoRecording && State == ReplayState.Idle))
            {
                State = ReplayState.Recording;
                _replayActions.Clear();
                _rndSeed = LevelProc.V_COUNTERS.V_RND_SEED;
                _isServer = NetProc.Session.V_SESSION_IS_SERVER;
                _playerRace = LevelProc.V_LEVEL_DATA.V_PLAYER_RACE;
                _opponentRace = LevelProc.V_LEVEL_DATA.V_OPPONENT_RACE;
                _mapType = (short)(int)MainMenuControlSetMap.dword_51620[0];
                _mapId = (short)(int)MainMenuControlSetMap.dword_5160C[0];
                _gameSpeed = MainProc.V_PREFERENCES.GameSpeed;
                _packetSpeed = GameProc.V_PACKET_SPEED;

                for (int i = 0; i < GameProc.dword_51660.Length; i++)
                {
                    _armies[i] = GameProc.dword_51660[i];
                }
            }
        }

        internal static bool IsSelectionMode() { return State == ReplayState.Playing || State == ReplayState.Paused; }

        internal static bool IsSelected(s_Object obj) { return IsSelectionMode() && LeftBarProc.V_LEFTBAR_CUR_OBJECT == obj; }

        internal static void AddReplayAction(s_CommandPacket action)
        {
            if (State != ReplayState.Recording) { return; }

            // Commands with values 0 to 2 are not stored. For example, a packet with Command 3 is
            // recorded.
            if (action.Command > 2)
            {
                var replayAction = new ReplayAction
                {
                    PlayerId = NetProc.V_CURRENT_PLAYER,
                    GameCycles = LevelProc.V_COUNTERS.GameCycles,
                    Command = new s_CommandPacket()
                };

                // The bytes are copied into a new packet, so the record keeps its own copy.
                SystemProc.ArrayCopy(action, 0, replayAction.Command, 0, action.Body.Length);

                _replayActions.Add(replayAction);
            }
        }

        /// <summary>
        /// Returns 1 and fills action with the earliest unprocessed command for this player whose
        /// cycle has been reached. Otherwise it clears 128 bytes of action and returns 0. The flag
        /// secondPlayer selects player 1 when true, player 0 when false.
        /// </summary>
        internal static int GetReplayAction(s_CommandPacket action, bool secondPlayer)
        {
            int player = secondPlayer ? 1 : 0;

            // Each call scans from the start of the list and hands out at most one command.
            // IsProcessed keeps a command from being returned twice.
            for (int i = 0; i < _replayActions.Count; i++)
            {
                if (!_replayActions[i].IsProcessed && _replayActions[i].GameCycles <= LevelProc.V_COUNTERS.GameCycles && _replayActions[i].PlayerId == player)
                {
                    _replayActions[i].IsProcessed = true;
                    SystemProc.ArrayCopy(_replayActions[i].Command, 0, action, 0, action.Body.Length);

                    return 1;
                }
            }

            SystemProc.memset_(action, 128, 0);

            return 0;
        }

        private class ReplayAction
        {
            public int PlayerId;
            public ushort GameCycles;
            public s_CommandPacket Command;
            public bool IsProcessed;
        }

        private static void Open()
        {
            // FileMode.Open throws if the file does not exist. This exception, and the format and
            // version exceptions below, reach the caller of Init with State still Preparing.
            using (var reader = new BinaryReader(new FileStream(FileName, FileMode.Open)))
            {
                var magic = Encoding.ASCII.GetString(reader.ReadBytes(3));

                if (magic != "W1R") { throw new Exception("Unknown file format"); }

                var v_maj = reader.ReadByte();

                if (v_maj != _versionMaj) { throw new Exception("Wrong file version"); }

                var v_min = reader.ReadByte();

                if (v_min != _versionMin) { throw new Exception("Wrong file version"); }

                // Both connected flags are set so the game runs the replay as a networked session.
                // Stop clears this by closing the session.
                NetProc.V_NET_IS_CONNECTED = true;
                NetProc.Session.V_SESSION_IS_CONNECTED = true;
                LevelProc.V_COUNTERS.V_RND_SEED = reader.ReadUInt32();
                NetProc.Session.V_SESSION_IS_SERVER = reader.ReadBoolean();
                MainMenuControlSetMap.dword_51620[0] = (int)reader.ReadInt16();
                MainMenuControlSetMap.dword_5160C[0] = (int)reader.ReadInt16();
                LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = reader.ReadInt16();
                LevelProc.V_LEVEL_DATA.V_OPPONENT_RACE = reader.ReadInt16();
                MainProc.V_PREFERENCES.GameSpeed = reader.ReadInt32();
                GameProc.V_PACKET_SPEED = reader.ReadInt16();

                for (int i = 0; i < GameProc.dword_51660.Length; i++)
                {
                    GameProc.dword_51660[i] = reader.ReadInt32();
                }

                _replayActions.Clear();

                // BinaryReader.PeekChar returns -1 at the end of the stream, which ends the record
                // loop.
                while (reader.PeekChar() >= 0)
                {
                    var action = new ReplayAction { PlayerId = reader.ReadInt32(), GameCycles = reader.ReadUInt16() };

                    action.Command = new s_CommandPacket();

                    byte[] body = reader.ReadBytes(action.Command.Body.Length);
                    // If the last record is short, only the bytes present are copied.
                    Array.Copy(body, 0, action.Command.Body, 0, body.Length);

                    _replayActions.Add(action);
                }

                State = ReplayState.Playing;
            }
        }
    }
}
