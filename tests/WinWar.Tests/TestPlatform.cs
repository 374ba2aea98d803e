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

        internal class Sound : ISoundDriver, IMusicPlayer
        {
            public int Volume;

            public void SetVolume(int volume)
            {
                Volume = volume;
            }

            public s_SoundChannel CreateChannel()
            {
                return null;
            }

            public void Play(Stream stream)
            {
            }

            public void Stop()
            {
            }
        }

        /// <summary>
        /// A new files folder holding a copy of stubs/DATA, so what the game writes stays out of
        /// stubs/.
        /// </summary>
        internal static string FilesFolder()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "DATA")))
            {
                dir = dir.Parent;
            }
            string folder = Path.Combine(Path.GetTempPath(), "winwar-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "DATA"));
            foreach (string file in Directory.GetFiles(Path.Combine(dir.FullName, "stubs", "DATA")))
            {
                File.Copy(file, Path.Combine(folder, "DATA", Path.GetFileName(file)));
            }
            return folder;
        }
    }
}
