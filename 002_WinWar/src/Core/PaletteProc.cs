using WinWar.Core.VideoSystem;
using WinWar.Game;

namespace WinWar.Core
{
    /// <summary>
    /// Palettes are 256 RGB triples, which is 768 bytes. SYS_PALETTE1 is the source and PALETTE2
    /// the target of a fade. SYS_PALETTE2 is what gets sent to the video palette.
    /// </summary>
    public class PaletteProc
    {
        public static WarStream V_PALETTE = new WarStream(768);
        internal static WarStream V_PALETTE2 = new WarStream(768);
        internal static WarStream V_SYS_PALETTE1 = new WarStream(768);
        internal static WarStream V_SYS_PALETTE2 = new WarStream(768);
        internal static int V_IS_FADE_FREE = 0;

        /// <summary>
        /// Registers edx colours starting at index eax, which is 3 * edx bytes from byte offset 3 *
        /// eax. For example, eax = 16 and edx = 4 copies bytes 48 to 59.
        /// </summary>
        public static void w_RegisterPalette(int eax, WarStream ebx, int edx)
        {
            int i;
            int count;
            int edx2 = edx * 3;

            i = eax;
            count = eax * 3;
            SystemProc.ArrayCopy(ebx, count, V_SYS_PALETTE1, count, edx2);
            SystemProc.ArrayCopy(ebx, count, V_SYS_PALETTE2, count, edx2);
            edx2 = i;
            ebx.Position = count;
            w_RegisterSysPalette(ebx, edx2, edx);
        }

        internal static void w_FadeIn(int edi)
        {
            // Saves the current palette as the fade target, then shows all black before the screen
            // is redrawn, so the image never appears at full brightness.
            SystemProc.ArrayCopy(V_SYS_PALETTE2, V_PALETTE2, 768);
            SystemProc.memset_(V_SYS_PALETTE2, 768, 0);
            w_RegisterPalette(0, V_SYS_PALETTE2, 256);
            VideoProc.V_VIDEOLAYERS[2].Active = false;
            VideoProc.w_ProcessScreenImages();

            // Steps run from 0 to edi inclusive, so the last step lands exactly on the target. edi
            // must not be 0, because it is the divisor.
            for (int i = 0; i <= edi; i++)
            {
                w_MakeFadeEffect(0, i, edi, 255);
            }

            V_IS_FADE_FREE = 0;
        }

        internal static void w_FadeOut(int edi)
        {
            // Fades from the current palette toward black, then restores SYS_PALETTE1 after the
            // redraw.
            SystemProc.ArrayCopy(V_SYS_PALETTE2, V_SYS_PALETTE1, 768);
            SystemProc.memset_(V_PALETTE2, 768, 0);

            for (int i = 0; i <= edi; i++)
            {
                w_MakeFadeEffect(0, i, edi, 255);
            }

            VideoProc.V_VIDEOLAYERS[2].Active = true;
            VideoProc.w_ProcessScreenImages();
            w_RegisterPalette(0, V_SYS_PALETTE1, 256);
            V_IS_FADE_FREE = 1;
        }

        /// <summary>
        /// Linear blend: src + (dst - src) * ebx / ecx per channel. For example, src 200, dst 0,
        /// step 1 of 4 gives 200 - 50 = 150.
        /// </summary>
        internal static void w_MakeFadeEffect(int colorStart, int ebx, int ecx, int colorEnd)
        {
            int ecx2;
            int colorStart2 = colorStart;
            int colorEnd2 = colorEnd;
            int ebx2 = ebx;
            int ecx3 = ecx;

            for (int i = colorStart; i <= colorEnd2; i++)
            {
                ebx = i * 3;
                ecx2 = ebx2;
                ecx = (V_PALETTE2.Body[ebx] - V_SYS_PALETTE1.Body[ebx]) * ecx2 / ecx3;
                V_SYS_PALETTE2.Body[ebx] = (byte)(V_SYS_PALETTE1.Body[ebx] + ecx);
                ecx = (V_PALETTE2.Body[ebx + 1] - V_SYS_PALETTE1.Body[ebx + 1]) * ecx2 / ecx3;
                V_SYS_PALETTE2.Body[ebx + 1] = (byte)(V_SYS_PALETTE1.Body[ebx + 1] + ecx);
                ecx = (V_PALETTE2.Body[ebx + 2] - V_SYS_PALETTE1.Body[ebx + 2]) * ecx2 / ecx3;
                V_SYS_PALETTE2.Body[ebx + 2] = (byte)(V_SYS_PALETTE1.Body[ebx + 2] + ecx);
            }

            V_SYS_PALETTE2.Position = colorStart2 * 3;
            w_RegisterSysPalette(V_SYS_PALETTE2, colorStart2, colorEnd2 - colorStart2 + 1);
        }

        /// <summary>
        /// Sends arg_8 triples from arg_0.Position to the video palette, starting at colour arg_4.
        /// arg_8 must be at least 1, because a count of 0 never reaches 0 again in the do-while.
        /// </summary>
        internal static void w_RegisterSysPalette(WarStream arg_0, int arg_4, int arg_8)
        {
            VideoPalette.Instance.SetIndex(arg_4);
            int count = arg_8 * 3;
            int stream_pos = arg_0.Position;

            do
            {
                var s = arg_0.Body[stream_pos];
                stream_pos++;
                VideoPalette.Instance.WriteVal(s);
                count--;
            } while (count != 0);
        }

        /// <summary>
        /// Colour-cycling tick for up to 16 animations. Each due animation rotates its colour range
        /// by one entry. Only the span covering all changed colours is re-registered.
        /// </summary>
        internal static void sub_33324()
        {
            int dword_32F77 = 0;
            int dword_32F74 = 256;

            for (int i = 0; i < 16; i++)
            {
                s_PaletteAnimation animation = LevelProc.V_LEVEL_DATA.Heap.stru_628A0[i];

                if (animation.ColorAnimation != 0)
                {
                    animation.TimerCnt--;

                    if (animation.TimerCnt != 0) { continue; }

                    animation.TimerCnt = animation.TimerMax;

                    if (animation.filed_7 != null)
                    {
                        sub_33220(i);
                    }
                    else
                    {
                        int col = animation.EndColor * 3;
                        byte[] tmpBuffer = new byte[3];
                        tmpBuffer[0] = V_SYS_PALETTE2.ReadByte(col);
                        tmpBuffer[1] = V_SYS_PALETTE2.ReadByte(col + 1);
                        tmpBuffer[2] = V_SYS_PALETTE2.ReadByte(col + 2);

                        // Shifts colours Start to End-1 up by one slot, copying through a buffer
                        // because the ranges overlap. The saved End colour then wraps into Start.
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

                    if (dword_32F77 < animation.EndColor)
                    {
                        dword_32F77 = animation.EndColor;
                    }

                    if (dword_32F74 > animation.StartColor)
                    {
                        dword_32F74 = animation.StartColor;
                    }
                }
            }

            // Nothing changed this tick, so the hardware palette is left alone.
            if (dword_32F74 > dword_32F77) { return; }

            int count = dword_32F77 - dword_32F74 + 1;
            V_SYS_PALETTE2.Position = dword_32F74 * 3;
            w_RegisterSysPalette(V_SYS_PALETTE2, dword_32F74, count);
        }

        private static void sub_33220(int eax)
        {
        }
    }
}
