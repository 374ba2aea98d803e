/*
 * Checks the sound path from the placeholder data file to the platform's sinks. It covers VOC
 * resources converted to WAV, music converted to MIDI, a clicked unit answering with a phrase, and
 * option volumes scaled by 127/100. Each test first loads a level with the sound setup read from
 * stubs/.
 */
using System.IO;
using System.Linq;
using System.Text;
using WinWar.Core;
using WinWar.Core.Controls.GameMenu;
using WinWar.Core.Core.Events;
using WinWar.Game;
using WinWar.Utils;
using Xunit;

namespace WinWar.Tests
{
    public class SoundTests
    {
        private static byte[] Resource(int id)
        {
            return ResourceProc.ExtractResource(id).Body;
        }

        /// <summary>
        /// A level started as the program starts on its first run, with the sound setup of stubs/
        /// read from the working folder.
        /// </summary>
        private static void LoadWithSound()
        {
            MainProc.V_PREFERENCES = new s_Preferences(3, -1, -1, 3, 3);
            string folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(TestPlatform.Stubs());
            try
            {
                LevelTests.LoadCampaignLevel(0);
            }
            finally
            {
                // The working folder is put back even on failure, so the change doesn't outlast
                // this call.
                Directory.SetCurrentDirectory(folder);
            }
        }

        [Fact]
        public void APlaceholderSoundConvertsToAWavThatFitsItsSamples()
        {
            LoadWithSound();
            byte[] voc = Resource(474);

            var wav = new BinaryReader(SoundConverter.GetWav(new MemoryStream(voc)));

            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav.ReadBytes(4)));
            int riffSize = wav.ReadInt32();
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(wav.ReadBytes(8)));
            wav.ReadBytes(8);
            // The VOC block's time constant at byte 30 gives the rate as 1000000 / (256 -
            // constant); a constant of 131, for example, gives 8000 Hz.
            Assert.Equal(1000000 / (256 - voc[30]), wav.ReadInt32());
            wav.ReadBytes(8);
            Assert.Equal("data", Encoding.ASCII.GetString(wav.ReadBytes(4)));
            int samples = wav.ReadInt32();
            // The VOC data starts at byte 32, after the 26-byte file header, the 4-byte block
            // header and the 2 bytes of time constant and packing; the 1 byte left over ends the
            // file.
            Assert.Equal(voc.Length - 26 - 4 - 2 - 1, samples);
            // The RIFF size counts "WAVE", the 24-byte fmt chunk and the 8-byte data header, 36
            // bytes, plus the samples.
            Assert.Equal(36 + samples, riffSize);
            Assert.Equal(voc.Skip(32).Take(samples), wav.ReadBytes(samples));
        }

        [Fact]
        public void APlaceholderMusicConvertsToAMidiFileWithItsNotes()
        {
            LoadWithSound();

            byte[] midi = SoundConverter.GetMidi(Resource(17));

            Assert.Equal("MThd", Encoding.ASCII.GetString(midi, 0, 4));
            Assert.Equal("MTrk", Encoding.ASCII.GetString(midi, 14, 4));
            // Note-ons are found as status 0x90 with velocity 100, note-offs as status 0x80 on one
            // of those notes.
            var notesOn = Enumerable.Range(0, midi.Length - 2).Where(i => midi[i] == 0x90 && midi[i + 2] == 100).Select(i => midi[i + 1]).ToArray();
            Assert.Equal(new byte[] { 65, 69, 72, 77 }, notesOn);
            Assert.Equal(4, Enumerable.Range(0, midi.Length - 2).Count(i => midi[i] == 0x80 && notesOn.Contains(midi[i + 1])));
        }

        [Fact]
        public void AUnitAnswersWithOneOfThePhrasesGameSoundsNames()
        {
            LoadWithSound();
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];

            // A click on the unit, as the map takes it, selects it and it answers.
            MouseProc.V_MOUSE_SCREEN_X = 72 + 7 * 16 + 8;
            MouseProc.V_MOUSE_SCREEN_Y = 12 + 3 * 16 + 8;
            ScrollProc.w_GetMouseType();
            MapControl.V_LEFT_CLICK_PROC_TMP(new s_SysEvent { MouseX = MouseProc.V_MOUSE_SCREEN_X, MouseY = MouseProc.V_MOUSE_SCREEN_Y });

            byte[] played = LevelTests._sound.Channel.Played.ToArray();
            var answers = new[] { 523, 524, 525, 526, 530 }.Select(id => ((MemoryStream)SoundConverter.GetWav(new MemoryStream(Resource(id)))).ToArray());
            Assert.Contains(answers, answer => answer.SequenceEqual(played));
            // The selection goes out as a command, so it is only visible once the network step has
            // run.
            LevelTests._netProc.w_ProcessNetwork();
            Assert.Same(footman, WinWar.WIP.Game.Selection.w_GetFirstSelectedObject());
            // Clicked again within the cool-down, it says nothing.
            LevelTests._sound.Channel.Played = null;
            MapControl.V_LEFT_CLICK_PROC_TMP(new s_SysEvent { MouseX = MouseProc.V_MOUSE_SCREEN_X, MouseY = MouseProc.V_MOUSE_SCREEN_Y });
            Assert.Null(LevelTests._sound.Channel.Played);
        }

        [Fact]
        public void TheVolumesFromTheOptionsReachTheDevice()
        {
            LoadWithSound();

            GameMenuOptions.w_SetVolume(50, 40);

            // 40 * 127 / 100 = 50 for sounds and 50 * 127 / 100 = 63 for music; w_SetVolume takes
            // the music volume first.
            Assert.Equal(40 * 127 / 100, LevelTests._sound.Volume);
            Assert.Equal(50 * 127 / 100, LevelTests._sound.MusicVolume);
        }
    }
}
