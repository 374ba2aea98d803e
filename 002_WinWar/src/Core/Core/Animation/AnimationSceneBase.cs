/*
 * Plays scripted sequences of FLIC movies, with palette fades, sounds, and scrolling or timed
 * title text. w_ExecDrawProc installs timer and input listeners, allocates two 64000-byte screen
 * buffers and steps through an AnimationData array, dispatching each entry through ExecAniProc. A
 * step that returns false ends the script, and a step can change the script index through its ref
 * argument so that it runs again. Every wait loop calls sub_22C50, which pumps events so that
 * w_Ani_TimerHandler sets V_ANIM_TIMER_TICK and advances titles, and w_Ani_InputHandler sets
 * V_ANIM_BREAK. Frames are decoded into V_SCREEN_BUF2, which w_RefreshScreen passes on using the
 * layout computed when the movie was opened.
 */
using System;
using System.Threading;
using WinWar.Core.Animation;
using WinWar.Core.Common;
using WinWar.Core.Core.Events;
using WinWar.Flic;
using WinWar.Core.VideoSystem;
using WinWar.New;

namespace WinWar.Core.Core.Animation
{
    internal abstract partial class AnimationSceneBase : BusinessUnitLight
    {
        /// <summary>
        /// Index into V_MOVIE_FILES used by w_Ani_OpenMovieFile; a value outside 0 to 32 makes the
        /// array access throw IndexOutOfRangeException.
        /// </summary>
        protected int V_SELECTED_MOVIE_FILE;
        protected bool V_NEED_INTRO_SOUND;
        /// <summary>
        /// Counts timer ticks since w_ExecDrawProc reset it; w_Ani_MoveTitlesUp starts the intro
        /// sound only once this passes 20.
        /// </summary>
        protected int V_CUR_INTRO_FRAME;
        /// <summary>
        /// Row that the bottom edge of video layer 13 must reach for w_Ani_MoveTitlesUp to stop
        /// scrolling; the comparison is for exact equality.
        /// </summary>
        protected int V_TITLES_Y_LIMIT;
        /// <summary>
        /// Offset and byte count handed to memcpy_ with V_SCREEN_BUF2 on each refresh;
        /// w_Ani_OpenMovieFile sets them to centre the movie and w_Ani_SetupTitlesFont widens them
        /// to take in the title rows.
        /// </summary>
        int V_MOVIE_VIDEO_ADDR;
        /// <summary>
        /// Number of final frames over which w_Ani_PlayFullFlic fades the palette; -1, set on every
        /// open, turns the fade off.
        /// </summary>
        int fadeOutFrames;
        int V_MOVIE_VIDEO_LENGTH;
        bool V_IS_TITLES_ON;
        /// <summary>
        /// Set by w_Ani_InputHandler; every playback and wait loop returns early when it is set,
        /// and w_ExecDrawProc then stops the script and returns it.
        /// </summary>
        bool V_ANIM_BREAK;
        /// <summary>
        /// Set on each timer event and cleared by whichever loop consumes it, so every frame,
        /// scroll step and fade step waits for one tick.
        /// </summary>
        bool V_ANIM_TIMER_TICK;
        internal bool V_IS_VIDEO_FINISHED;
        /// <summary>
        /// Second work buffer passed to the FLIC decoder alongside V_SCREEN_BUF2; both are
        /// allocated and freed inside w_ExecDrawProc.
        /// </summary>
        WarStream V_SCREEN_BUF1;
        WarStream V_SCREEN_BUF2;
        int V_CUR_FRAME;
        /// <summary>
        /// One-shot flag: when nonzero, the next w_Ani_OpenMovieFile keeps the current copy offset
        /// and length instead of recentring, and resets the flag.
        /// </summary>
        int keepVideoLayout;
        /// <summary>
        /// Index of the last V_INTRO_TITLES entry consumed; w_Ani_SetupTitlesFont sets it to -1 so
        /// the first read is entry 0.
        /// </summary>
        int V_INTRO_TITLES_POS;
        int titleLineHeight;
        /// <summary>
        /// Timer ticks left before the next V_INTRO_TITLES entry is taken.
        /// </summary>
        int titleTicksLeft;
        /// <summary>
        /// Slot of V_INTRO_TITLES_BUF that the next title line is written to.
        /// </summary>
        int V_INTRO_TITLES_BUF_POS;
        bool V_MOVIE_FILE_OPENED;
        LocalizationStream V_INTRO_TITLES_TEXT;
        protected bool showMovie = true;

        protected AnimationSceneBase(EventProc eventManager) : base(eventManager)
        {}

        /// <summary>
        /// Timed title script in which Time is the number of timer ticks to wait after a line is
        /// shown. A Time of 0 shows the next entry in the same tick, so consecutive 0 entries build
        /// up a block of lines, and -1 switches titles off. An empty text clears all three slots
        /// and the screen below the movie. For example, "In the Age of Chaos..." holds for 91
        /// ticks, and then the empty 7-tick entry clears it.
        /// </summary>
        private static s_TitleLine[] V_INTRO_TITLES = {
                new s_TitleLine(  0, " "),
                new s_TitleLine( 91, "In the Age of Chaos two factions battled for dominance."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "The kingdom of Azeroth was a prosperous one."),
                new s_TitleLine(  0, "The humans who dwelled there turned the land"),
                new s_TitleLine(154, "into a paradise."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "The Knights of Stormwind and the Clerics of Northshire"),
                new s_TitleLine(  0, "Abbey roamed far and wide, serving the King's people"),
                new s_TitleLine(175, "with honor and justice."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "The well trained armies of the King maintained"),
                new s_TitleLine(119, "a lasting peace for many generations."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, " "),
                new s_TitleLine( 42, "Then came the Orcish hordes..."),
                new s_TitleLine( -1, String.Empty),
                new s_TitleLine(  0, " "),
                new s_TitleLine(  0, "No one knew where these creatures came from, and none"),
                new s_TitleLine(147, "were prepared for the terror that they spawned."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "Their warriors wielded axe and spear with deadly"),
                new s_TitleLine(  0, "proficiency, while others rode dark wolves as black"),
                new s_TitleLine(161, "as the moonless night."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "Unimagined were the destructive powers"),
                new s_TitleLine(  0, "of their evil magiks, derived from"),
                new s_TitleLine(133, "the fires of the underworld."),
                new s_TitleLine( -1, String.Empty),
                new s_TitleLine(  0, "With an ingenious arsenal of weaponry and powerful"),
                new s_TitleLine(  0, "these two forces collide in a contest of cunning,"),
                new s_TitleLine(175, "intellect and brute strength"),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, "with the victor claiming dominance over"),
                new s_TitleLine( 91, "the whole of Azeroth."),
                new s_TitleLine(  7, String.Empty),
                new s_TitleLine(  0, " "),
                new s_TitleLine( 56, "Welcome to the World of Warcraft."),
                new s_TitleLine( -1, String.Empty)
            };

        /// <summary>
        /// Start offsets of the wrapped lines in V_INTRO_TITLES_TEXT, shared by all instances; a 0
        /// entry after the first marks the end, and no marker is written when there are 100 lines.
        /// </summary>
        static int[] textLineOffsets = new int[100];

        /// <summary>
        /// Up to three title lines drawn under the movie by w_RefreshScreen; their centred x
        /// positions are kept in the parallel array below.
        /// </summary>
        private string[] V_INTRO_TITLES_BUF = new string[3];
        private int[] V_INTRO_TITLES_BUF_X = new int[3];

        private static s_ImageRectangle titlesTextRect = new s_ImageRectangle(40, 170, 0, 0, 240, 0);

        /// <summary>
        /// Plays one movie of V_MOVIE_FILES through from its first frame.
        /// </summary>
        protected void w_PlayMovie(int movie)
        {
            // Ani_SelectMovieFile also opens the file, so no separate open step is needed;
            // Ani_Stop returns false, which ends the script and marks the video finished.
            w_ExecDrawProc(new[]
            {
                new AnimationData(AnimprocId.Ani_SelectMovieFile, movie),
                new AnimationData(AnimprocId.Ani_ShowOframe1),
                new AnimationData(AnimprocId.Ani_PlayFullFlic),
                new AnimationData(AnimprocId.Ani_CloseMovieFile),
                new AnimationData(AnimprocId.Ani_Stop)
            }, true);
        }

        protected bool w_ExecDrawProc(AnimationData[] data, bool clearScreen)
        {
            // These flags are reset on every run; the tick flag starts true so the first frame
            // does not wait a full tick.
            V_ANIM_BREAK = false;
            V_ANIM_TIMER_TICK = true;
            V_IS_VIDEO_FINISHED = false;

            // Replaces the caller's listeners and queued events, so only the animation handlers
            // below react while the script runs.
            EventManager.w_Events_ClearListeners();
            EventManager.w_Events_ClearQueue();

            EventManager.V_INPUT_LISTENERS[(int)ListenerTypeEnum.LeftButtonDown] = w_Ani_InputHandler;
            EventManager.V_INPUT_LISTENERS[(int)ListenerTypeEnum.RightButtonDown] = w_Ani_InputHandler;
            EventManager.V_INPUT_LISTENERS[(int)ListenerTypeEnum.Keyboard] = w_Ani_InputHandler;
            EventManager.V_INPUT_LISTENERS[(int)ListenerTypeEnum.Timer] = w_Ani_TimerHandler;

            V_CUR_INTRO_FRAME = 0;
            // Each buffer holds one 320 by 200 byte screen; BUF2 is zeroed so any area that movies
            // and titles do not draw stays 0.
            V_SCREEN_BUF1 = MemoryProc.w_AllocMemoryBuf(64000);
            V_SCREEN_BUF2 = MemoryProc.w_AllocMemoryBuf(64000);
            SystemProc.memset_(V_SCREEN_BUF2, 64000, 0);
            V_IS_TITLES_ON = false;
            // Makes the intro image, backed by BUF2, the current image for the text routines.
            V_INTRO_IMG.BodyPtr = V_SCREEN_BUF2;
            ParamsContainer.V_IMAGE_PTR = V_INTRO_IMG;
            TextProc.V_CUR_FONT_PTR = TextProc.V_FONT;
            TextProc.w_SetTextColor(243);
            keepVideoLayout = 0;

            // The loop's own increment runs after a step has changed i through its ref argument,
            // so a step that decrements i runs again next.
            for (int i = 0; i < data.Length; i++)
            {
                if (V_ANIM_BREAK)
                {
                    break;
                }
                var dataItem = data[i];
                bool execRes = ExecAniProc(dataItem, ref i);
                // Pumps events after every step so the input and timer handlers stay current
                // between steps.
                sub_22C50();
                if (!execRes)
                {
                    break;
                }
            }

            // Closes a movie left open by a script that stopped, or was interrupted, before
            // Ani_CloseMovieFile.
            if (V_MOVIE_FILE_OPENED)
            {
                V_MOVIE_FILE_OPENED = false;
                _file.w_FlicFile_Close();
            }

            MemoryProc.w_FreeMemory(V_SCREEN_BUF1);
            MemoryProc.w_FreeMemory(V_SCREEN_BUF2);
            // The display is blanked only when the user interrupted and the caller asked for it.
            if (V_ANIM_BREAK & clearScreen)
            {
                SystemProc.memset_(MainProc.Display, 64000, 0);
            }

            // True means the script was interrupted by input.
            return V_ANIM_BREAK;
        }

        WarImage V_INTRO_IMG = new WarImage(320, 200, null);

        /// <summary>
        /// Per-byte decrement used by w_FadeOutStep, filled by w_Ani_SetupFadeOut.
        /// </summary>
        WarStream fadeStepPalette = new WarStream(720);

        /// <summary>
        /// Word-wraps the zero-terminated text in V_INTRO_TITLES_TEXT in place to textWidthPx
        /// pixels. Each line is extended word by word: a 0 is written temporarily at the word end
        /// to measure the prefix, and when the prefix is too wide the 0 moves to the previous
        /// word's end. Line start offsets go into textLineOffsets.
        /// </summary>
        private void WrapTitlesText(int textWidthPx)
        {
            var lineCount = 0;
            V_INTRO_TITLES_TEXT.Position = 0;
            var lineIndex = 0;
            while (V_INTRO_TITLES_TEXT.ReadByte(V_INTRO_TITLES_TEXT.Position) != 0)
            {
                // Leading spaces, including the one left after a break, are skipped so a line
                // never starts with a space.
                while (V_INTRO_TITLES_TEXT.ReadByte(V_INTRO_TITLES_TEXT.Position) == ' ')
                {
                    V_INTRO_TITLES_TEXT.Position++;
                }

                int wordEnd = V_INTRO_TITLES_TEXT.Position;
                textLineOffsets[lineIndex] = V_INTRO_TITLES_TEXT.Position;
                lineIndex++;
                lineCount++;

                while (true)
                {
                    int prevWordEnd = wordEnd;
                    wordEnd++;

                    // Scans to the next space or terminator; starting one byte past the previous
                    // end skips the space between words.
                    while (V_INTRO_TITLES_TEXT.ReadByte(wordEnd) != ' ' && V_INTRO_TITLES_TEXT.ReadByte(wordEnd) != 0)
                    {
                        wordEnd++;
                    }

                    var savedChar = V_INTRO_TITLES_TEXT.ReadByte(wordEnd);
                    V_INTRO_TITLES_TEXT.WriteByte(wordEnd, 0);
                    // The result of w_GetTextCenterOffset is compared against the width, so it
                    // serves here as the string's pixel width.
                    if (TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, V_INTRO_TITLES_TEXT.ReadString(V_INTRO_TITLES_TEXT.Position)) > textWidthPx)
                    {
                        V_INTRO_TITLES_TEXT.WriteByte(wordEnd, savedChar);
                        // Restores the measured word and ends the line at the previous word, so
                        // the next line starts after that space.
                        V_INTRO_TITLES_TEXT.WriteByte(prevWordEnd, 0);
                        V_INTRO_TITLES_TEXT.Position = prevWordEnd + 1;
                        break;
                    }

                    // The whole remaining text fits on this line, so the outer loop ends on the
                    // terminator.
                    if (savedChar == 0)
                    {
                        V_INTRO_TITLES_TEXT.Position = wordEnd;
                        break;
                    }

                    V_INTRO_TITLES_TEXT.WriteByte(wordEnd, savedChar);
                }
            }

            if (lineCount < 100)
            {
                textLineOffsets[lineCount] = 0;
            }
        }

        /// <summary>
        /// Loads localised text resource resourceId into a fresh 4096-byte stream and wraps it to
        /// 240 pixels, filling textLineOffsets for sub_1C10C.
        /// </summary>
        protected void sub_1C2BC(int resourceId)
        {
            V_INTRO_TITLES_TEXT = new LocalizationStream(4096);
            LocalizationProvider.SelectedLocal.GetResource(V_INTRO_TITLES_TEXT, resourceId);
            WrapTitlesText(240);
        }

        protected void sub_1C2F4()
        {
            MemoryProc.w_FreeMemory(V_INTRO_TITLES_TEXT);
        }

        /// <summary>
        /// Renders the wrapped text into image, which is registered as video layer 13 with callback
        /// sub_1C0D0; each line is followed by one blank row of font height.
        /// </summary>
        internal void sub_1C10C(ref WarImage image)
        {
            int size = 0;
            if (textLineOffsets != null)
            {
                // Counting starts by skipping entry 0, because the first line's offset is 0 and
                // cannot serve as the end marker.
                do
                {
                    size++;
                } while (textLineOffsets[size] != 0);
            }

            // n lines with a blank row between each need 2n-1 font heights; for example, 3 lines
            // in an 8-pixel font give 40.
            size = ((size * 2) - 1) * TextProc.V_CUR_FONT_PTR.Height;
            titlesTextRect.Height = (short)size;
            // Right and Bottom are inclusive, hence the -1.
            titlesTextRect.Right = (short)(titlesTextRect.Left + titlesTextRect.Width - 1);
            titlesTextRect.Bottom = (short)(titlesTextRect.Top + titlesTextRect.Height - 1);

            // Generate callback from sub_1C0D0
            VideoProc.w_RegisterScreenImage(ref image, 13, -1, titlesTextRect, VideoProc.sub_1C0D0);
            ParamsContainer.V_IMAGE_PTR = image;
            int printed = 0;
            var counter = 0;
            var count = 0;
            if (textLineOffsets != null)
            {

                while (printed < 100)
                {
                    // Lines go at every second font height: y 0, 16 and 32 for an 8-pixel font.
                    int y = TextProc.V_CUR_FONT_PTR.Height * count;
                    TextProc.w_PrintString(0, y, V_INTRO_TITLES_TEXT.ReadString(textLineOffsets[counter]));
                    counter++;
                    count = count + 2;
                    printed++;
                    if (textLineOffsets[counter] == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches one script step, whose result says whether the script goes on; an id that is
        /// not listed throws NotSupportedException.
        /// </summary>
        bool ExecAniProc(AnimationData data, ref int index)
        {
            switch (data.ProcId)
            {
                case AnimprocId.Ani_SelectMovieFile: return w_Ani_SelectMovieFile(data.Args[0]);
                case AnimprocId.Ani_CloseMovieFile: return w_Ani_CloseMovieFile();
                case AnimprocId.Ani_Stop: return w_Ani_Stop();
                case AnimprocId.Ani_ShowOframe1: return w_Ani_ShowOframe1();
                case AnimprocId.Ani_ClearScreen: return w_Ani_ClearScreen();
                case AnimprocId.Ani_PlayFlicFrames: return w_Ani_PlayFlicFrames(data.Args[0]);
                case AnimprocId.Ani_PlayFullFlic: return w_Ani_PlayFullFlic();
                case AnimprocId.Ani_PlaySound: return w_Ani_PlayNextSound(data.Args[0]);
                case AnimprocId.Ani_PlayFlicTillSound: return w_Ani_PlayFlicTillSound();
                case AnimprocId.U9: return sub_231CC();
                case AnimprocId.U10: return sub_231EC();
                case AnimprocId.U11: return sub_2322C();
                case AnimprocId.Ani_MoveTitlesUp: return w_Ani_MoveTitlesUp(ref index);
                case AnimprocId.Ani_StepBack: return w_Ani_StepBack(ref index);
                case AnimprocId.Ani_OpenMovieFile: return w_Ani_OpenMovieFile();
                case AnimprocId.U15: return sub_232EC();
                case AnimprocId.U16: return w_Ani_SetupFadeOut(data.Args[0]);
                case AnimprocId.Ani_WaitStopSound: return w_Ani_WaitStopSound();
                case AnimprocId.Ani_BlockBalette: return w_Ani_BlockPalette();
                case AnimprocId.Ani_MakeDark: return w_Ani_MakeDark();
                case AnimprocId.Ani_FadeIn: return w_Ani_FadeIn(data.Args[0]);
                case AnimprocId.Ani_FadeOut: return w_Ani_FadeOut(data.Args[0]);
                case AnimprocId.Ani_LoadPalette: return w_Ani_LoadPalette(data.Args[0]);
                case AnimprocId.Ani_SetupTitlesFont: return w_Ani_SetupTitlesFont();
                case AnimprocId.U24: return w_Ani_StartTitles();
                case AnimprocId.U25: return w_Ani_PlayWhileTitles();
                case AnimprocId.U26: return w_Ani_KeepVideoLayout();
                case AnimprocId.Ani_StopSound: return w_Ani_StopSound();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps playing frames until w_ShowIntroTitles reaches a -1 entry and turns titles off.
        /// </summary>
        bool w_Ani_PlayWhileTitles()
        {
            while (V_IS_TITLES_ON)
            {
                sub_22C50();
                if (V_ANIM_BREAK)
                {
                    return true;
                }

                // When V_CUR_FRAME equals Frames + 1, w_ShowOframe2 resets the count to 2 so
                // playback loops; otherwise the next frame is decoded.
                if (_file.V_FLIC_HEADER.Frames + 1 == V_CUR_FRAME)
                {
                    if (!w_ShowOframe2())
                    {
                        return false;
                    }
                }
                else
                {
                    if (!w_Ani_ProcessFrame())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        bool w_Ani_KeepVideoLayout()
        {
            keepVideoLayout = 1;
            return true;
        }

        /// <summary>
        /// Fills the title slots from the next V_INTRO_TITLES entries, up to and including the
        /// first with a nonzero time, and blanks the remaining slots. With the table above and
        /// position -1, entries 0 and 1 fill slots 0 and 1, slot 2 is blanked, titleTicksLeft
        /// becomes 91 and V_INTRO_TITLES_BUF_POS becomes 3. The following empty entry then resets
        /// the slot position to 0.
        /// </summary>
        bool w_Ani_StartTitles()
        {
            V_IS_TITLES_ON = true;
            int i = 0;
            do
            {
                V_INTRO_TITLES_POS++;
                titleTicksLeft = V_INTRO_TITLES[V_INTRO_TITLES_POS].Time;
                V_INTRO_TITLES_BUF[i] = V_INTRO_TITLES[V_INTRO_TITLES_POS].TextPointer;
                V_INTRO_TITLES_BUF_X[i] = (320 - TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, V_INTRO_TITLES[V_INTRO_TITLES_POS].TextPointer)) / 2;
                i++;
            } while (titleTicksLeft == 0);

            V_INTRO_TITLES_BUF_POS = i + 1;

            for (; i < 3; i++)
            {
                V_INTRO_TITLES_BUF[i] = string.Empty;
            }

            return true;
        }

        bool w_Ani_StopSound()
        {
            SoundProc.w_StopSound();
            return true;
        }

        bool w_Ani_LoadPalette(int palRes)
        {
            ResourceProc.w_ReadResourceHeader(palRes, 0);
            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
            return true;
        }

        /// <summary>
        /// After this decrement, the script loop's increment lands on this step again, so it
        /// repeats and pumps events each time until V_ANIM_BREAK ends the loop.
        /// </summary>
        bool w_Ani_StepBack(ref int index)
        {
            index--;
            return true;
        }

        /// <summary>
        /// Loops the movie until the sound tracked by SoundProc.dword_5A240 stops. When V_CUR_FRAME
        /// + 1 equals Frames, w_ShowOframe2 sets it back to 2, so a 50-frame movie runs frames 2 to
        /// 49 and wraps.
        /// </summary>
        bool w_Ani_PlayFlicTillSound()
        {
            while (true)
            {
                if (!w_IsAniSoundPlaying())
                {
                    return true;
                }
                sub_22C50();
                if (V_ANIM_BREAK)
                {
                    return true;
                }
                if (V_CUR_FRAME + 1 == _file.V_FLIC_HEADER.Frames)
                {
                    if (!w_ShowOframe2())
                    {
                        return false;
                    }
                }
                else
                {
                    if (!w_Ani_ProcessFrame())
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Plays count frame steps with the same wrap-around as w_Ani_PlayFlicTillSound; each step
        /// waits for a timer tick in w_RefreshScreen.
        /// </summary>
        bool w_Ani_PlayFlicFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                sub_22C50();
                if (V_ANIM_BREAK)
                {
                    return true;
                }
                if (V_CUR_FRAME + 1 == _file.V_FLIC_HEADER.Frames)
                {
                    if (!w_ShowOframe2())
                    {
                        return false;
                    }
                }
                else
                {
                    if (!w_Ani_ProcessFrame())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        bool w_Ani_SelectMovieFile(int arg)
        {
            V_SELECTED_MOVIE_FILE = arg;

            return w_Ani_OpenMovieFile();
        }

        bool w_Ani_CloseMovieFile()
        {
            V_MOVIE_FILE_OPENED = false;
            _file.w_FlicFile_Close();

            return true;
        }

        /// <summary>
        /// Returns false so that w_ExecDrawProc leaves its loop.
        /// </summary>
        bool w_Ani_Stop()
        {
            V_IS_VIDEO_FINISHED = true;

            return false;
        }

        bool w_Ani_ShowOframe1()
        {
            if (!_file.w_Flic_ShowOFrame1())
            {
                return false;
            }

            V_CUR_FRAME = 1;
            w_RefreshScreen();

            return true;
        }

        bool w_ShowOframe2()
        {
            if (!_file.w_Flic_ShowOFrame2())
            {
                return false;
            }

            V_CUR_FRAME = 2;
            w_RefreshScreen();
            return true;
        }

        bool w_Ani_ClearScreen()
        {
            SystemProc.memset_(MainProc.Display, 64000, 0);
            return true;
        }

        private string[] V_MOVIE_FILES = {
            "hintro1.war", "hintro2.war", "ointro1.war", "ointro2.war", "ointro3.war",
            "cave1.war", "cave2.war", "cave3.war", "title.war", "omap01.war",
            "omap02.war", "omap03.war", "omap04.war", "omap05.war", "omap06.war",
            "omap07.war", "omap08.war", "omap09.war", "omap10.war", "omap11.war",
            "omap12.war", "hmap01.war", "hmap02.war", "hmap03.war", "hmap04.war",
            "hmap05.war", "hmap06.war", "hmap07.war", "hmap08.war", "hmap09.war",
            "hmap10.war", "hmap11.war", "hmap12.war"
        };

        /// <summary>
        /// Single FLIC decoder through which every open, frame and close step goes.
        /// </summary>
        FlicFile _file = new FlicFile();

        bool w_Ani_PlayNextSound(int index)
        {
            SoundProc.w_PlaySound(index);
            return true;
        }

        /// <summary>
        /// Scrolls video layer 13 up one pixel per two timer ticks. While its bottom row differs
        /// from V_TITLES_Y_LIMIT, the index is decremented so the step repeats. For example, with
        /// SizeY 40 and a limit of 100, scrolling stops at PosY 61.
        /// </summary>
        bool w_Ani_MoveTitlesUp(ref int index)
        {
            if (VideoProc.V_VIDEOLAYERS[13].SizeY + VideoProc.V_VIDEOLAYERS[13].PosY - 1 != V_TITLES_Y_LIMIT)
            {
                while (!V_ANIM_TIMER_TICK)
                {
                    sub_22C50();
                }
                V_ANIM_TIMER_TICK = false;
                while (!V_ANIM_TIMER_TICK)
                {
                    sub_22C50();
                }
                V_ANIM_TIMER_TICK = false;

                // Plays sound 0 once, on the first step after more than 20 ticks, if
                // V_NEED_INTRO_SOUND is set.
                if (V_NEED_INTRO_SOUND && V_CUR_INTRO_FRAME > 20)
                {
                    V_NEED_INTRO_SOUND = false;
                    SoundProc.w_PlaySound(0);
                }

                // Called both before and after the move, so the drawing area covers the old and
                // the new positions.
                VideoProc.V_VIDEOLAYERS[13].w_ExtendDrawAreaIfNeeded();
                VideoProc.V_VIDEOLAYERS[13].PosY--;
                VideoProc.V_VIDEOLAYERS[13].w_ExtendDrawAreaIfNeeded();
                VideoProc.w_ProcessScreenImages();

                index--;

                return true;
            }
            
            return true;
        }

        /// <summary>
        /// Computes per-byte steps so the first 720 palette bytes reach 0 within frames steps. For
        /// example, a value of 63 with 10 frames gives a step of 7, and w_FadeOutStep clamps the
        /// last step at 0. This must run after the open, which resets fadeOutFrames; frames 0
        /// throws DivideByZeroException.
        /// </summary>
        bool w_Ani_SetupFadeOut(int frames)
        {
            fadeOutFrames = frames;
            SystemProc.ArrayCopy(PaletteProc.V_PALETTE, fadeStepPalette, 720);
            for (int i = 0; i < 720; i++)
            {
                fadeStepPalette.Body[i] = (byte)((fadeStepPalette.Body[i] / frames) + 1);
            }

            return true;
        }

        bool w_Ani_WaitStopSound()
        {
            do
            {
                if (!w_IsAniSoundPlaying())
                {
                    break;
                }
                // Yields the thread between polls; an interruption also ends the wait.
                Thread.Sleep(0);
                sub_22C50();
            } while (!V_ANIM_BREAK);

            return true;
        }

        bool w_Ani_BlockPalette()
        {
            _file.w_Flic_ForbidChangePal();

            return true;
        }

        /// <summary>
        /// Zeroes palette bytes 3 to 719 in a copy and registers the copy as the system palette,
        /// leaving V_PALETTE and the first and last bytes unchanged.
        /// </summary>
        bool w_Ani_MakeDark()
        {
            WarStream tmpSysPalette = new WarStream(768);
            SystemProc.ArrayCopy(PaletteProc.V_PALETTE, tmpSysPalette, 768);

            for (int i = 3; i < 720; i++)
            {
                tmpSysPalette.Body[i] = 0;
            }
            PaletteProc.w_RegisterSysPalette(tmpSysPalette, 0, 256);

            return true;
        }

        /// <summary>
        /// Fades from black to V_PALETTE, with V_SYS_PALETTE1 as the start and V_PALETTE2 as the
        /// target for sub_22EEC. An interruption returns false and ends the script.
        /// </summary>
        bool w_Ani_FadeIn(int steps)
        {
            for (int i = 0; i < 768; i++)
            {
                PaletteProc.V_SYS_PALETTE1.Body[i] = 0;
                PaletteProc.V_PALETTE2[i] = PaletteProc.V_PALETTE[i];
            }
            if (sub_22EEC(steps))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The reverse of w_Ani_FadeIn: fades from V_PALETTE to black.
        /// </summary>
        bool w_Ani_FadeOut(int steps)
        {
            for (int i = 0; i < 768; i++)
            {
                PaletteProc.V_SYS_PALETTE1.Body[i] = PaletteProc.V_PALETTE[i];
                PaletteProc.V_PALETTE2[i] = 0;
            }
            if (sub_22EEC(steps))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares the layout for w_Ani_StartTitles and must run after the movie is opened,
        /// because it adjusts the copy offset and length set there. With an 8-pixel font the line
        /// height is 10, so the copy starts 20 rows (6400 bytes) higher and covers 32 more rows
        /// (10240 bytes).
        /// </summary>
        bool w_Ani_SetupTitlesFont()
        {
            V_INTRO_TITLES_POS = -1;
            titleLineHeight = TextProc.V_CUR_FONT_PTR.Height + 2;
            V_MOVIE_VIDEO_ADDR = V_MOVIE_VIDEO_ADDR - (titleLineHeight * 640);
            V_MOVIE_VIDEO_LENGTH = V_MOVIE_VIDEO_LENGTH + (((titleLineHeight * 3) + 2) * 320);
            return true;
        }

        /// <summary>
        /// Plays the movie to its last frame. An interruption returns true, and w_ExecDrawProc then
        /// sees V_ANIM_BREAK and stops.
        /// </summary>
        bool w_Ani_PlayFullFlic()
        {
            while (V_CUR_FRAME < _file.V_FLIC_HEADER.Frames)
            {
                sub_22C50();

                if (V_ANIM_BREAK)
                {
                    break;
                }

                if (!w_Ani_ProcessFrame())
                {
                    return false;
                }

                // With 100 frames and fadeOutFrames 10, a fade step runs after every frame from
                // frame 90 on.
                if (fadeOutFrames != -1 && _file.V_FLIC_HEADER.Frames - V_CUR_FRAME <= fadeOutFrames)
                {
                    w_FadeOutStep();
                }
            }

            return true;
        }

        /// <summary>
        /// Reports false when sound was never initialised, so waits for a sound to end finish at
        /// once.
        /// </summary>
        bool w_IsAniSoundPlaying()
        {
            bool isPlaying = false;

            if (SoundProc.V_IS_SOUND_INITED)
            {
                isPlaying = (SoundProc.w_IsSoundPlaying(SoundProc.dword_5A240) != 0);
            }

            return isPlaying;
        }

        /// <summary>
        /// Subtracts fadeStepPalette from each of the first 720 palette bytes, clamping at 0, and
        /// then registers the palette again.
        /// </summary>
        void w_FadeOutStep()
        {
            for (int i = 0; i < 720; i++)
            {
                var step = fadeStepPalette.Body[i];
                var value = PaletteProc.V_PALETTE.Body[i];
                if (step > value)
                {
                    PaletteProc.V_PALETTE.Body[i] = 0;
                    continue;
                }

                PaletteProc.V_PALETTE.Body[i] = (byte)(value - step);
            }

            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
        }

        bool w_Ani_ProcessFrame()
        {
            if (!_file.w_Flic_ProcessFrame())
            {
                return false;
            }

            V_CUR_FRAME++;
            w_RefreshScreen();

            return true;
        }

        /// <summary>
        /// Opens V_MOVIE_FILES[V_SELECTED_MOVIE_FILE], decoding into V_SCREEN_BUF2 and
        /// V_SCREEN_BUF1; these buffers exist only while w_ExecDrawProc runs.
        /// </summary>
        bool w_Ani_OpenMovieFile()
        {
            fadeOutFrames = -1;

            if(!_file.w_FlicFile_Open(V_MOVIE_FILES[V_SELECTED_MOVIE_FILE], V_SCREEN_BUF2, 1, V_SCREEN_BUF1, 239))
            {
                return false;
            }

            V_MOVIE_FILE_OPENED = true;
            if (keepVideoLayout != 0)
            {
                keepVideoLayout = 0;
            } else
            {
                // The movie is centred: for example, a movie 100 rows high gives (200-100)/2*320 =
                // 16000.
                var addr = (200 - _file.V_FLIC_HEADER.Height) / 2 * 320;

                V_MOVIE_VIDEO_ADDR = addr;
                V_MOVIE_VIDEO_LENGTH = _file.V_FLIC_HEADER.Height * _file.V_FLIC_HEADER.Width;
            }

            return true;
        }

        /// <summary>
        /// Every wait loop depends on this call: without it, timer and input events are never
        /// handled and V_ANIM_TIMER_TICK is never set.
        /// </summary>
        internal void sub_22C50()
        {
            EventManager.w_ProcessEvents();
            if (showMovie)
            {
                V_LEVEL_INTRO_ANIM_PROC();
            }
        }

        /// <summary>
        /// Called at end of each onimation proc
        /// </summary>
        protected abstract void V_LEVEL_INTRO_ANIM_PROC();

        /// <summary>
        /// Waits for a timer tick, draws the current title lines under the movie, and hands
        /// V_SCREEN_BUF2 to memcpy_ with the stored offset and length.
        /// </summary>
        void w_RefreshScreen()
        {
            while (!V_ANIM_TIMER_TICK)
            {
                sub_22C50();
            }
            V_ANIM_TIMER_TICK = false;

            if (V_IS_TITLES_ON)
            {
                for (int i = 0; i < 3; i++)
                {
                    var line = V_INTRO_TITLES_BUF[i];
                    if (!string.IsNullOrEmpty(line))
                    {
                        // Lines sit 2 pixels below the movie; with a 100-row movie and a line
                        // height of 10, they are drawn at y 102, 112 and 122.
                        var y = (titleLineHeight * i) + _file.V_FLIC_HEADER.Height + 2;
                        TextProc.w_PrintString(V_INTRO_TITLES_BUF_X[i], y, line);
                    }
                }
            }

            SystemProc.memcpy_(V_MOVIE_VIDEO_ADDR, V_MOVIE_VIDEO_LENGTH, V_SCREEN_BUF2);
        }

        /// <summary>
        /// Runs steps palette fade steps, one per timer tick; it returns true if interrupted,
        /// leaving the palette part-way through the fade.
        /// </summary>
        internal bool sub_22EEC(int steps)
        {
            for (int i = 0; i < steps; i++)
            {
                while(!V_ANIM_TIMER_TICK)
                {
                    sub_22C50();
                }

                V_ANIM_TIMER_TICK = false;
                if (V_ANIM_BREAK)
                {
                    return true;
                }
                PaletteProc.w_MakeFadeEffect(1, i, steps, 239);
            }

            return false;
        }

        /// <summary>
        /// Called on each timer tick while titles are on; it consumes every entry that falls due in
        /// this tick.
        /// </summary>
        void w_ShowIntroTitles()
        {
            titleTicksLeft--;
            while (titleTicksLeft == 0)
            {
                V_INTRO_TITLES_POS++;
                titleTicksLeft = V_INTRO_TITLES[V_INTRO_TITLES_POS].Time;
                // An empty entry clears the three slots and every byte of BUF2 from the first row
                // below the movie; with a 100-row movie, that is bytes 32000 to 63999.
                if (string.IsNullOrEmpty(V_INTRO_TITLES[V_INTRO_TITLES_POS].TextPointer))
                {
                    V_INTRO_TITLES_BUF[0] = string.Empty;
                    V_INTRO_TITLES_BUF[1] = string.Empty;
                    V_INTRO_TITLES_BUF[2] = string.Empty;
                    // clear lower area of screen
                    for (int i = _file.V_FLIC_HEADER.Height * 320; i < V_SCREEN_BUF2.Size; i++)
                    {
                        V_SCREEN_BUF2.WriteByte(i, 0);
                    }
                    V_INTRO_TITLES_BUF_POS = 0;
                } else
                {
                    V_INTRO_TITLES_BUF[V_INTRO_TITLES_BUF_POS] = V_INTRO_TITLES[V_INTRO_TITLES_POS].TextPointer;
                    V_INTRO_TITLES_BUF_X[V_INTRO_TITLES_BUF_POS] = (320 - TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, V_INTRO_TITLES[V_INTRO_TITLES_POS].TextPointer)) / 2;
                    V_INTRO_TITLES_BUF_POS++;
                }

                // The loop ends here because -1 is nonzero, and once titles are off the timer
                // handler no longer calls this method.
                if(titleTicksLeft == -1)
                {
                    V_IS_TITLES_ON = false;
                }
            }
        }

        /// <summary>
        /// Only marks the tick and advances the titles; the actual drawing waits for the loops that
        /// poll V_ANIM_TIMER_TICK.
        /// </summary>
        void w_Ani_TimerHandler(s_SysEvent sysEvent)
        {
            V_ANIM_TIMER_TICK = true;
            V_CUR_INTRO_FRAME++;
            if (V_IS_TITLES_ON)
            {
                w_ShowIntroTitles();
            }
        }

        /// <summary>
        /// Requests a break unless both the 0x380 bits of field_2 and KeyboardStateEx are nonzero;
        /// the flag stays set until the next w_ExecDrawProc.
        /// </summary>
        void w_Ani_InputHandler(s_SysEvent sysEvent)
        {
            if ((sysEvent.field_2 & 0x380) == 0 || sysEvent.KeyboardStateEx == 0)
            {
                V_ANIM_BREAK = true;
            }
        }
    }
}
