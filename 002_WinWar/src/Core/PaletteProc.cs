/*
 * Keeps four 768-byte colour buffers and sends ranges of them to the video palette through
 * w_RegisterSysPalette. During fades, V_SYS_PALETTE1 holds the start colours and V_PALETTE2 the
 * target colours. V_SYS_PALETTE2 holds the colours being shown, and w_MakeFadeEffect writes its
 * blend of the other two into it. w_FadeIn and w_FadeOut prepare those buffers in opposite
 * directions and then run the same blend loop. sub_33324 rotates colour ranges in V_SYS_PALETTE2
 * on per-animation timers and registers only the span that changed.
 */
using WinWar.Core.VideoSystem;
using WinWar.Game;

namespace WinWar.Core
{
    public class PaletteProc
    {
        /// <summary>
        /// Each buffer holds 256 colours as 3-byte triples, so colour n starts at byte 3 * n.
        /// </summary>
        public static WarStream V_PALETTE = new WarStream(768);
        internal static WarStream V_PALETTE2 = new WarStream(768);
        internal static WarStream V_SYS_PALETTE1 = new WarStream(768);
        internal static WarStream V_SYS_PALETTE2 = new WarStream(768);
        /// <summary>
        /// Set to 0 when w_FadeIn finishes and to 1 when w_FadeOut finishes.
        /// </summary>
        internal static int V_IS_FADE_FREE = 0;

        /// <summary>
        /// Registers colorCount colours starting at index firstColor, which is 3 * colorCount bytes
        /// from byte offset 3 * firstColor. For example, firstColor = 16 and colorCount = 4 copies
        /// bytes 48 to 59.
        /// </summary>
        public static void w_RegisterPalette(int firstColor, WarStream palette, int colorCount)
        {
            int offset = firstColor * 3;
            int byteCount = colorCount * 3;

            // Both system buffers take the new colours, so the next fade or palette animation
            // starts from the registered colours.
            SystemProc.ArrayCopy(palette, offset, V_SYS_PALETTE1, offset, byteCount);
            SystemProc.ArrayCopy(palette, offset, V_SYS_PALETTE2, offset, byteCount);
            // w_RegisterSysPalette reads from palette.Position rather than from firstColor, so the
            // position must point at the first triple being sent.
            palette.Position = offset;
            w_RegisterSysPalette(palette, firstColor, colorCount);
        }

        internal static void w_FadeIn(int steps)
        {
            // The shown colours become the fade target. Both system buffers are then zeroed
            // through w_RegisterPalette, so the blend starts from all-zero colours and those are
            // on screen before layer 2 is switched off and redrawn.
            SystemProc.ArrayCopy(V_SYS_PALETTE2, V_PALETTE2, 768);
            SystemProc.memset_(V_SYS_PALETTE2, 768, 0);
            w_RegisterPalette(0, V_SYS_PALETTE2, 256);
            VideoProc.V_VIDEOLAYERS[2].Active = false;
            VideoProc.w_ProcessScreenImages();

            // Steps run from 0 to steps inclusive, so the last step lands exactly on the target.
            // steps must not be 0, because it is the divisor.
            for (int i = 0; i <= steps; i++)
            {
                w_MakeFadeEffect(0, i, steps, 255);
            }

            V_IS_FADE_FREE = 0;
        }

        internal static void w_FadeOut(int steps)
        {
            // The shown colours become the blend start in V_SYS_PALETTE1, and the zeroed
            // V_PALETTE2 is the target, so the last step sends all-zero colours.
            SystemProc.ArrayCopy(V_SYS_PALETTE2, V_SYS_PALETTE1, 768);
            SystemProc.memset_(V_PALETTE2, 768, 0);

            for (int i = 0; i <= steps; i++)
            {
                w_MakeFadeEffect(0, i, steps, 255);
            }

            VideoProc.V_VIDEOLAYERS[2].Active = true;
            VideoProc.w_ProcessScreenImages();
            // Registering V_SYS_PALETTE1 after the redraw puts the pre-fade colours back on screen
            // and copies them into V_SYS_PALETTE2 again.
            w_RegisterPalette(0, V_SYS_PALETTE1, 256);
            V_IS_FADE_FREE = 1;
        }

        /// <summary>
        /// Linear blend: src + (dst - src) * step / steps per channel. For example, src 200, dst 0,
        /// step 1 of 4 gives 200 - 50 = 150.
        /// </summary>
        internal static void w_MakeFadeEffect(int colorStart, int step, int steps, int colorEnd)
        {
            int delta;

            for (int i = colorStart; i <= colorEnd; i++)
            {
                int offset = i * 3;
                // Integer division truncates toward zero. At step == steps the delta is the whole
                // difference, so the result equals the target byte and stays within 0 to 255.
                delta = (V_PALETTE2.Body[offset] - V_SYS_PALETTE1.Body[offset]) * step / steps;
                V_SYS_PALETTE2.Body[offset] = (byte)(V_SYS_PALETTE1.Body[offset] + delta);
                delta = (V_PALETTE2.Body[offset + 1] - V_SYS_PALETTE1.Body[offset + 1]) * step / steps;
                V_SYS_PALETTE2.Body[offset + 1] = (byte)(V_SYS_PALETTE1.Body[offset + 1] + delta);
                delta = (V_PALETTE2.Body[offset + 2] - V_SYS_PALETTE1.Body[offset + 2]) * step / steps;
                V_SYS_PALETTE2.Body[offset + 2] = (byte)(V_SYS_PALETTE1.Body[offset + 2] + delta);
            }

            // Set the position because w_RegisterSysPalette reads from it.
            V_SYS_PALETTE2.Position = colorStart * 3;
            w_RegisterSysPalette(V_SYS_PALETTE2, colorStart, colorEnd - colorStart + 1);
        }

        /// <summary>
        /// Sends colorCount triples from palette.Position to the video palette, starting at colour
        /// firstColor. colorCount must be at least 1, because a count of 0 never reaches 0 again in
        /// the do-while.
        /// </summary>
        internal static void w_RegisterSysPalette(WarStream palette, int firstColor, int colorCount)
        {
            VideoPalette.Instance.SetIndex(firstColor);
            int count = colorCount * 3;
            // Reads use a local index, so palette.Position is left unchanged.
            int position = palette.Position;

            do
            {
                var value = palette.Body[position];
                position++;
                VideoPalette.Instance.WriteVal(value);
                count--;
            } while (count != 0);
        }

        internal static void sub_33324()
        {
            // The range starts inverted (256 above 0), so if no animation fires, the check after
            // the loop returns without sending anything.
            int lastColor = 0;
            int firstColor = 256;

            for (int i = 0; i < 16; i++)
            {
                s_PaletteAnimation animation = LevelProc.V_LEVEL_DATA.Heap.stru_628A0[i];

                if (animation.ColorAnimation != 0)
                {
                    animation.TimerCnt--;

                    // TimerCnt counts down each tick. An animation acts only on the tick it
                    // reaches 0 and then reloads from TimerMax.
                    if (animation.TimerCnt != 0) { continue; }

                    animation.TimerCnt = animation.TimerMax;

                    if (animation.field_7 != null)
                    {
                        sub_33220(i);
                    }
                    else
                    {
                        // Rotates colours StartColor to EndColor up by one, with the end colour
                        // wrapping to the start. For example, start 4 and end 6 copies bytes 12 to
                        // 17 to 15 to 20, then puts the saved colour 6 at bytes 12 to 14.
                        int col = animation.EndColor * 3;
                        byte[] tmpBuffer = new byte[3];
                        tmpBuffer[0] = V_SYS_PALETTE2.ReadByte(col);
                        tmpBuffer[1] = V_SYS_PALETTE2.ReadByte(col + 1);
                        tmpBuffer[2] = V_SYS_PALETTE2.ReadByte(col + 2);

                        if (animation.StartColor <= animation.EndColor)
                        {
                            int cnt = (animation.EndColor - animation.StartColor) * 3;
                            byte[] buffer = new byte[cnt];

                            for (int j = 0; j < cnt; j++)
                            {
                                buffer[j] = V_SYS_PALETTE2.ReadByte(animation.StartColor * 3 + j);
                            }

                            for (int j = 0; j < cnt; j++)
                            {
                                V_SYS_PALETTE2.WriteByte(animation.StartColor * 3 + j + 3, buffer[j]);
                            }
                        }

                        int c = animation.StartColor * 3;
                        V_SYS_PALETTE2.WriteByte(c, tmpBuffer[0]);
                        V_SYS_PALETTE2.WriteByte(c + 1, tmpBuffer[1]);
                        V_SYS_PALETTE2.WriteByte(c + 2, tmpBuffer[2]);
                    }

                    // Widen the span to cover every animation that fired this tick, so a single
                    // register call sends all of them.
                    if (lastColor < animation.EndColor)
                    {
                        lastColor = animation.EndColor;
                    }

                    if (firstColor > animation.StartColor)
                    {
                        firstColor = animation.StartColor;
                    }
                }
            }

            if (firstColor > lastColor) { return; }

            int count = lastColor - firstColor + 1;
            V_SYS_PALETTE2.Position = firstColor * 3;
            w_RegisterSysPalette(V_SYS_PALETTE2, firstColor, count);
        }

        private static void sub_33220(int index)
        {
        }
    }
}
