/*
 * Checks that start-up reads the palette, both fonts and the cursor from the placeholder data
 * file. It also checks that a language file's codepage line picks the encoding used for its text.
 */
using System.IO;
using WinWar.Core;
using WinWar.Core.Core.Sound;
using WinWar.Core.VideoSystem;
using WinWar.New.Localization;
using Xunit;

namespace WinWar.Tests
{
    public class StartUpTests
    {
        private class StartUp : MainProc
        {
            public StartUp() : base(null, new EventProc())
            {
            }

            public void Init()
            {
                w_Init();
            }
        }

        [Fact]
        public void InitReadsPaletteFontsAndCursorsFromTheDataFile()
        {
            ParamsContainer.V_CUR_DIRECTORY = TestPlatform.FilesFolder();
            var sound = new TestPlatform.Sound();
            MainProc.Display = new TestPlatform.Screen();
            // Display, sound and music player are set before Init, which reads the data from the
            // folder set above.
            SoundProc.Init(sound);
            s_MusicStruct.mp = sound;

            new StartUp().Init();

            // 768 bytes is 256 colours of 3 bytes each.
            Assert.Equal(768, PaletteProc.V_PALETTE.Size);
            Assert.Equal(7, TextProc.V_FONT.Height);
            Assert.Equal(6, TextProc.V_FONT_2.Height);
            Assert.Equal(8, VideoProc.V_CURSOR_CUR.BodyPtr.SizeX);
            Assert.Equal(64, VideoProc.V_CURSOR_CUR.BodyPtr.BodyPtr.Size);
        }

        [Fact]
        public void ALanguageFileMayNameAWindowsCodePage()
        {
            new StartUp();
            string file = Path.Combine(Path.GetTempPath(), "winwar-1251.ini");
            File.WriteAllText(file, "[language]\nname=Test\ncodepage=windows-1251\n[menu]\nQuit=\u0412\u044b\u0445\u043e\u0434\n");

            var local = new CustomLocal(file);

            // The expected bytes are the windows-1251 encoding of the Quit text, so a wrong
            // codepage would give other bytes.
            Assert.Equal(new byte[] { 0xC2, 0xFB, 0xF5, 0xEE, 0xE4 }, local.GetEncoding().GetBytes(local.GetMenu("Quit")));
        }
    }
}
