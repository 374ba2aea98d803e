using System.IO;
using WinWar.Core;
using WinWar.Core.Core.Sound;
using WinWar.Core.Platforms;
using Xunit;

// The engine keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinWar.Tests
{
    /// <summary>
    /// What the platform hands the engine, for the tests: a screen and sound sinks that keep what
    /// they are given, and the folder of the placeholder data file.
    /// </summary>
    internal static class TestPlatform
    {
        internal class Screen : DisplayBase
        {
            public int Redraws;

            public Screen() : base(320, 200) {}

            public override void Redraw()
            {
                Redraws++;
            }
        }

        internal class Channel : s_SoundChannel
        {
            public MemoryStream Played;

            public override bool IsPlaying => false;

            protected override void PlaySound(Stream sound)
            {
                sound.Position = 0;
                Played = new MemoryStream();
                sound.CopyTo(Played);
            }

            protected override void Stop()
            {
            }
        }

        internal class Sound : ISoundDriver, IMusicPlayer
        {
            public int Volume;
            public int MusicVolume;
            public Channel Channel = new Channel();

            void ISoundDriver.SetVolume(int volume)
            {
                Volume = volume;
            }

            void IMusicPlayer.SetVolume(int volume)
            {
                MusicVolume = volume;
            }

            public s_SoundChannel CreateChannel()
            {
                return Channel;
            }

            public void Play(Stream stream)
            {
            }

            public void Stop()
            {
            }
        }

        /// <summary>
        /// The repository's stubs folder, where the game's sound setup (CONFIG.WAR) is.
        /// </summary>
        internal static string Stubs()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "DATA")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "stubs");
        }

        /// <summary>
        /// A new files folder holding a copy of stubs/DATA, so what the game writes stays out of
        /// stubs/.
        /// </summary>
        internal static string FilesFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "winwar-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "DATA"));
            foreach (string file in Directory.GetFiles(Path.Combine(Stubs(), "DATA")))
            {
                File.Copy(file, Path.Combine(folder, "DATA", Path.GetFileName(file)));
            }
            return folder;
        }
    }
}
