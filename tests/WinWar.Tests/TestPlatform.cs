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
        /// The stubs folder, which holds DATA/DATA.WAR.
        /// </summary>
        internal static string StubsFolder()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "DATA")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "stubs");
        }
    }
}
