using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace WinWar.Core
{
    /// <summary>
    /// The C runtime helpers the game calls, under their C names.
    /// </summary>
    internal class SystemProc
    {
        private static Random _random = new Random();

        internal static void memset_(WarStream dest, int count, int value)
        {
            Array.Fill(dest.Body, (byte)value, 0, Math.Min(count, dest.Body.Length));
        }

        /// <summary>
        /// Copies count bytes of src to the screen, starting at screen offset dest.
        /// </summary>
        internal static void memcpy_(int dest, int count, WarStream src)
        {
            Array.Copy(src.Body, 0, MainProc.Display.Body, dest, count);
        }

        internal static void ArrayCopy(WarStream src, WarStream dest, int count)
        {
            ArrayCopy(src, 0, dest, 0, count);
        }

        /// <summary>
        /// Offsets count from each stream's own start, which for a view into a shared body is its
        /// base offset.
        /// </summary>
        internal static void ArrayCopy(WarStream src, int srcOffset, WarStream dest, int destOffset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                dest.WriteByte(destOffset + i, src.ReadByte(srcOffset + i));
            }
        }

        /// <summary>
        /// Formats like C: each %d, %u or %s takes the next argument.
        /// </summary>
        internal static string sprintf_(string format, params object[] args)
        {
            int index = 0;
            return Regex.Replace(format, "%[dus]", m => Convert.ToString(args[index++]));
        }

        /// <summary>
        /// A number from 0 to 32767, like C's rand.
        /// </summary>
        internal static uint rand_()
        {
            return (uint)_random.Next(32768);
        }

        /// <summary>
        /// Seconds since 1970, like C's time.
        /// </summary>
        internal static uint time()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The clock in hundredths of a second, like the DOS clock.
        /// </summary>
        internal static int j___clock_()
        {
            return (int)(Environment.TickCount64 / 10);
        }

        internal static void j___delay_(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// There are no DOS interrupts on this platform: the mouse driver calls have no effect.
        /// </summary>
        internal static void int386_(Interrupts interrupt, int eax, int edx)
        {
        }
    }
}
